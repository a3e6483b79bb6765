/*
 * Holds the TXE settings of one entity as a serializable block: its networks, its users,
 * descriptive TXE information and a TLS flag. Each is exposed through a plain get/set property
 * with no validation.
 */
using System;
using ConfigCore.DataStructure.Attributes;
using ConfigCore.DataStructure.Blocks;
using ConfigTxe.DataStructure.Info;
using ConfigCore.DataStructure.Info;
using ConfigUtils;

namespace ConfigTxe.DataStructure.Blocks
{
    /// <summary>
    /// TXE block
    /// </summary>
    [Serializable]
    [MustIncludeBlocksInEntity(typeof(SystemBlock))]
    public class TxeBlock : IBlock
    {
        private Networks _networks;
        /// <summary>
        /// Marked non-serialized, so the TXE information is not written with the block and is not
        /// carried over when a stored block is read back.
        /// </summary>
        [NonSerialized]
        private TxeInformation _txeInfo;
        private UserCollection _txeUsers;

        /// <summary>
        /// Constructor
        /// </summary>
        public TxeBlock()
        {
            // All three objects are created here so a new block starts with no null members; the
            // setters can still replace them, even with null.
            _networks = new Networks();
            _txeInfo = new TxeInformation();
            _txeUsers = new UserCollection();
        }

        /// <summary>
        /// Gets or sets the networks
        /// </summary>
        public Networks Networks
        {
            get { return this._networks; }
            set { this._networks = value; }
        }

        /// <summary>
        /// Gets or sets the users
        /// </summary>
        [ConfigFieldDescription("Intel(R) TXE user collection")]
        [ConfigFieldDefaultValue("")]
        public UserCollection TXEUsers
        {
            get { return this._txeUsers; }
            set { this._txeUsers = value; }
        }

        public TxeInformation TXEInfo
        {
            get { return _txeInfo; }
            set { _txeInfo = value; }
        }

        /// <summary>
        /// Auto-property with no initializer, so it starts as false.
        /// </summary>
        public bool TlsUSe
        {
            get; set;
        }
    }
}
