/*
 * Models a configured machine as a generic entity holding one system block, one device block and
 * one application-tools block. Its flags role is matched bitwise by ConfigRepository, and its
 * equality is based on hardware. Both constructors build the three blocks and add them to the
 * inherited Blocks collection, whose Add re-checks the block hierarchy each time. Equality ignores
 * the unique name and compares only platform, network interface, OS type and low-power settings.
 */
using System;
using System.Xml.Serialization;
using ConfigCore.DataStructure.Attributes;
using ConfigCore.DataStructure.Blocks;

namespace ConfigCore.DataStructure.Entiteis
{
    [Serializable]
    public class SystemEntity : GenericEntity, IEquatable<SystemEntity>
    {
        protected SystemBlock _systemBlock;
        protected ApplicationToolsBlock _appToolsBlock;
        protected DeviceBlock _deviceBlock;

        public SystemEntity(string uniqueId)
        {
            UniqueName = uniqueId;
            InitilaizeBlocks();
        }

        public SystemEntity()
        {
            InitilaizeBlocks();
        }


        /// <summary>
        ///  initializes the different blocks of the system
        /// </summary>
        protected void InitilaizeBlocks()
        {
            _systemBlock = new SystemBlock();
            _deviceBlock = new DeviceBlock();
            _appToolsBlock = new ApplicationToolsBlock();

            // SystemBlock must be added first, because DeviceBlock and ApplicationToolsBlock
            // require it and adding either before it would make the collection throw.
            Blocks.Add(_systemBlock);
            Blocks.Add(_deviceBlock);
            Blocks.Add(_appToolsBlock);

            // Every entity starts as SYSTEM_MACHINE, and calling this method again would also
            // reset any role set earlier.
            _role = EntityRole.SYSTEM_MACHINE;
        }

        public EntityRole Role
        {
            get => _role;
            set => _role = value;
        }

        public ApplicationToolsBlock ApplicationToolsBlock
        {
            get => _appToolsBlock;

            set => _appToolsBlock = value;
        }

        public SystemBlock SystemBlock
        {
            get => _systemBlock;

            set => _systemBlock = value;
        }

        public bool IsAndroidOS
        {
            get
            {
                // OsType is nullable, so an unset OS type reports false rather than throwing.
                if (_systemBlock.OsData.OsType != null) return _systemBlock.OsData.OsType.Value == DataStructure.Info.OsInfo.OSType.Android;
                return false;
            }
        }

        public DeviceBlock DeviceBlock
        {
            get => _deviceBlock;

            set => _deviceBlock = value;
        }

        /// <summary>
        /// Excluded from XML serialization, and defaults to ToString so subclasses can override it
        /// for display text.
        /// </summary>
        [XmlIgnore]
        public virtual string FriendlyName => ToString();

        [XmlIgnore]
        public virtual string ShortName => ToString();

        public bool Equals(SystemEntity other)
        {
            // A null argument throws instead of returning false. Example: two entities with
            // different names but the same platform, platform type, interface, OS and low-power
            // values compare equal.
            if (other == null) throw new ArgumentNullException(nameof(other));

            if (SystemBlock.PlatformData.Platform == other.SystemBlock.PlatformData.Platform &&
                SystemBlock.PlatformData.PlatformType == other.SystemBlock.PlatformData.PlatformType &&
                SystemBlock.NetworkSkuData.SupportedNetworkInterface == other.SystemBlock.NetworkSkuData.SupportedNetworkInterface &&
                SystemBlock.OsData.OsType == other.SystemBlock.OsData.OsType &&
                SystemBlock.PlatformData.LowPower.LowPowerEnabled == other.SystemBlock.PlatformData.LowPower.LowPowerEnabled &&
                SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios == other.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios &&
                SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy == other.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether run over local.
        /// </summary>
        public bool RunOverLocal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether encrypted.
        /// </summary>
        public bool Encrypted { get; set; }
    }
}
