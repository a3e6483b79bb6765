/*
 * Builds the ME entity on top of SystemEntity. Construction creates one MeBlock, registers it in
 * the inherited Blocks collection and adds the Ce role flag; the MeBlock property exposes that
 * block.
 */
using System;
using System.Xml.Serialization;

using ConfigUtils;
using ConfigCore.DataStructure.Info;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;

namespace ConfigMe.DataStructure.Entiteis
{
    [Serializable]
    public class MeEntity : SystemEntity
    {
        protected MeBlock _meBlock;

        public MeEntity()
        {
            InitilaizeBlocks();
        }

        public override string FriendlyName
        {
            get
            {
                return "ME [Manageability Engine]";
            }
        }

        public override string ShortName
        {
            get
            {
                return "ME";
            }
        }

        protected void InitilaizeBlocks()
        {
            _meBlock = new MeBlock();
            Blocks.Add(_meBlock);

            // The bitwise OR keeps any role bits the base class already set.
            _role |= EntityRole.Ce;
        }

        public MeBlock MeBlock
        {
            get
            {
                return _meBlock;
            }
            // This assigns only the field; the block added to Blocks at construction stays in that
            // collection.
            set
            {
                _meBlock = value;
            }
        }
    }
}
