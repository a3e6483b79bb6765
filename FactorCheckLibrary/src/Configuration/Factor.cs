/*
 * Defines the base factor type and the container for every configured factor. Each Factor collects
 * scan messages in four lists through the Add methods. It also carries a status, which
 * FactorOutputManager turns into a colored line, and exposes joined strings and a display name
 * derived from factorType, which subclasses override. Factors holds one instance of each concrete
 * factor as XML-mapped fields and hands them out as a freshly built list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.Configuration.Bluetooth;
using FactorCheckLibrary.Configuration.SecureFP;

namespace FactorCheckLibrary.Configuration
{
    /// <summary>
    /// XmlInclude lets a member typed as Factor, such as FactorTest.factor, be written and read as
    /// these subclasses.
    /// </summary>
    [XmlInclude(typeof(BluetoothFactor))]
    [XmlInclude(typeof(BluetoothLowEnergyFactor))]
    [XmlInclude(typeof(SecureFPFactor))]
    public class Factor
    {
        // store reasons and warnings from scan
        public List<FactorOutputMessage> error = new List<FactorOutputMessage>();
        /// <summary>
        /// These public lists are not XmlIgnore, so XmlSerializer writes info, reason and warning
        /// as elements alongside error.
        /// </summary>
        public List<FactorOutputMessage> info = new List<FactorOutputMessage>();
        public List<FactorOutputMessage> reason = new List<FactorOutputMessage>();
        public List<FactorOutputMessage> warning = new List<FactorOutputMessage>();

        // reset the factor status to not set
        public void ClearFactorStatus()
        {
            // Only the status is reset; messages already added stay in their lists.
            status = FactorStatus.NotSet;
        }

        //declaring Status as an enum for future scope on 
        //the improvement of the tool to accomodate error status
        public enum FactorStatus
        {
            [System.ComponentModel.Description("Not Set")]
            NotSet = 0,
            [System.ComponentModel.Description("Ready For Use")]
            ReadyForUse,
            [System.ComponentModel.Description("Supported")]
            Supported,
            [System.ComponentModel.Description("Not Supported")]
            NotSupported,
        }
        /// <summary>
        /// Status is left out of XML, so a deserialized factor starts as NotSet.
        /// </summary>
        [XmlIgnore]
        public FactorStatus status;

        [XmlArray]
        [XmlArrayItem(ElementName = "OS")]
        public List<OperatingSystemVersion> OperatingSystems { get; set; } = new List<OperatingSystemVersion>();

        public String FactorStatusString
        {
            get
            {
                // Looks up the enum member by name to read its Description. A value with no named
                // member, e.g. (FactorStatus)7, finds nothing and falls back to ToString, which
                // gives "7".
                MemberInfo[] memInfo = status.GetType().GetMember(status.ToString());
                if (memInfo != null && memInfo.Length > 0)
                {
                    object[] attrs = memInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    if (attrs != null && attrs.Length > 0)
                    {
                        return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                    }
                }
                return status.ToString();
            }
        }

        // declare the different types of enums that the application supports
        public enum FactorType {
            /// <summary>
            /// Bluetooth through PhysicalSmartcard are distinct bits, so Bluetooth | SecureFP is 9.
            /// The enum has no Flags attribute, so that 9 prints as "9". Empty, at -1, sits outside
            /// this bit scheme.
            /// </summary>
            Empty = -1,
            Bluetooth = 1, // power of two so we can OR different values together
            BluetoothLowEnergy = 2,
            AMTLocation = 4,
            SecureFP = 8,
            ProtectedPIN = 16,
            Face = 32,
            PhysicalSmartcard = 64,
        }
        /// <summary>
        /// The base returns Empty, subclasses override it, and FactorTypeName switches on it.
        /// </summary>
        [XmlIgnore]
        public virtual FactorType factorType { get { return Configuration.Factor.FactorType.Empty; } }

        // return a concatenated string of the reasons for the factorType
        public string ReasonString
        {
            get
            {
                // Each message is followed by a newline. Reasons "A" and "B" give "A\nB\n", and no
                // reasons give an empty string.
                string concatReasons = "";

                foreach (FactorOutputMessage msg in reason)
                {
                    concatReasons += string.Format("{0}\n", msg.Message);
                }

                return concatReasons;
            }
        }

        public string InfoString
        {
            get
            {
                string concatInfos = "";

                // Goes through InfoAndErrors, so info messages come first, then errors; warnings
                // and reasons are left out.
                foreach (FactorOutputMessage msg in this.InfoAndErrors)
                {
                    concatInfos += string.Format("{0}\n", msg.Message);
                }

                return concatInfos;
            }
        }

        public List<FactorOutputMessage> InfoAndErrors
        {
            get
            {
                // Builds a new list on every call, so adding to the result does not change the
                // factor's own lists.
                List<FactorOutputMessage> concatInfos = info.ToList();
                concatInfos.AddRange(error);
                return concatInfos;
            }
        }

        //
        // string stored off in ResourceStrings.FactorNames.* so it can be localized
        //
        public string FactorTypeName
        {
            get
            {
                // Empty and any value not listed, such as a combined type, fall through to the
                // default text.
                switch (this.factorType)
                {
                    case FactorType.Bluetooth:
                        return ResourceStrings.FactorNames.Bluetooth;
                    case FactorType.BluetoothLowEnergy:
                        return ResourceStrings.FactorNames.BluetoothLowEnergy;
                    case FactorType.AMTLocation:
                        return ResourceStrings.FactorNames.AMTLocation;
                    case FactorType.SecureFP:
                        return ResourceStrings.FactorNames.SecureFP;
                    case FactorType.ProtectedPIN:
                        return ResourceStrings.FactorNames.ProtectedPIN;
                    case FactorType.Face:
                        return ResourceStrings.FactorNames.Face;
                    case FactorType.PhysicalSmartcard:
                        return ResourceStrings.FactorNames.PhysicalSmartcard;
                    default:
                        return "Unknown factorType";
                }
            }
        }

        /// <summary>
        /// The Add methods append without checking for duplicates or null, and keep insertion
        /// order.
        /// </summary>
        public void AddError(FactorOutputMessage message)
        {
            this.error.Add(message);
        }

        public void AddInfo(FactorOutputMessage message)
        {
            this.info.Add(message);
        }

        public void AddReason(FactorOutputMessage message)
        {
            this.reason.Add(message);
        }

        public void AddWarning(FactorOutputMessage message)
        {
            this.warning.Add(message);
        }
    };

    /// <summary>
    /// Yes, this is a collection of Factors. 
    /// </summary>
    public class Factors 
    {
        [XmlIgnore]
        public List<Factor> list 
        {
            get
            {
                // Builds a new list on each call in a fixed order. Replacing an entry in it
                // changes nothing in Factors, but changes made to the factor objects themselves do
                // stick.
                return new List<Factor>() { BluetoothFactor, BluetoothLowEnergyFactor, AmtLocation, SecureFP, ProtectedPIN, Face, PhysicalSmartcard };
            }
        }

        /// <summary>
        /// Each field is created up front, so a Factors read from XML keeps a default factor for
        /// any missing element. The element names, such as BluetoothProximity, fix the XML layout.
        /// </summary>
        [XmlElement("BluetoothProximity")]
        public BluetoothFactor BluetoothFactor = new BluetoothFactor();
        [XmlElement("BluetoothLowEnergyProximity")]
        public BluetoothLowEnergyFactor BluetoothLowEnergyFactor = new BluetoothLowEnergyFactor();
        [XmlElement("AmtLocation")]
        public Configuration.AMT.AMTLocation AmtLocation = new Configuration.AMT.AMTLocation();
        [XmlElement("SecureFP")]
        public Configuration.SecureFP.SecureFPFactor SecureFP = new Configuration.SecureFP.SecureFPFactor();
        [XmlElement("ProtectedPIN")]
        public Configuration.ProtectedPIN.ProtectedPIN ProtectedPIN = new Configuration.ProtectedPIN.ProtectedPIN();
        [XmlElement("Face")]
        public Configuration.Face.FaceFactor Face = new Configuration.Face.FaceFactor();
        [XmlElement("PhysicalSmartcard")]
        public Configuration.PhysicalSmartcard.PhysicalSmartcardFactor PhysicalSmartcard = new Configuration.PhysicalSmartcard.PhysicalSmartcardFactor();
    }
}
