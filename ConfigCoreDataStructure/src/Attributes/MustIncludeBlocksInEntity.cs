using System;

namespace ConfigCore.DataStructure.Attributes
{
    /// <summary>
    /// Defines block hierarchy
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = true,Inherited = true)]
    public class MustIncludeBlocksInEntity : Attribute
    {
        /// <summary>
        /// Names a block type that must also be present in any entity holding the marked block;
        /// several may be stacked.
        /// </summary>
        private readonly Type _blockTypeToInclude;

        /// <summary>
        /// Instantiates a new MustIncludeBlocksInEntity.
        /// </summary>
        public MustIncludeBlocksInEntity(Type mustIncludeBlock)
        {
            _blockTypeToInclude = mustIncludeBlock;
        }

        /// <summary>
        /// Gets the block type to include.
        /// </summary>
        public Type BlockTypeToInclude
        {
            get { return _blockTypeToInclude; }
        }
    
    }
}
