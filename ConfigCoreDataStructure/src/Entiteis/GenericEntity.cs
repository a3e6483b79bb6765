/*
 * Base entity that keeps a collection of blocks next to its name, type and role, orders instances
 * by UniqueName, and makes deep copies through a serialization round trip. Blocks is excluded from
 * XML, so after cloning, RefreshBlockCollection rebuilds it by reflecting over the copy's
 * non-public fields that hold IBlock values. IsType is then a membership test on that rebuilt
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ConfigCore.DataStructure.Blocks;
using Utils;
using System.Xml.Serialization;

namespace ConfigCore.DataStructure.Entiteis
{
    // ReSharper disable once TooManyMembers
    [Serializable]
    public class GenericEntity : IComparable
    {
       
        #region Members
        [XmlIgnore]
        protected BlockCollection _blocks;
        protected EntityRole _role;
        #endregion
        #region Get Set

        public string EntityType { get; set; }
        public string UniqueName { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        #endregion
        public GenericEntity()
        {
            _blocks = new BlockCollection();
            _role = EntityRole.NONE;
            // Records the runtime type's assembly-qualified name, so a subclass stores its own
            // type rather than GenericEntity.
            EntityType = GetType().AssemblyQualifiedName;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by UniqueName using culture-sensitive string comparison, with null names first.
        /// Two nulls compare equal, null against a name gives -1, and a name against null gives 1.
        /// An argument that is not a GenericEntity fails at the cast whichever branch is reached.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (UniqueName != null && ((GenericEntity)obj).UniqueName != null)
            {
                return UniqueName.CompareTo(((GenericEntity)obj).UniqueName);
            }

            if (UniqueName != null)
            {
                return 1;
            }

            if (((GenericEntity)obj).UniqueName == null)
            {
                return 0;
            }

            return -1;
        }
        #endregion

        #region Methods

        public object DeepClone()
        {
            var serObj = XmlUtils.MemoryStreamSerialize(this);
            // Deserializes as the runtime type of this instance, so a derived entity comes back as
            // the same subclass and its block fields can be rescanned.
            var objCopy = XmlUtils.MemoryStreamDeserialze(serObj, GetType());
            // Refresh block collections for all new objects
            if (objCopy is GenericEntity) ((dynamic)objCopy).RefreshBlockCollection();
            return objCopy;
        }

        public void RefreshBlockCollection()
        {
            try
            {
                var myBlockCollection = new List<IBlock>();
                // Cleared before the scan, so if reflection throws the collection is left empty.
                // Found blocks are gathered in a separate list and added only once the scan has
                // completed.
                Blocks.Clear();

                // GetFields with NonPublic returns private fields declared on the runtime type and
                // inherited protected or internal ones, but not private fields of base classes.
                // Block fields holding null are skipped.
                foreach (FieldInfo info in GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (info.FieldType.GetInterface(typeof(IBlock).ToString()) != null)
                    {
                        IBlock block = info.GetValue(this) as IBlock;
                        if (block != null) myBlockCollection.Add(block);
                    }
                }
                Blocks.AddRange(myBlockCollection);
            }
            catch (Exception e)
            {
                throw new Exception("Unable to refresh block collection." + "\nException: " + e.Message);
            }
        }
        protected bool IsType<T>() where T : class
        {
            return Blocks.IsContainsBlock(typeof(T));
        }
        #endregion


        [XmlIgnore]
        public BlockCollection Blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        public EntityRole Role
        {
            get { return _role; }
            set { _role = value; }
        }

    }
}
