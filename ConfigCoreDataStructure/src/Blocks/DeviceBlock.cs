/*
 * Holds the power device as a block. Because of the MustIncludeBlocksInEntity attribute,
 * BlockCollection checks on each Add that a SystemBlock is also in the collection.
 */
using System;
using ConfigCore.DataStructure.Attributes;
using ConfigCore.DataStructure.DevicesData;

namespace ConfigCore.DataStructure.Blocks
{
    [Serializable]
    [MustIncludeBlocksInEntity(typeof(SystemBlock))]
    public class DeviceBlock : IBlock
    {
        public DeviceBlock()
        {

        }
        private ApsDevice _aps=new ApsDevice();
        private const string NO_DEVICE_FOUND_ERROR_MESSAGE = "There is no device by the name: {0} Defined in the configuration";
        private const string DEVICE_INHERITANCE_ERROR_MESSAGE = "Device must inherit form DeviceData class";
        
        /// <summary>
        /// Passes only objects whose direct base type is DeviceData, so a deeper subclass fails
        /// this check.
        /// </summary>
        private void ValidateInheritance(object devcieObj)
        {
            if (devcieObj.GetType().BaseType != typeof (DeviceData)) throw new Exception(devcieObj.GetType().Name + DEVICE_INHERITANCE_ERROR_MESSAGE);
        }

        /// <summary>
        /// Starts as a new ApsDevice, and the getter throws with the message naming Aps only once
        /// the property has been set to null.
        /// </summary>
        public ApsDevice Aps
        {
            get
            {
                if (_aps == null)
                {
                    throw new Exception(string.Format(NO_DEVICE_FOUND_ERROR_MESSAGE, nameof(Aps)));
                }
                return _aps;
            }
            
            set
            {
                ValidateInheritance(_aps);
                _aps = value;

            }
        }
    }
}
