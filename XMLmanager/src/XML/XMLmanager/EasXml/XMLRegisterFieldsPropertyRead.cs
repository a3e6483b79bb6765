/*
 * Converts register-description XML into a Card of Units, Registers and Fields, and writes a Card
 * back out as card XML. XmlToCard checks that a Card, chip or rdl element exists, then tries
 * GetCardStructure, DesignXmlToCard and RdlXmlToCard in turn and returns the first result that
 * does not throw. The card reader descends through GetUnitStructure, GetRegisterStructure and
 * GetFieldSructures. It files Parent attribute texts in a dictionary that is matched against each
 * unit's name@UnitBaseAddress once every unit exists. SaveCardStructureToXml writes the same
 * attribute names, so its output reloads through the card reader. An instance holds one loaded
 * document for case-insensitive register and field lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using XMLmanager.EAS_XML;

namespace XML.XMLmanager.EasXml
{
    public class XMLRegisterFieldsPropertyRead
    {
        // recieves absolute path to EAS XML file
        private string xmlPath;
        /// <summary>
        /// Document that the lookup methods search. It is null after the no-argument constructor
        /// until XMLPath is set, and the lookups throw while it is null.
        /// </summary>
        private XmlDocument xDoc;
        private XmlNode chipNode;

        /// <summary>
        /// Setting the path loads the file at once and replaces the document the lookups use. If
        /// loading throws, the exception reaches the caller with xmlPath already holding the new
        /// path and the document left new and empty.
        /// </summary>
        public string XMLPath
        {
            get
            {
                return xmlPath;
            }

            set
            {
                xmlPath = value;
                xDoc = new XmlDocument();
                // With no resolver, external entities and DTDs named by the file are not resolved
                // while loading; every load in this class sets the same.
                xDoc.XmlResolver = null;
                xDoc.Load(xmlPath);
            }
        }
        /// <summary>
        /// receives xml and convert it to card class structure
        /// </summary>
        /// <param name="pathToXml"></param>
        /// <returns></returns>
        public static Card XmlToCard(string pathToXml)
        {
            // Returns the result of the first reader that succeeds, in the fixed order card,
            // design, rdl. Because the format check only tests whether an element is present, a
            // file can pass it and still fail all three readers; then only the generic message
            // below reaches the caller, since each reader's own exception is discarded.
            try
            {
                // A missing file throws from the check itself with a path message, which the outer
                // catch passes on.
                if (!IsSupportedXmlFormat(pathToXml))
                {
                    // The check returned false, so none of the three marker elements exists in the
                    // file.
                    throw new Exception("Selected XML format is not supported by DW");
                }
                try //EAS Xml
                {
                    // Card format is tried first, so a file that has a named Card element and also
                    // chip or rdl elements is read as a card whenever that succeeds.
                    return GetCardStructure(pathToXml);
                }
                catch (Exception)
                {
                    // nothing, try deggin xml;
                }
                // design Xml
                try
                {
                    // Tried only after the card reader threw; DesignXmlToCard needs a chip element
                    // and builds a single unit.
                    return DesignXmlToCard(pathToXml);
                }
                catch (Exception)
                {
                    // nothing, must be rdl;
                }
                // rdl
                try
                {
                    // Last attempt; a failure here falls through to the exception below.
                    return RdlXmlToCard(pathToXml);
                }
                catch (Exception)
                {
                }

                // Reached only when all three readers threw.
                throw new Exception(String.Format("Cannot load selected XML format: {0}", pathToXml));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// checks if the xml is one of the supported types: EAS/Design/rdl
        /// </summary>
        /// <param name="pathToXml">Path to the XML file to check</param>
        /// <returns></returns>
        public static bool IsSupportedXmlFormat(string pathToXml)
        {
            // Returns true as soon as one marker is found, checked in the same order XmlToCard
            // tries the readers: a Card element with a Name attribute, then any chip element, then
            // any rdl element. A missing file throws, and a file that is not well-formed XML
            // throws from Load, which sits outside every try here.
            bool isValid = false;
            if (!System.IO.File.Exists(pathToXml))
            {
                throw new Exception(String.Format("Cannot find path:{0}", pathToXml));
            }
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.Load(pathToXml);
            XmlNode card;
            try//EAS Xml
            {
                // The // path searches the whole document, and element and attribute names match
                // case-sensitively, so card or name in lower case does not count.
                card = xDoc.SelectSingleNode("//Card");
                // The Name test mirrors GetCardStructure, which throws when Name is absent, so a
                // nameless Card is not reported as card format and the chip test runs next.
                if (card == null || card.Attributes.GetNamedItem("Name") == null)
                {
                    isValid = false;
                }
                else
                {
	                isValid = true;
                }
            }
            catch (Exception)
            {
                isValid = false;
            }
            // return true if XmlToCard will pass
            if (isValid)
            {
                return true;
            }
            
            // to check if design xml
            XmlNode chip;
            try
            {
                // Any chip element anywhere counts; DesignXmlToCard later reads only the register
                // children of the first one found.
                chip = xDoc.SelectSingleNode("//chip");
                if (chip == null)
                {
                    isValid = false;
                }
                else
                {
	                isValid = true;
                }
            } 
            catch (Exception)
            {
                isValid = false;
            }
            // return true if XmlToCard will pass
            if (isValid)
            {
                return true;
            }
            try//rdl Xml 
            {
                // As with chip, presence alone decides; RdlXmlToCard reads only the addrmap
                // children of the first rdl element in document order.
                chip = xDoc.SelectSingleNode("//rdl");
                if (chip == null)
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
            }
            catch (Exception)
            {
                isValid = false;
            }
            // False here means none of the three markers exists.
            return isValid;
        }
        /// <summary>
        /// used in rdl and Design conversion
        /// this function calculates reg default value after fields were inserted 
        /// to the register (after loop) 
        /// This function works good also for not splitted fields
        /// </summary>
        /// <param name="reg"></param>
        /// <returns></returns>
        private static void CalculateRegisterDefaulValue32AccordingToFields(Register reg)
        {
            // Rebuilds the register default from its fields: bits 0 upward of each field's hex
            // default are copied to register bits StartBit..EndBit and ORed together. Example: a
            // field at bits 3..0 with default A (binary 1010) sets bits 1 and 3, and a field at
            // bits 15..8 with default 3 sets bits 8 and 9, giving 0000030a. Each field needs a hex
            // DefaultValue and decimal StartBit and EndBit; a parse failure throws and aborts the
            // calling conversion.
            uint defaultValue = 0;
            uint fieldVal;
            int regBitIndex;
            for (int i = 0; i < reg.Fields.Count; i++)
            {
                // Field defaults reach here without a 0x prefix: the rdl reader removes it and the
                // design reader formats with ToString("X").
                fieldVal = uint.Parse(reg.Fields[i].DefaultValue, NumberStyles.HexNumber);
                // StartBit is the low end; if it is greater than EndBit the loop never runs and
                // the field adds nothing.
                regBitIndex = int.Parse(reg.Fields[i].StartBit);
                int fieldBitIndex = 0;
                // The loop runs EndBit - StartBit + 1 times, so default bits above the field width
                // are dropped; positions must stay within 0..31 to fit the uint.
                while (regBitIndex <= int.Parse(reg.Fields[i].EndBit))
                {
                    // Tests bit fieldBitIndex of the field value, counting from the field's own
                    // bit 0.
                    if ((fieldVal & ((uint)1 << fieldBitIndex)) == ((uint)1 << fieldBitIndex))
                    {
                       defaultValue |= ((uint)1 << regBitIndex);
                    }
                    regBitIndex++;
                    fieldBitIndex++;
                }

            }
            // Overwrites any earlier DefaultValue with exactly eight lower-case hex digits.
            reg.DefaultValue = String.Format("{0:x8}", defaultValue);
        }
        public static Card RdlXmlToCard(string pathToXml)
        {
            // regIsRO is reset to true for every register and cleared by any field whose access
            // type is not read-only, so a register is RO only when none of its fields says
            // otherwise.
            bool regIsRO = false;
            try
            {
                if (!System.IO.File.Exists(pathToXml))
                {
                    throw new Exception(String.Format("Cannot find path:{0}", pathToXml));
                }
                // init output parameters
                Card card = new Card();
                // The card name stays Chip unless the rdl element has a name attribute.
                card.Name = "Chip";
                Unit currentUnit = new Unit();
                currentUnit.MidleName = "Unit";
                string parmName;
                string parmValue;

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(pathToXml);
                // Only the first rdl element in document order is read.
                XmlNode rdlNode = xDoc.SelectSingleNode("//rdl");
                if (rdlNode == null)
                {
                    throw new Exception("Can't get chip from " + pathToXml + ": chip node is missing!");
                }
                if (rdlNode.Attributes.GetNamedItem("name") != null)
                {
                    card.Name = rdlNode.Attributes["name"].Value;
                }

                // Selects direct addrmap children of rdl that have at least one reg child; other
                // address maps produce no unit.
                XmlNodeList addrmapXnodes = rdlNode.SelectNodes("addrmap[reg]");
                for (int u = 0; u < addrmapXnodes.Count; u++)
                {
                	currentUnit = new Unit();
                	if (addrmapXnodes[u].Attributes.GetNamedItem("name") != null)
                	{
                		currentUnit.MidleName = addrmapXnodes[u].Attributes["name"].Value;
                	}
                	else
                	{
                		// Unnamed address maps are named by their index among the selected ones,
                		// e.g. the third becomes Unit2.
                		currentUnit.MidleName = "Unit" + u.ToString();
                	}
                	if (addrmapXnodes[u].Attributes.GetNamedItem("addr") != null)
                	{
                		// Every 0x or 0X in the addr text is removed, so 0x4000 becomes 4000;
                		// without an addr attribute UnitBaseAddress is not set here.
                		currentUnit.UnitBaseAddress = addrmapXnodes[u].Attributes["addr"].Value.Replace("0x", "").Replace("0X", "");
                	}
                	
                	// Only reg children that contain at least one field element become registers.
                	XmlNodeList registers = addrmapXnodes[u].SelectNodes("reg[field]");
                	
                	for (int i = 0; i < registers.Count; i++)
	                {
	                	Register currentReg = new Register();
	                	// regname and addr are required; if either is missing, reading Value
	                	// throws and the whole rdl conversion fails.
	                	currentReg.MidleName = registers[i].Attributes["regname"].Value;
	                	currentReg.Offset = registers[i].Attributes["addr"].Value.Replace("0x", "").Replace("0X", "");
	                
	                	// First pass over the register's children picks up its description and a
	                	// width property; field elements are skipped here and read in the second
	                	// pass.
	                	for (int j = 0; j < registers[i].ChildNodes.Count; j++)
		                {
		                    if (registers[i].ChildNodes[j].Name == "description")
		                    {
		                        // A later description child overwrites an earlier one.
		                        currentReg.Description = registers[i].ChildNodes[j].InnerText;
		                    }
		                    else if (registers[i].ChildNodes[j].Name == "property" &&
		                             (registers[i].ChildNodes[j].Attributes.GetNamedItem("name") != null) &&
		                             (registers[i].ChildNodes[j].Attributes.GetNamedItem("value") != null))
		                    {
		                        parmName = registers[i].ChildNodes[j].Attributes["name"].Value;
		                        parmValue = registers[i].ChildNodes[j].Attributes["value"].Value;
		                        if (parmName == "width")
		                        {
		                            // Width is in bits and integer-divided by 8, e.g. width 32
		                            // gives 4 bytes and width 12 gives 1.
		                            currentReg.SizeInBytes = (long.Parse(parmValue)) / 8;
		                        }
		                    }
		                }
                        // Start from read-only; only a field with a non-read-only AccessType
                        // clears it.
                        regIsRO = true;
                        XmlNodeList fields = registers[i].SelectNodes("field");
                        for (int k = 0; k < fields.Count; k++)
                        {
                            Field currentField = new Field();
                            currentField.Name = fields[k].Attributes["fieldname"].Value;
                            // msb becomes EndBit and lsb becomes StartBit, both kept as text;
                            // CalculateRegisterDefaulValue32AccordingToFields later parses them as
                            // decimal.
                            for (int j = 0; j < fields[k].ChildNodes.Count; j++)
                            {
                                if (fields[k].ChildNodes[j].Name == "msb")
                                {
                                    currentField.EndBit = fields[k].ChildNodes[j].InnerText;
                                }
                                else if (fields[k].ChildNodes[j].Name == "lsb")
                                {
                                    currentField.StartBit = fields[k].ChildNodes[j].InnerText;
                                }
                                else if (fields[k].ChildNodes[j].Name == "description")
                                {
                                    currentField.Description = fields[k].ChildNodes[j].InnerText;
                                }
                                else if (fields[k].ChildNodes[j].Name == "property" &&
                                         (fields[k].ChildNodes[j].Attributes.GetNamedItem("name") != null) &&
                                         (fields[k].ChildNodes[j].Attributes.GetNamedItem("value") != null))
                                {
                                    parmName = fields[k].ChildNodes[j].Attributes["name"].Value;
                                    parmValue = fields[k].ChildNodes[j].Attributes["value"].Value;
                                    if (parmName == "FieldDefaultValue")
                                    {
										// An empty FieldDefaultValue becomes 0; otherwise every 0x
										// or 0X is removed, e.g. 0x1F becomes 1F, which the
										// default calculation parses as hex.
										if (parmValue != String.Empty)
	                                    {
	                                        currentField.DefaultValue = parmValue.Replace("0x", "").Replace("0X", "");
	                                    }
	                                    else
	                                    {
	                                    	currentField.DefaultValue = "0";
	                                    }
                                    }
                                    else if (parmName == "AccessType")
                                    {
										// Matching is by substring after lower-casing and
										// trimming, tested in order: anything containing ro is RO,
										// else anything containing nns is NNS, else RW, so wo maps
										// to RW. A field with no AccessType property leaves
										// regIsRO unchanged.
										string stringAccessType = parmValue.ToLower().Trim();
										if (stringAccessType.Contains("ro"))
										{
											currentField.Access = AccessType.RO;
                                        	currentField.AccessTypeString = "RO";
										}
										else if (stringAccessType.Contains("nns"))
										{
											regIsRO = false;
											currentField.Access = AccessType.NNS;
											currentField.AccessTypeString = "NNS";
										}
										else
										{
											regIsRO = false;
											currentField.Access = AccessType.RW;
                                        	currentField.AccessTypeString = "RW";
										}
                                    }
                                }
                            }
                            currentReg.Fields.Add(currentField);
                        }
                        // RO when every field was read-only or had no AccessType; otherwise RW.
                        if (regIsRO)
                        {
                        	currentReg.Access = AccessType.RO;
                        	currentReg.AccessTypeString = "RO";
                        }
                        else
                        {
                        	currentReg.Access = AccessType.RW;
                        	currentReg.AccessTypeString = "RW";
                        }
                        // Must run after all fields are added, since the register default is built
                        // only from them; a field with a non-hex default makes it throw.
                        CalculateRegisterDefaulValue32AccordingToFields(currentReg);
                        // Registers keep document order within the unit.
                        currentUnit.Registers.Add(currentReg);
                    }
                    // Each selected addrmap becomes one unit of the card, in document order.
                    card.Units.Add(currentUnit);
                }
                return card;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// receives xml path & convert it to card structure
        /// </summary>
        /// <param name="pathToXml"></param>
        /// <returns></returns>
        public static Card DesignXmlToCard(string pathToXml)
        {
            XmlDocument xDoc;
            XmlNodeList registersXnodes, fieldsXnodes;
            XmlNode chipXnode;
            // regIsRO follows the same rule as in RdlXmlToCard: true for each register until a
            // field with another access type clears it.
            bool regIsRO = false;
            try
            {
                if (!System.IO.File.Exists(pathToXml))
                {
                    throw new Exception(String.Format("Cannot find path:{0}", pathToXml));
                }

                // init output parameters
                Card card = new Card();
                // Design files give no card or unit names here, so the card is Chip and all
                // registers go into one Unit named Unit.
                card.Name = "Chip";
                Unit currentUnit = new Unit();
                currentUnit.MidleName = "Unit";

                xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(pathToXml);
                // Only the first chip element is read.
                chipXnode = xDoc.SelectSingleNode("//chip");
                if (chipXnode == null)
                {
                    throw new Exception("Can't get chip from " + pathToXml + ": chip node is missing!");
                }

                // Selects direct register children of chip with at least one bit child; registers
                // without bits are skipped.
                registersXnodes = chipXnode.SelectNodes("register[bit]");
                for (int i = 0; i < registersXnodes.Count; i++)
                {
                    Register register = new Register();
                    // The name attribute is required; a missing one throws and ends the design
                    // conversion.
                    register.MidleName = registersXnodes[i].Attributes["name"].Value;
                    for (int j = 0; j < registersXnodes[i].ChildNodes.Count; j++)
                    {
                        if (registersXnodes[i].ChildNodes[j].Name == "description")
                        {
                            register.Description = registersXnodes[i].ChildNodes[j].InnerText;
                        }
                        else if (registersXnodes[i].ChildNodes[j].Name == "size")
                        {
                            // size is in bits and integer-divided by 8, e.g. 32 gives 4.
                            register.SizeInBytes = (long.Parse(registersXnodes[i].ChildNodes[j].InnerText)) / 8;
                        }
                        else if (registersXnodes[i].ChildNodes[j].Name == "address_offset")
                        {
                            string addressOffset = registersXnodes[i].ChildNodes[j].InnerText;
                            // Keeps the text after 'h, e.g. 32'h0010 becomes 0010.
                            register.Offset = addressOffset.Remove(0,addressOffset.IndexOf("'h") +2);
                        }
                    }
                    regIsRO = true;
                    // Each bit element becomes one field, in document order.
                    fieldsXnodes = registersXnodes[i].SelectNodes("bit");
                    for (int k = 0; k < fieldsXnodes.Count; k++)
                    {
                        Field field = new Field();
                        field.Name = fieldsXnodes[k].Attributes["name"].Value;
                        for (int j = 0; j < fieldsXnodes[k].ChildNodes.Count; j++)
                        {
                            if (fieldsXnodes[k].ChildNodes[j].Name == "range")
                            {
                                // range is msb:lsb, e.g. 7:0 gives EndBit 7 and StartBit 0; text
                                // without a colon makes rangeBounds[1] throw.
                                string[] rangeBounds = fieldsXnodes[k].ChildNodes[j].InnerText.Split(':');
                                field.StartBit = rangeBounds[1];
                                field.EndBit = rangeBounds[0];
                            }
                            else if (fieldsXnodes[k].ChildNodes[j].Name == "description")
                            {
                                field.Description = fieldsXnodes[k].ChildNodes[j].InnerText;
                            }
                            else if (fieldsXnodes[k].ChildNodes[j].Name == "access_type")
                            {
                                // ro maps to RO and wo to NNS; any other value, including an empty
                                // one, maps to RW. Every value other than ro clears regIsRO.
                                switch (fieldsXnodes[k].ChildNodes[j].InnerText.ToLower().Trim())
                                {       
                                    case "ro":
                                        field.Access = AccessType.RO;
                                        field.AccessTypeString = "RO";
                                        break;
                                    case "wo":
                                        regIsRO = false;
                                        field.Access = AccessType.NNS;
                                        field.AccessTypeString = "NNS";
                                        break;
                                    default:
                                        regIsRO = false;
                                        field.Access = AccessType.RW;
                                        field.AccessTypeString = "RW";
                                        break;
                                }

                            }
                            else if (fieldsXnodes[k].ChildNodes[j].Name == "reset" &&
                                     fieldsXnodes[k].ChildNodes[j].Attributes.GetNamedItem("type") != null &&
                                     fieldsXnodes[k].ChildNodes[j].Attributes["type"].Value == "default_reset")
                            {
                                string defaultValue = fieldsXnodes[k].ChildNodes[j].InnerText;
                                // Keeps the binary digits after 'b and rewrites them as upper-case
                                // hex, e.g. 4'b1010 gives A. Only a reset child whose type is
                                // default_reset is read.
                                field.DefaultValue = (Convert.ToUInt32(defaultValue.Remove(0, defaultValue.IndexOf("'b") + 2), 2)).ToString("X");
                            }
                        }
                        register.Fields.Add(field);
                    }
                    if (regIsRO)
                    {
                        register.Access = AccessType.RO;
                        register.AccessTypeString = "RO";
                    }
                    else
                    {
                        register.Access = AccessType.RW;
                        register.AccessTypeString = "RW";
                    }
                    // Runs after all bits are added and overwrites the register default with one
                    // built from the field defaults.
                    CalculateRegisterDefaulValue32AccordingToFields(register);
                    currentUnit.Registers.Add(register);
                }
                // The single unit is added even when no register was selected.
                card.Units.Add(currentUnit);
                return card;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static Card GetCardStructure(string pathToXml)
        {
            try
            {
                // Reads the card format written by SaveCardStructureToXml. Card attributes are
                // optional except Name, and each missing one gets a fixed default; a present value
                // that does not parse as the expected type throws and fails the whole read.
                Card card = new Card();

                XmlDocument xDoc = new XmlDocument(); // Create an XML document object
                xDoc.XmlResolver = null;
                xDoc.Load(pathToXml);           // Load the XML document
                // The first Card element anywhere in the document is taken as the card.
                XmlNode cardNode = xDoc.SelectSingleNode("//Card");
                if (cardNode == null)
                {
                    // Without a Card element this reader fails and XmlToCard moves on to the
                    // design reader.
                    throw new Exception("Can't get card from " + pathToXml + ": card node is missing!");
                }
                if (cardNode.Attributes.GetNamedItem("Name") == null)
                {
                    throw new Exception("Can't get card from " + pathToXml + ": card attribute \"Name\" is missing!");
                }

                //Group info for config file inspired by EVerF
                XmlNode GroupListNode = xDoc.SelectSingleNode("//GroupList");
                // Each attribute of GroupList is one group: its name is the group name and its
                // value a signed decimal ARGB integer, the form SaveCardStructureToXml writes with
                // ToArgb.
                if (GroupListNode != null)
                {
                    for (int g=0; g < GroupListNode.Attributes.Count; g++)
                        card.GroupList.Add(GroupListNode.Attributes[g].Name,Color.FromArgb(int.Parse(GroupListNode.Attributes[g].Value)));
                }

                // Name was checked above, so this read cannot hit a missing attribute.
                card.Name = cardNode.Attributes["Name"].Value;

                // CardIndex defaults to 0 when absent.
                if (cardNode.Attributes.GetNamedItem("CardIndex") != null)
                {
                    card.CardIndex = int.Parse(cardNode.Attributes["CardIndex"].Value);
                }
                else
                {
                    card.CardIndex = 0;
                }

                if (cardNode.Attributes.GetNamedItem("EnableBindingInfo") != null)
                {
                    // bool.Parse accepts True or False in any letter case, which covers the
                    // ToString output the writer uses.
                    card.EnableBindingInfo = bool.Parse(cardNode.Attributes["EnableBindingInfo"].Value);
                }
                else
                {
                    card.EnableBindingInfo = false;
                }

                if (cardNode.Attributes.GetNamedItem("DevAccessType") != null)
                {
                    // Enum.Parse accepts a member name, matched case-sensitively, or a numeric
                    // string; without the attribute the type is PCIe.
                    card.DevAccessType = (Card.DeviceAccessType)Enum.Parse(typeof(Card.DeviceAccessType), cardNode.Attributes["DevAccessType"].Value);
                }
                else
                {
                    card.DevAccessType = Card.DeviceAccessType.PCIe;
                }

                if (cardNode.Attributes.GetNamedItem("AccessDeviceID") != null)
                {
                    card.PcieBindingInfo.AccessDeviceID = cardNode.Attributes["AccessDeviceID"].Value;
                }
                else
                {
                    card.PcieBindingInfo.AccessDeviceID = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("AccessVendorID") != null)
                {
                    card.PcieBindingInfo.AccessVendorID = cardNode.Attributes["AccessVendorID"].Value;
                }
                else
                {
                    card.PcieBindingInfo.AccessVendorID = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("BaseAddress") != null)
                {
                    card.PcieBindingInfo.BaseAddress = cardNode.Attributes["BaseAddress"].Value;
                }
                else
                {
                    card.PcieBindingInfo.BaseAddress = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("Device_relative_location") != null)
                {
                    // Device_relative_location is parsed as a decimal int and defaults to 0.
                    card.PcieBindingInfo.Device_relative_location = int.Parse(cardNode.Attributes["Device_relative_location"].Value);
                }
                else
                {
                    card.PcieBindingInfo.Device_relative_location = 0;
                }

                if (cardNode.Attributes.GetNamedItem("Total_devices_on_card") != null)
                {
                    card.PcieBindingInfo.Total_devices_on_card = int.Parse(cardNode.Attributes["Total_devices_on_card"].Value);
                }
                else
                {
                    // Total_devices_on_card defaults to 1, not 0, unlike the other numeric binding
                    // value.
                    card.PcieBindingInfo.Total_devices_on_card = 1;
                }

                if (cardNode.Attributes.GetNamedItem("Mem_space") != null)
                {
                    card.PcieBindingInfo.Mem_space = cardNode.Attributes["Mem_space"].Value;
                }
                else
                {
                    card.PcieBindingInfo.Mem_space = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("DeviceID") != null)
                {
                    card.PcieBindingInfo.DeviceID = cardNode.Attributes["DeviceID"].Value;
                }
                else
                {
                    card.PcieBindingInfo.DeviceID = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("VendorID") != null)
                {
                    card.PcieBindingInfo.VendorID = cardNode.Attributes["VendorID"].Value;
                }
                else
                {
                    card.PcieBindingInfo.VendorID = String.Empty;
                }
                
                // USB2I2C binding
                if (cardNode.Attributes.GetNamedItem("I2c_device_baseAddress") != null)
                {
                    // The card element already carries the PCIe BaseAddress attribute, so the I2C
                    // base address is stored under I2c_device_baseAddress.
                    card.UsbToI2CBindingData.BaseAddress = cardNode.Attributes["I2c_device_baseAddress"].Value;
                }
                else
                {
                    card.UsbToI2CBindingData.BaseAddress = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("I2c_host_address") != null)
                {
                    card.UsbToI2CBindingData.I2c_host_address = cardNode.Attributes["I2c_host_address"].Value;
                }
                else
                {
                    card.UsbToI2CBindingData.I2c_host_address = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("I2c_host_data") != null)
                {
                    card.UsbToI2CBindingData.I2c_host_data = cardNode.Attributes["I2c_host_data"].Value;
                }
                else
                {
                    card.UsbToI2CBindingData.I2c_host_data = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("I2c_host_interfcae") != null)
                {
                    // The attribute name I2c_host_interfcae must stay spelled the same here and in
                    // the writer, or saved values stop reloading.
                    card.UsbToI2CBindingData.I2c_host_interfcae = cardNode.Attributes["I2c_host_interfcae"].Value;
                }
                else
                {
                    card.UsbToI2CBindingData.I2c_host_interfcae = String.Empty;
                }

                if (cardNode.Attributes.GetNamedItem("I2c_direct_access") != null)
                {
                    // I2c_direct_access is parsed with bool.Parse and defaults to false.
                    card.UsbToI2CBindingData.I2c_direct_access = bool.Parse(cardNode.Attributes["I2c_direct_access"].Value);
                }
                else
                {
                    card.UsbToI2CBindingData.I2c_direct_access = false;
                }
                // end USB2I2C binding

                // Handle units with childs and units as childs of others
                Dictionary<string, HashSet<Unit>> parentsChilds = new Dictionary<string, HashSet<Unit>>();
                // Collects Unit and Frame elements anywhere in the document, in document order,
                // and builds each one. Parent links are only recorded into parentsChilds here,
                // since a parent may appear after its child.
                XmlNodeList unitsXnode = xDoc.SelectNodes("//Unit | //Frame");
                for (int i = 0; i < unitsXnode.Count; i++)
                {
                    card.Units.Add(GetUnitStructure(unitsXnode[i], parentsChilds));
                }
                // create a list of the existing register names in the card (unit names aren't included)
                card.RegisterNames = new HashSet<string>();
                // Second pass: each unit's key name@UnitBaseAddress is looked up in parentsChilds;
                // the key must match the Parent text SaveUnitStructureToXml writes. A Parent value
                // that matches no unit leaves that child's Parent unset by this code.
                foreach (Unit u in card.Units)
                {
                    // add parenting info
                    string currentUnitParentingIdentificator = u.Name + "@" + u.UnitBaseAddress;
                    if (parentsChilds.ContainsKey(currentUnitParentingIdentificator))
                    {
                        // The unit takes the HashSet object from the dictionary itself, and each
                        // child then points back to the unit.
                        u.Childs = parentsChilds[currentUnitParentingIdentificator];
                        // add parenting info in the childs as well (so when doing up & down we can keep the parent info)
                        foreach (Unit childUnit in u.Childs)
                        {
                            childUnit.Parent = u;
                        }
                    }

                    // for every register
                    foreach (Register reg in u.Registers)
                    {
                        // RegisterNames is a set, so a register name used in several units appears
                        // once.
                        card.RegisterNames.Add(reg.Name);
                    }
                }
                return card;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static Unit GetUnitStructure(XmlNode unitXnode, Dictionary<string, HashSet<Unit>> parentsChilds)
        {
            // Builds one unit from a Unit or Frame element; each optional attribute missing from
            // the element gets a fixed default, e.g. UnitBaseAddress 00000000 and DuplicationIndex
            // 0. MidleName falls back to Name, so one of the two must be present or reading Value
            // throws.
            Unit unit = new Unit();
            if (unitXnode.Attributes.GetNamedItem("MidleName") != null)
            {
                unit.MidleName = unitXnode.Attributes["MidleName"].Value;
            }
            else
            {
                unit.MidleName = unitXnode.Attributes["Name"].Value;
            }
            if (unitXnode.Attributes.GetNamedItem("BaseAddress") != null)
            {
                unit.BaseAddress = unitXnode.Attributes["BaseAddress"].Value;
            }
            else
            {
                unit.BaseAddress = String.Empty;
            }
            if (unitXnode.Attributes.GetNamedItem("GroupColor") != null)
            {
                // GroupColor is a signed decimal ARGB integer as written by ToArgb; a non-numeric
                // value throws from int.Parse.
                unit.GroupColor = Color.FromArgb(int.Parse(unitXnode.Attributes["GroupColor"].Value));
            }
            else
            {
                unit.GroupColor = Color.Empty;
            }
            if (unitXnode.Attributes.GetNamedItem("GroupName") != null)
            {
                unit.GroupName = unitXnode.Attributes["GroupName"].Value;
            }
            else
            {
                unit.GroupName = String.Empty;
            }
            if (unitXnode.Attributes.GetNamedItem("UnitBaseAddress") != null)
            {
                unit.UnitBaseAddress = unitXnode.Attributes["UnitBaseAddress"].Value;
            }
            else
            {
                unit.UnitBaseAddress = "00000000";
            }
            if (unitXnode.Attributes.GetNamedItem("UnitDescription") != null)
            {
                unit.UnitDesctiprion = unitXnode.Attributes["UnitDescription"].Value;
            }
            else
            {
                unit.UnitDesctiprion = String.Empty;
            }
            if (unitXnode.Attributes.GetNamedItem("Suffix") != null)
            {
                unit.Suffix = unitXnode.Attributes["Suffix"].Value;
            }
            else
            {
                unit.Suffix = String.Empty;
            }
            if (unitXnode.Attributes.GetNamedItem("Prefix") != null)
            {
                unit.Prefix = unitXnode.Attributes["Prefix"].Value;
            }
            else
            {
                unit.Prefix = String.Empty;
            }

            if (unitXnode.Attributes.GetNamedItem("DuplicationIndex") != null)
            {
                unit.DuplicationIndex = unitXnode.Attributes["DuplicationIndex"].Value;
            }
            else
            {
                unit.DuplicationIndex = "0";
            }
            // add parenting info
            string unitParentName;
            // A unit with a Parent attribute is only filed under that key here, and
            // GetCardStructure sets its Parent after every unit is built. Several children with
            // the same Parent text share one HashSet entry; a unit without the attribute gets a
            // null Parent.
            if (unitXnode.Attributes.GetNamedItem("Parent") != null)
            {
                unitParentName = unitXnode.Attributes["Parent"].Value;
                if (!parentsChilds.ContainsKey(unitParentName))
                {
                    parentsChilds.Add(unitParentName, new HashSet<Unit>());
                }
                parentsChilds[unitParentName].Add(unit);
            }
            else
            {
                unit.Parent = null;
            }

            //memory space exponent
            if (unitXnode.Attributes.GetNamedItem("MemorySpaceExp") != null)
            {
                // MemorySpaceExp is parsed as a decimal int and defaults to 0.
                unit.MemorySpaceExp = int.Parse(unitXnode.Attributes["MemorySpaceExp"].Value);
            }
            else
            {
                unit.MemorySpaceExp = 0;
            }
            // Every child node of the unit is read as a register, with no check of its element
            // name.
            XmlNodeList registers = unitXnode.ChildNodes;
            for (int i = 0; i < registers.Count; i++)
            {
                unit.Registers.Add(GetRegisterStructure(registers[i]));
            }

            return unit;
        }

        /// <summary>
        /// returns a struct of the register properties
        /// </summary>
        /// <returns></returns>
        private static Register GetRegisterStructure(XmlNode registerXnode)
        {
            // Reads one register element. Offset, Access and DefaultValue are required, and a
            // missing one throws from Value; the other attributes fall back to defaults.
            Register register = new Register();
            if (registerXnode.Attributes.GetNamedItem("MidleName") != null)
            {
                register.MidleName = registerXnode.Attributes["MidleName"].Value;
            }
            else
            {
                register.MidleName = registerXnode.Attributes["Name"].Value;
            }
            if (registerXnode.Attributes.GetNamedItem("Suffix") != null)
            {
                register.Suffix = registerXnode.Attributes["Suffix"].Value;
            }
            else
            {
                register.Suffix = String.Empty;
            }
            if (registerXnode.Attributes.GetNamedItem("Prefix") != null)
            {
                register.Prefix = registerXnode.Attributes["Prefix"].Value;
            }
            else
            {
                register.Prefix = String.Empty;
            }
            // get offset
            string hexValue = registerXnode.Attributes["Offset"].Value;
            // Only one leading 0x or 0X is removed, e.g. 0x0010 becomes 0010; the writer adds the
            // prefix back.
            if (hexValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hexValue = hexValue.Substring(2);
            }
            register.Offset = hexValue;

            //get size
            if (registerXnode.Attributes.GetNamedItem("SizeInBytes") != null)
            {
                // A SizeInBytes attribute marks the byte-based form: Size and BufferSizeInBytes
                // are cleared, and SaveRegisterStructureToXml then derives Size as 8 times
                // SizeInBytes.
                register.SizeInBytes = long.Parse(registerXnode.Attributes["SizeInBytes"].Value);
                register.Size = null;
                register.BufferSizeInBytes = null;
            }
            else //New xml (/DMA/DSM from sol :  SizeInBits & dont have avay to detect placing, and in RDL not aproapraet)
            {
                // Without SizeInBytes the Size attribute is required and kept as text, and
                // SizeInBytes is 0; the writer checks that 0 together with Size to decide to omit
                // SizeInBytes again.
                register.SizeInBytes = 0;
                register.Size = registerXnode.Attributes["Size"].Value;
                if (registerXnode.Attributes.GetNamedItem("BufferSizeInBytes") == null)
                {
                    register.BufferSizeInBytes = "4"; //All DMA/DSM are with buffer 4
                }
                else
                {
                    register.BufferSizeInBytes = registerXnode.Attributes["BufferSizeInBytes"].Value;
                }

            }

            //Group info for config file inspired by EVerF
            if (registerXnode.Attributes.GetNamedItem("GroupColor") != null)
            {
                // Same signed decimal ARGB encoding as the unit GroupColor.
                register.GroupColor = Color.FromArgb(int.Parse(registerXnode.Attributes["GroupColor"].Value));
            }
            else
            {
                register.GroupColor = Color.Empty;
            }
            if (registerXnode.Attributes.GetNamedItem("GroupName") != null)
            {
                register.GroupName = registerXnode.Attributes["GroupName"].Value;
            }
            else
            {
                register.GroupName = String.Empty;
            }
            // Access must be one of the ten listed names, matched case-sensitively; any other
            // value leaves Access and AccessTypeString unchanged by this method.
            switch (registerXnode.Attributes["Access"].Value) //for fast version
            {
                case "RO":
                    register.Access = AccessType.RO;
                    register.AccessTypeString = "RO";
                    break;
                case "NNS":
                    register.Access = AccessType.NNS;
                    register.AccessTypeString = "NNS";
                    break;
                case "RW":
                    register.Access = AccessType.RW;
                    register.AccessTypeString = "RW";
                    break;
                case "HwInit":
                    register.Access = AccessType.HwInit;
                    register.AccessTypeString = "HwInit";
                    break;
                case "RW1C":
                    register.Access = AccessType.RW1C;
                    register.AccessTypeString = "RW1C";
                    break;
                case "ROS":
                    register.Access = AccessType.ROS;
                    register.AccessTypeString = "ROS";
                    break;
                case "RWS":
                    register.Access = AccessType.RWS;
                    register.AccessTypeString = "RWS";
                    break;
                case "RW1CS":
                    register.Access = AccessType.RW1CS;
                    register.AccessTypeString = "RW1CS";
                    break;
                case "RsvdP":
                    register.Access = AccessType.RsvdP;
                    register.AccessTypeString = "RsvdP";
                    break;
                case "RsvdZ":
                    register.Access = AccessType.RsvdZ;
                    register.AccessTypeString = "RsvdZ";
                    break;
            }

            // get default value
            hexValue = registerXnode.Attributes["DefaultValue"].Value;
            // One leading 0x is removed, as for Offset.
            if (hexValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hexValue = hexValue.Substring(2);
            }
            register.DefaultValue = hexValue;

            // Value starts as 00000000 on every load; the writer stores no Value attribute.
            register.Value = "00000000";

            // get description
            try
            {
                // A missing Description gives an empty string.
                if (registerXnode.Attributes.GetNamedItem("Description") != null)
                {
                    register.Description = registerXnode.Attributes["Description"].Value;
                }
                else
                {
                    register.Description = String.Empty;
                }
            }
            catch (Exception)
            {
                register.Description = String.Empty;
            }

            // get type
            try
            {
                if (registerXnode.Attributes.GetNamedItem("Type") != null)
                {
                    register.Type = registerXnode.Attributes["Type"].Value;
                }
                else
                {
                    // Type defaults to ULONG32 when absent.
                    register.Type = "ULONG32";
                }
            }
            catch (Exception)
            {
                register.Type = "ULONG32";
            }

            // get Formula
            try
            {
                if (registerXnode.Attributes.GetNamedItem("Formula") != null)
                {
                    register.Formula = registerXnode.Attributes["Formula"].Value;
                }
                else
                {
                    register.Formula = "";
                }
            }
            catch (Exception)
            {
                register.Type = "";
            }

            // get fields
            register.Fields = GetFieldSructures(registerXnode);

            return register;
        }

        /// <summary>
        /// return list of fields for the given registerXnode
        /// </summary>
        /// <returns></returns>
        private static List<Field> GetFieldSructures(XmlNode registerXnode)
        {
            // get fields
            XmlNodeList fieldsXnode = registerXnode.ChildNodes;
            // Reads every child node of the register as a field; Name, StartBit, EndBit, Access
            // and DefaultValue are required and a missing one throws. StartBit and EndBit stay as
            // text.
            List<Field> fields = new List<Field>();
            for (int i = 0; i < fieldsXnode.Count; i++)
            {
                Field field = new Field();
                field.Name = fieldsXnode[i].Attributes["Name"].Value;
                field.StartBit = fieldsXnode[i].Attributes["StartBit"].Value;
                field.EndBit = fieldsXnode[i].Attributes["EndBit"].Value;
                // get description
                try
                {
                    if (fieldsXnode[i].Attributes.GetNamedItem("Description") != null)
                    {
                        field.Description = fieldsXnode[i].Attributes["Description"].Value;
                    }
                    else
                    {
                        field.Description = String.Empty;
                    }
                }
                catch (Exception)
                {
                    field.Description = String.Empty;
                }
                // get hw access rdl
                if (fieldsXnode[i].Attributes["HwRdlAccess"] != null)
                {
                    // The indexer returns null for a missing attribute, so HwRdlAccess is
                    // optional. Values match case-sensitively against rw, wr, r, w and na, the
                    // enum names the writer produces with ToString; any other value leaves
                    // HwAccess unchanged.
                    switch (fieldsXnode[i].Attributes["HwRdlAccess"].Value)
                    {
                        case "rw":
                            field.HwAccess = AccessRdlType.rw;
                            break;
                        case "wr":
                            field.HwAccess = AccessRdlType.wr;
                            break;
                        case "r":
                            field.HwAccess = AccessRdlType.r;
                            break;
                        case "w":
                            field.HwAccess = AccessRdlType.w;
                            break;
                        case "na":
                            field.HwAccess = AccessRdlType.na;
                            break;
                    }
                }
                // get fw access rdl
                if (fieldsXnode[i].Attributes["FwRdlAccess"] != null)
                {
                    // FwRdlAccess follows the same rules as HwRdlAccess.
                    switch (fieldsXnode[i].Attributes["FwRdlAccess"].Value)
                    {
                        case "rw":
                            field.FwAccess = AccessRdlType.rw;
                            break;
                        case "wr":
                            field.FwAccess = AccessRdlType.wr;
                            break;
                        case "r":
                            field.FwAccess = AccessRdlType.r;
                            break;
                        case "w":
                            field.FwAccess = AccessRdlType.w;
                            break;
                        case "na":
                            field.FwAccess = AccessRdlType.na;
                            break;
                    }
                }

                // Same ten case-sensitive access names as for registers; an unknown value leaves
                // Access and AccessTypeString unchanged.
                switch (fieldsXnode[i].Attributes["Access"].Value) //for fast version
                {

                    case "RO":
                        field.Access = AccessType.RO;
                        field.AccessTypeString = "RO";
                        break;
                    case "NNS":
                        field.Access = AccessType.NNS;
                        field.AccessTypeString = "NNS";
                        break;
                    case "RW":
                        field.Access = AccessType.RW;
                        field.AccessTypeString = "RW";
                        break;
                    case "HwInit":
                        field.Access = AccessType.HwInit;
                        field.AccessTypeString = "HwInit";
                        break;
                    case "RW1C":
                        field.Access = AccessType.RW1C;
                        field.AccessTypeString = "RW1C";
                        break;
                    case "ROS":
                        field.Access = AccessType.ROS;
                        field.AccessTypeString = "ROS";
                        break;
                    case "RWS":
                        field.Access = AccessType.RWS;
                        field.AccessTypeString = "RWS";
                        break;
                    case "RW1CS":
                        field.Access = AccessType.RW1CS;
                        field.AccessTypeString = "RW1CS";
                        break;
                    case "RsvdP":
                        field.Access = AccessType.RsvdP;
                        field.AccessTypeString = "RsvdP";
                        break;
                    case "RsvdZ":
                        field.Access = AccessType.RsvdZ;
                        field.AccessTypeString = "RsvdZ";
                        break;
                }

                // get default value
                string hexValue = fieldsXnode[i].Attributes["DefaultValue"].Value;
                // One leading 0x is removed so the stored default is bare hex, as
                // CalculateRegisterDefaulValue32AccordingToFields and the writer's 0x prefix
                // expect.
                if (hexValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    hexValue = hexValue.Substring(2);
                }
                field.DefaultValue = hexValue;

                // Value starts as 00000000, as for registers.
                field.Value = "00000000";
                // get enumerators
                XmlNodeList enumeratorsXnode = fieldsXnode[i].ChildNodes;

                // Every child of a field is read as an enumerator and needs Name and Value
                // attributes; the writer stores them as Enum elements.
                for (int j = 0; j < enumeratorsXnode.Count; j++)
                {
                    Enumerator enumerator = new Enumerator();
                    enumerator.Name = enumeratorsXnode[j].Attributes["Name"].Value;
                    enumerator.Value = enumeratorsXnode[j].Attributes["Value"].Value;
                    field.Enumerators.Add(enumerator);
                }

                fields.Add(field);
            }
            return fields;
        }

        public static void SaveCardStructureToXml(string pathToXml, Card card)
        {
            XmlDocument xDoc = null;

            try
            {
                // Any existing file is deleted only after the new document is built, so an
                // exception while building leaves the old file in place.
                xDoc = new XmlDocument(); // Create an XML document object

                // The declaration is added first; the Card element is appended after it, once all
                // its attributes and units are in place.
                xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "UTF-8", null));

                XmlAttribute att;
                XmlNode cardNode = xDoc.CreateElement("Card");

                // Save group list
                if (card.GroupList != null && card.GroupList.Count > 0)
                {
                    // Each group becomes one attribute named by the group name and valued by its
                    // color's signed ARGB integer, which GetCardStructure reads back with
                    // Color.FromArgb. Entries are cast to string keys and Color values, so any
                    // other entry type throws.
                    XmlNode GroupListNode = xDoc.CreateElement("GroupList");
                    foreach (DictionaryEntry entry in card.GroupList)
                    {
                        att = xDoc.CreateAttribute((string)entry.Key);
                        Color entryColor = (Color)entry.Value;
                        att.Value = entryColor.ToArgb().ToString();
                        GroupListNode.Attributes.Append(att);
                    }
                    cardNode.AppendChild(GroupListNode);
                }

                // Attribute names here must match those GetCardStructure reads; numeric values are
                // written with ToString and parsed back with int.Parse.
                att = xDoc.CreateAttribute("Name");
                att.Value = card.Name;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("CardIndex");
                // CardIndex is written in decimal for the int.Parse on reload.
                att.Value = card.CardIndex.ToString();
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("EnableBindingInfo");
                // bool.ToString writes True or False, which bool.Parse reads back.
                att.Value = card.EnableBindingInfo.ToString();
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("DevAccessType");
                // The enum member name is written, which Enum.Parse turns back into the same
                // value.
                att.Value = card.DevAccessType.ToString();
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("AccessDeviceID");
                att.Value = card.PcieBindingInfo.AccessDeviceID;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("AccessVendorID");
                att.Value = card.PcieBindingInfo.AccessVendorID;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("BaseAddress");
                att.Value = card.PcieBindingInfo.BaseAddress;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("Device_relative_location");
                att.Value = card.PcieBindingInfo.Device_relative_location.ToString();
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("Total_devices_on_card");
                att.Value = card.PcieBindingInfo.Total_devices_on_card.ToString();
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("Mem_space");
                att.Value = card.PcieBindingInfo.Mem_space;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("DeviceID");
                att.Value = card.PcieBindingInfo.DeviceID;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("VendorID");
                att.Value = card.PcieBindingInfo.VendorID;
                cardNode.Attributes.Append(att);
                // USB2I2C binding
                att = xDoc.CreateAttribute("I2c_host_interfcae");
                att.Value = card.UsbToI2CBindingData.I2c_host_interfcae;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("I2c_device_baseAddress");
                // Stored as I2c_device_baseAddress because the card element already holds the PCIe
                // BaseAddress.
                att.Value = card.UsbToI2CBindingData.BaseAddress;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("I2c_host_address");
                att.Value = card.UsbToI2CBindingData.I2c_host_address;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("I2c_host_data");
                att.Value = card.UsbToI2CBindingData.I2c_host_data;
                cardNode.Attributes.Append(att);

                att = xDoc.CreateAttribute("I2c_direct_access");
                att.Value = card.UsbToI2CBindingData.I2c_direct_access.ToString();
                cardNode.Attributes.Append(att);
                // end USB2I2C binding

                // save units
                for (int i = 0; i < card.Units.Count; i++)
                {
                	// Units are written flat, all as direct children of Card; nesting survives
                	// only through each unit's Parent attribute.
                	cardNode.AppendChild(SaveUnitStructureToXml(xDoc, card.Units[i]));
                }

                xDoc.AppendChild(cardNode);

                // Write the new xml file to disk
                if (File.Exists(pathToXml))
                {
                    File.Delete(pathToXml);
                }
                xDoc.Save(pathToXml);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static XmlNode SaveUnitStructureToXml(XmlDocument xmlDoc, Unit u)
        {
            // Writes one Unit element with every attribute GetUnitStructure reads, then one
            // Register child per register.
            XmlNode unitNode = xmlDoc.CreateElement("Unit");
            XmlAttribute att;
            att = xmlDoc.CreateAttribute("Name");
            att.Value = u.Name;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("MidleName");
            att.Value = u.MidleName;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Prefix");
            att.Value = u.Prefix;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Suffix");
            att.Value = u.Suffix;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("DuplicationIndex");
            att.Value = u.DuplicationIndex;
            unitNode.Attributes.Append(att);
            // add parenting info
            if (u.Parent != null)
            {
                att = xmlDoc.CreateAttribute("Parent");
                // The key name@UnitBaseAddress must match the one GetCardStructure builds for the
                // parent, or the link is not restored on reload; e.g. a parent named Top with base
                // 00001000 gives Top@00001000.
                att.Value = u.Parent.Name + "@" + u.Parent.UnitBaseAddress;
                unitNode.Attributes.Append(att);
            }
            att = xmlDoc.CreateAttribute("BaseAddress");
            att.Value = u.BaseAddress;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("UnitBaseAddress");
            att.Value = u.UnitBaseAddress;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("UnitDescription");
            att.Value = u.UnitDesctiprion;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("GroupColor");
            att.Value = u.GroupColor.ToArgb().ToString();
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("GroupName");
            att.Value = u.GroupName;
            unitNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("MemorySpaceExp");
            // MemorySpaceExp is written in decimal, matching the int.Parse on reload.
            att.Value = u.MemorySpaceExp.ToString();
            unitNode.Attributes.Append(att);
            // save registers
            for (int j = 0; j < u.Registers.Count; j++)
            {
                // Registers keep their list order.
                unitNode.AppendChild(
                    SaveRegisterStructureToXml(xmlDoc, u.Registers[j]));
            }
            return unitNode;
        }

        private static XmlNode SaveRegisterStructureToXml(XmlDocument xmlDoc, Register r)
        {
            // Writes one Register element in the attribute layout GetRegisterStructure reads, with
            // one Field child per field.
            XmlNode registerNode = xmlDoc.CreateElement("Register");
            XmlAttribute att;
            att = xmlDoc.CreateAttribute("Name");
            att.Value = r.Name;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("MidleName");
            att.Value = r.MidleName;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Prefix");
            att.Value = r.Prefix;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Suffix");
            att.Value = r.Suffix;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Offset");
            // Offset is stored bare and gets its 0x prefix back here, which the reader removes
            // again.
            att.Value = "0x" + r.Offset;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Size");
            // Byte-based registers have no Size text, so Size is derived in bits, e.g. SizeInBytes
            // 4 gives 32; otherwise the stored Size text is written unchanged.
            if (String.IsNullOrEmpty(r.Size))
            {
                att.Value = (8 * r.SizeInBytes).ToString();
            }
            else
            {
                att.Value = r.Size;
            }
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("BufferSizeInBytes");
            // BufferSizeInBytes is written from the register's own value when it has one, else
            // from SizeInBytes. SizeInBytes is omitted for Size-based registers, so a reload
            // takes the second branch in GetRegisterStructure and keeps Size and BufferSizeInBytes.
            att.Value = String.IsNullOrEmpty(r.BufferSizeInBytes) ? r.SizeInBytes.ToString() : r.BufferSizeInBytes;
            registerNode.Attributes.Append(att);
            // SizeInBytes is written for byte-based registers and whenever it is non-zero; a
            // Size-based register with SizeInBytes 0 omits it so the reader keeps its Size.
            // Example: SizeInBytes 4 with no Size writes Size 32, BufferSizeInBytes 4 and
            // SizeInBytes 4.
            if (r.SizeInBytes != 0 || String.IsNullOrEmpty(r.Size))
            {
                att = xmlDoc.CreateAttribute("SizeInBytes");
                att.Value = r.SizeInBytes.ToString();
                registerNode.Attributes.Append(att);
            }
            att = xmlDoc.CreateAttribute("Type");
            att.Value = r.Type;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Access");
            // AccessTypeString, not Access, is written, so the reader's case-sensitive switch sees
            // the same spelling.
            att.Value = r.AccessTypeString;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("DefaultValue");
            // DefaultValue gets the 0x prefix that GetRegisterStructure removes.
            att.Value = "0x" + r.DefaultValue;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Description");
            att.Value = r.Description;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("GroupColor");
            att.Value = r.GroupColor.ToArgb().ToString();
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("GroupName");
            att.Value = r.GroupName;
            registerNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Formula");
            att.Value = r.Formula;
            registerNode.Attributes.Append(att);
            // save fields
            for (int k = 0; k < r.Fields.Count; k++)
            {
                // Fields keep their list order.
                registerNode.AppendChild(SaveFieldStructureToXml(xmlDoc, r.Fields[k]));
            }
            return registerNode;
        }

        private static XmlNode SaveFieldStructureToXml(XmlDocument xmlDoc, Field f)
        {
            // Writes one Field element in the layout GetFieldSructures reads, with one Enum child
            // per enumerator.
            XmlNode fieldNode = xmlDoc.CreateElement("Field");
            XmlNode enumNode = null;
            XmlAttribute att;

            att = xmlDoc.CreateAttribute("Name");
            // The name is trimmed and its inner spaces become underscores, e.g. " rx count "
            // becomes rx_count.
            att.Value = f.Name.Trim().Replace(' ', '_');
            fieldNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("StartBit");
            att.Value = f.StartBit;
            fieldNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("EndBit");
            att.Value = f.EndBit;
            fieldNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Access");
            att.Value = f.AccessTypeString;
            fieldNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("HwRdlAccess");
            // The enum name is written, which the reader's switch on rw, wr, r, w and na maps
            // back.
            att.Value = f.HwAccess.ToString();
            fieldNode.Attributes.Append(att);

            att = xmlDoc.CreateAttribute("FwRdlAccess");
            att.Value = f.FwAccess.ToString();
            fieldNode.Attributes.Append(att);

            att = xmlDoc.CreateAttribute("DefaultValue");
            // Same 0x prefix as the register default, removed again on reload.
            att.Value = "0x" + f.DefaultValue;
            fieldNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Description");
            // Each line feed character is removed, joining the lines with nothing between them;
            // carriage returns stay.
            att.Value = f.Description.Replace("\n", "");
            fieldNode.Attributes.Append(att);

            for (int l = 0; l < f.Enumerators.Count; l++)
            {
                // One Enum element per enumerator; the reader takes every child of a field as one.
                enumNode = xmlDoc.CreateElement("Enum");
                att = xmlDoc.CreateAttribute("Name");
                att.Value = f.Enumerators[l].Name;
                enumNode.Attributes.Append(att);
                att = xmlDoc.CreateAttribute("Value");
                att.Value = f.Enumerators[l].Value;
                enumNode.Attributes.Append(att);
                fieldNode.AppendChild(enumNode);
            }

            return fieldNode;
        }

        private static string convertProp2Name(int prop)
        {
            // Maps the int value of a Properties member to the attribute name the lookup methods
            // read. Any other number gives an empty name, whose attribute lookup returns null, so
            // reading Value throws and the caller reports that it could not retrieve the value.
            switch (prop)
            {
                case 1:
                    return "Offset";
                case 2:
                    return "Size";
                case 3:
                    return "Access";
                case 4:
                    return "DefaultValue";
                case 5:
                    return "StartBit";
                case 6:
                    return "EndBit";
                default:
                    return "";
            }
        }

        //CLASS CONSTRUCTORS
        /// <summary>
        /// No argument constructor
        /// </summary>
        public XMLRegisterFieldsPropertyRead()
        {
            // Leaves the document null, so lookups throw until XMLPath is set.
            this.xDoc = null;
        }
        /// <summary>
        /// Constructor that opens the selected XML file
        /// </summary>
        /// <param name="xmlPath">Absolute path to the XML file</param>
        public XMLRegisterFieldsPropertyRead(string xmlPath)
        {
            try
            {
                // Any load failure, including a missing file or malformed XML, is replaced by one
                // generic exception naming the path; xmlPath is not set here.
                this.xDoc = new XmlDocument();
                this.xDoc.XmlResolver = null;
                this.xDoc.Load(xmlPath);
            }
            catch (Exception)
            {
                throw new Exception(String.Format("Failed to open XML file: {0}", xmlPath));
            }
        }

        //PUBLIC methods       
        /// <summary>
        /// Reads the required register and property and retrives the property as a string
        /// </summary>
        /// <param name="regName">The exact register name as it appears in the XML</param>
        /// <param name="property">The requested property</param>
        /// <returns>The property accurding to the preset XML as a string</returns>
        public string GetRegisterPropertyAsString(string regName, Properties property)
        {
            // Requires a loaded document and a non-empty register name.
            if (this.xDoc == null)
                throw new Exception("XML path didn't found!");
            if (regName == string.Empty || regName == null)
                throw new Exception("Invalid register name");

            XmlElement root = this.xDoc.DocumentElement;
            // Registers are searched only among the children of the root's first child, so the
            // document is expected to be root, then one container, then register elements. In a
            // card file that container is the first Unit, or GroupList when one is present.
            XmlElement chip = (XmlElement)root.FirstChild;

            try
            {
                // Names compare case-insensitively and the first match wins; a child without a
                // Name attribute throws inside the try and is reported as a retrieval failure.
                foreach (XmlNode node in chip.ChildNodes)
                {
                    if (node.Attributes["Name"].Value.ToLower() == regName.ToLower())
                    {
                        // An attribute the register lacks also ends in the retrieval-failure
                        // exception, since Value is read from null.
                        return node.Attributes[convertProp2Name((int)property)].Value;
                    }
                }
            }
            catch
            {
                throw new Exception("Could not retrive requested value");
            }
            //If we get to here we have error
            throw new Exception("Could not find requested register");
        }
        /// <summary>
        /// Reads the required register and property and retrives the property as an unsigned int
        /// </summary>
        /// <param name="regName">The exact register name as it appears in the XML</param>
        /// <param name="property">The requested property</param>
        /// <returns>The property accurding to the preset XML as an unsigned int</returns>
        public uint GetRegisterPropertyAsUint(string regName, Properties property)
        {
            // The string is parsed as hex after one leading 0x is removed, e.g. 0x1F gives 31;
            // text that is not hex or exceeds the uint range throws.
            return uint.Parse(Remove0x((this.GetRegisterPropertyAsString(regName, property))), NumberStyles.HexNumber);
        }
        /// <summary>
        /// Reads the required register and property and retrives the property as an unsigned long
        /// </summary>
        /// <param name="regName">The exact register name as it appears in the XML</param>
        /// <param name="property">The requested property</param>
        /// <returns>The property accurding to the preset XML as an unsigned long</returns>
        public ulong GetRegisterPropertyAsUlong(string regName, Properties property)
        {
            // Same as the uint form but with a 64-bit range, e.g. 0xFFFFFFFF00 fits here but not
            // in a uint.
            return ulong.Parse(Remove0x(this.GetRegisterPropertyAsString(regName, property)), NumberStyles.HexNumber);
        }
        /// <summary>
        /// Reads the required register and property and retrives the property as a string
        /// </summary>
        /// <param name="regName">The exact register name as it appears in the XML</param>
        /// <param name="fieldName">The exact field name as it appears in the XML</param>
        /// <param name="property">The requested property</param>
        /// <returns>The property accurding to the preset XML as a string</returns>
        public string GetFieldPropertyAsString(string regName, string fieldName, Properties property)
        {
            // Same preconditions as the register lookup.
            if (this.xDoc == null)
                throw new Exception("XML path didn't found!");
            if (regName == string.Empty || regName == null)
                throw new Exception("Invalid register name");

            // Uses the same root, first child, register layout as GetRegisterPropertyAsString.
            XmlElement chip = (XmlElement)this.xDoc.DocumentElement.FirstChild;
            XmlNode register;
            try
            {
                foreach (XmlNode node in chip.ChildNodes)
                {
                    // If a register with the name holds no matching field, the search goes on to
                    // later registers with the same name before giving up.
                    if (node.Attributes["Name"].Value.ToLower() == regName.ToLower())
                    {
                        register = node;
                        foreach (XmlNode subNode in register)
                        {
                            // Fields compare case-insensitively by Name and the first match
                            // returns.
                            if (subNode.Attributes["Name"].Value.ToLower() == fieldName.ToLower())
                            {
                                return subNode.Attributes[convertProp2Name((int)property)].Value;
                            }
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("Could not retrive requested value");
            }
            //If we get to here we have error
            throw new Exception("Could not find requested register or field");
        }
        /// <summary>
        /// Reads the required register and property and retrives the property as an unsigned int
        /// </summary>
        /// <param name="regName">The exact register name as it appears in the XML</param>
        /// <param name="fieldName">The exact field name as it appears in the XML</param>
        /// <param name="property">The requested property</param>
        /// <returns>The property accurding to the preset XML as a int</returns>
        public int GetFieldPropertyAsInt(string regName, string fieldName, Properties property)
        {
            // StartBit and EndBit are read as decimal. Other field properties are read as hex
            // after an optional 0x prefix is removed.
            string value = Remove0x(this.GetFieldPropertyAsString(regName, fieldName, property));
            // For example, StartBit 10 gives ten, while DefaultValue 0x10 gives sixteen.
            if (property == Properties.startBit || property == Properties.endBit)
            {
                return int.Parse(value, CultureInfo.InvariantCulture);
            }
            return int.Parse(value, NumberStyles.HexNumber);
        }

        //PRIVATE Methods
        private string Remove0x(string s)
        {
            // Removes one leading 0x in either case, e.g. 0X1f becomes 1f; other text is returned
            // unchanged.
            if (s.ToLower().StartsWith("0x"))
            {
                s = s.Substring(2);
            }
            return s;
        }
    }

}
