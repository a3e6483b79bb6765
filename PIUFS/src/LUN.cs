using System;

namespace PIUFS
{
    /// <summary>
    /// Logical Unit 
    /// </summary>
    [Serializable]
    public class LUN
    {
        #region Properties

        /// <summary>
        /// Gets or sets the lunset
        /// </summary>
        public int LunId { get; set; }

        /// <summary>
        /// Gets or sets the enable
        /// </summary>
        public int Enable { get; set; }        

        /// <summary>
        /// Gets or sets the boot lun
        /// </summary>
        public int BootLunId { get; set; }
        
        /// <summary>
        /// Gets or sets the alloc unit
        /// </summary>
        public int AllocUnits { get; set; }

        /// <summary>
        /// Gets or sets the block size
        /// </summary>
        public int LogicalBlockSize { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets or set LUN Property value
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns></returns>
        public object this[string propertyName]
        {
            get
            {
                // The lookup is by exact, case-sensitive public property name, so only LunId,
                // Enable, BootLunId, AllocUnits and LogicalBlockSize resolve; an unknown name
                // throws rather than returning null.
                var property = typeof(LUN).GetProperty(propertyName);
                if (property == null)
                {
                    throw new System.Exception(string.Format("Cound not find paramter {0} under Lun info", propertyName));
                }
                // Values come back boxed as int, so callers that need text must convert them.
                return property.GetValue(this, null);
            }
            set
            {
                var property = typeof(LUN).GetProperty(propertyName);
                if (property == null)
                {
                    throw new System.Exception(string.Format("Cound not find paramter {0} under Lun info", propertyName));
                }
                // SetValue needs a value of the property's own type; passing a string for an int
                // property throws an ArgumentException rather than converting it.
                property.SetValue(this, value, null);
            }
        }
        #endregion
    }
}
