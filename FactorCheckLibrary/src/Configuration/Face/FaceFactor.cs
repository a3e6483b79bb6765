/*
 * Configuration for the Face factor, carrying a FactorDll element and a list of accepted issuers.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration;
using AuthenticateCheck.Common;


namespace FactorCheckLibrary.Configuration.Face
{
    public class FaceFactor : Factor
    {
        public override Factor.FactorType factorType
        {
            get
            {
                return Factor.FactorType.Face;
            }
        }

        [XmlElement("FactorDll")]
        public FactorDll FactorDll { get; set; }

        /// <summary>
        /// Serialized as an Issuers wrapper element holding one Issuer element per entry.
        /// </summary>
        [XmlArrayItem(ElementName = "Issuer")]
        public List<string> Issuers { get; set; }
    }
}
