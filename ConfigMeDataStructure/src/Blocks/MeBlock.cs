/*
 * Holds the ME configuration: device information, users, networks, a TLS flag, a TCP
 * retransmission count and the platform size. The constructor gives every reference-typed field a
 * new empty object, so the getters return non-null values until a setter replaces them. Equals
 * compares only the platform size.
 */
using System;
using System.Xml.Serialization;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Info;
using ConfigUtils;

namespace ConfigMe.DataStructure.Blocks
{
    [Serializable]
    [ConfigCore.DataStructure.Attributes.MustIncludeBlocksInEntity(typeof(SystemBlock))]
    public class MeBlock : IBlock, IEquatable<MeBlock>
    {
        Networks _networks;
        MeInformation _meInfo;
        UserCollection _meUsers;
        /// <summary>
        /// Creating fresh instances here keeps MeInfo, MeUsers and Networks non-null after
        /// construction, and TCPDataRetransmission starts at 5 rather than 0.
        /// </summary>
        public MeBlock()
            : base()
        {
            _meUsers = new UserCollection();
            _networks = new Networks();
            _meInfo = new MeInformation();
            TCPDataRetransmission = 5;
        }

        public MeInformation MeInfo
        {
            get { return _meInfo; }
            set { _meInfo = value; }
        }

        public bool TlsUSe { get; set; }

        public int TCPDataRetransmission { get; set; }

        [ConfigFieldDescription("ME Platfrom Size")]
        [ConfigFieldDefaultValue("None")]
        public PetsPowerDataStructure.PlatformSize MEPlatformSize { get; set; }

        [ConfigFieldDescription("Intel(R) ME user collection")]
        [ConfigFieldDefaultValue("")]
        public UserCollection MeUsers
        {
            get { return _meUsers; }
            set { _meUsers = value; }
        }

        public Networks Networks
        {
            get
            {
                return _networks;
            }
            set
            {
                _networks = value;
            }
        }


        /// <summary>
        /// Two blocks count as equal when their MEPlatformSize values match, whatever their users,
        /// networks, info or TLS setting differ in; a null argument throws ArgumentNullException
        /// rather than returning false.
        /// </summary>
        public bool Equals(MeBlock other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (MEPlatformSize == other.MEPlatformSize)
            {
                return true;
            }
            return false;
        }



    }
}
