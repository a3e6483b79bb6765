using System;
using ConfigCore.DataStructure.Blocks;
using ConfigTxe.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;

namespace ConfigTxe.DataStructures.Entities
{
    /// <summary>
    /// System entity
    /// </summary>
    [Serializable]
    public class TxeEntity : SystemEntity
    {
        private TxeBlock _txeBlock;

        /// <summary>
        /// Constructor
        /// </summary>
        public TxeEntity()
        {
            // Blocks are built in the constructor so every new entity starts with one TXE block
            // already registered in Blocks.
            InitilaizeBlocks();
        }

        /// <summary>
        /// Gets the friendly name
        /// </summary>
        public override string FriendlyName
        {
            get { return "TXE [Trusted Execution Engine]"; }
        }

        /// <summary>
        /// Gets the short name
        /// </summary>
        public override string ShortName
        {
            get { return "TXE"; }
        }

        /// <summary>
        /// Initilaizes the blocks
        /// </summary>
        protected void InitilaizeBlocks()
        {
            _txeBlock = new TxeBlock();
            this.Blocks.Add(_txeBlock);
            // Adding the flag with OR keeps any role bits already set by the base class, so a TXE
            // entity is both its base roles and provisioning-capable.
            _role |= EntityRole.Provisioning;
        }

        /// <summary>
        /// Gets or sets the TXE block
        /// </summary>
        public TxeBlock TXEBlock
        {
            get { return this._txeBlock; }
            // Assigning a new block here does not replace the instance already held in Blocks, so
            // the two can diverge.
            set { this._txeBlock = value; }
        }
    }
}
