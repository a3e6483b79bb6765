using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ConfigCore.DataStructure.Attributes;

namespace ConfigCore.DataStructure.Blocks
{
    /// <summary>
    /// A list of all the configuration blocks for each entity
    /// </summary>
    [Serializable]
    public class BlockCollection : List<IBlock>
    {
        /// <summary>
        /// Pieces of the hierarchy error: the opening text, then the block names joined by the
        /// separator, then the missing block name.
        /// </summary>
        private const string STARTING_HIRARCHY_ERROR_MESSAGE = "Invalid GenericEntity defenition!\nDefined Blocks: ";
        private const string ENDING_HIRARCHY_ERROR_MESSAGE = ".\n{0} must be defined as well.";
        private const string SPERATOR_MESSAGE = ", ";
        /// <summary>
        /// Adds a new block to the block list if the block has a parenting block making sure he parent block is defined as well
        /// </summary>
        public void Add(IBlock newBlock)
        {
            //New Block is defined - Should be added to the collection
            base.Add(newBlock);
            
            // Validation runs after the block is already in the list, so a failing Add throws but
            // leaves the new block inside the collection.
            ValidateBlocksHierarchy();
        }

        /// <summary>
        ///  Checks if the current collection contains a certain type block or if it is a parent of the type.
        /// </summary>
        public bool IsContainsBlock<T>() where T : IBlock
        {
            return IsContainsBlock(typeof(T));
        }

        /// <summary>
        ///  Checks if the current collection contains a certain type block or if it is a parent of the type.
        /// </summary>
        public bool IsContainsBlock(Type type)
        {
            // Matches the exact type or any subclass of it.
            return this.Any(singleBlock => type == singleBlock.GetType() || singleBlock.GetType().IsSubclassOf(type));
        }

        /// <summary>
        /// Gets an IBlock from the collection by generic type
        /// </summary>
        public T GetBlock<T>() where T : IBlock
        {
            // Exact type match only, unlike IsContainsBlock, so a subclass block is reported as
            // contained but returned here as null.
            return (T)this.FirstOrDefault(singleBlock => singleBlock.GetType() == typeof(T));
        }


        /// <summary>
        /// Gets an IBlock from the collection by type
        /// </summary>
        public IBlock GetBlock(Type blockType)
        {
            // Exact type match only; returns null when absent.
            return this.FirstOrDefault(singleBlock => singleBlock.GetType() == blockType);
        }

        /// <summary>
        /// Reports a block hierachy error.
        /// </summary>
        private void ReportBlockHierarchyError(string missingBlocksName)
        {
            // Always throws; the message lists every current block, e.g. "Defined Blocks:
            // SystemBlock, DeviceBlock." followed by the missing name.
            var message = new StringBuilder(STARTING_HIRARCHY_ERROR_MESSAGE);

            foreach (var configBlock in this)
            {
                message.AppendFormat("{0}{1}", configBlock.GetType().Name, SPERATOR_MESSAGE);
            }
            
            //Remove unused seperator
            if (message.ToString().EndsWith(SPERATOR_MESSAGE))
            {
                 // Drops the trailing separator left by the loop.
                 message.Remove(message.ToString().LastIndexOf(SPERATOR_MESSAGE), SPERATOR_MESSAGE.Length);
            }

            message.AppendFormat(ENDING_HIRARCHY_ERROR_MESSAGE, missingBlocksName);
            throw new Exception(message.ToString());
        }

        /// <summary>
        ///  validates  if all the block are valid with the required hierarchy
        /// </summary>
        internal void ValidateBlocksHierarchy()
        {
            //Validates all blocks are in place
            foreach (IBlock configBlock in this)
            {
                //Validating the hierarchy
                object[] attributes = configBlock.GetType().GetCustomAttributes(true);
                // Inherited attributes are included, so a subclass also needs its base block's
                // requirements.
                foreach (var attribute in attributes)
                {
                    MustIncludeBlocksInEntity hierarchy = attribute as MustIncludeBlocksInEntity;
                    // Stops at the first missing requirement, since the report throws.
                    if (hierarchy != null && !IsContainsBlock(hierarchy.BlockTypeToInclude))
                    {
                        //Currect Block does not contain the Must include Block - Error Reporting
                        ReportBlockHierarchyError(hierarchy.BlockTypeToInclude.Name);
                    }
                }
            }
        }
    }
}
