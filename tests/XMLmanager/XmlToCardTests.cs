using System.IO;
using XML.XMLmanager.EasXml;
using XML.XMLmanager.RegXMLDBHandler;
using XMLmanager.EAS_XML;
using Xunit;

namespace Tests.XmlManager
{
    public class XmlToCardTests
    {
        [Fact]
        public void DesignXmlGivesRegistersWithDefaultsFromTheirFields()
        {
            string path = Path.Combine(Path.GetTempPath(), "design-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path,
                "<chip><register name=\"CTRL\"><size>32</size><address_offset>32'h1C</address_offset>" +
                "<bit name=\"EN\"><range>0:0</range><access_type>rw</access_type><reset type=\"default_reset\">1'b1</reset></bit>" +
                "<bit name=\"MODE\"><range>7:4</range><access_type>ro</access_type><reset type=\"default_reset\">4'b1010</reset></bit>" +
                "</register><register name=\"EMPTY\"/></chip>");
            try
            {
                Card card = XMLRegisterFieldsPropertyRead.XmlToCard(path);

                Register reg = Assert.Single(Assert.Single(card.Units).Registers);
                Assert.Equal("CTRL", reg.MidleName);
                Assert.Equal("1C", reg.Offset);
                Assert.Equal(4, reg.SizeInBytes);
                Assert.Equal(AccessType.RW, reg.Access);
                Assert.Equal("000000a1", reg.DefaultValue);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SavedCardGivesTheBitsOfItsFieldsAsWritten()
        {
            string design = Path.Combine(Path.GetTempPath(), "design-" + Path.GetRandomFileName() + ".xml");
            string saved = Path.Combine(Path.GetTempPath(), "card-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(design,
                "<chip><register name=\"CTRL\"><size>32</size><address_offset>32'h1C</address_offset>" +
                "<bit name=\"HIGH\"><range>15:12</range><access_type>rw</access_type><reset type=\"default_reset\">4'b1010</reset></bit>" +
                "</register></chip>");
            try
            {
                Card card = XMLRegisterFieldsPropertyRead.XmlToCard(design);
                card.Name = "Board";
                XMLRegisterFieldsPropertyRead.SaveCardStructureToXml(saved, card);

                var reader = new XMLRegisterFieldsPropertyRead(saved);
                Assert.Equal(12, reader.GetFieldPropertyAsInt("CTRL", "HIGH", XML.XMLmanager.EasXml.Properties.startBit));
                Assert.Equal(15, reader.GetFieldPropertyAsInt("CTRL", "HIGH", XML.XMLmanager.EasXml.Properties.endBit));
            }
            finally
            {
                File.Delete(design);
                File.Delete(saved);
            }
        }

        [Fact]
        public void CardSavedAgainKeepsTheSizeOfARegisterGivenInBits()
        {
            string path = Path.Combine(Path.GetTempPath(), "card-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path,
                "<Card Name=\"Board\"><Unit Name=\"DMA\">" +
                "<Register Name=\"DESC\" Offset=\"0x40\" Size=\"24\" BufferSizeInBytes=\"8\" Access=\"RW\" DefaultValue=\"0x0\">" +
                "<Field Name=\"LEN\" StartBit=\"0\" EndBit=\"23\" Access=\"RW\" DefaultValue=\"0x0\" /></Register>" +
                "</Unit></Card>");
            try
            {
                Card card = XMLRegisterFieldsPropertyRead.XmlToCard(path);
                XMLRegisterFieldsPropertyRead.SaveCardStructureToXml(path, card);

                Register reg = Assert.Single(Assert.Single(XMLRegisterFieldsPropertyRead.XmlToCard(path).Units).Registers);
                Assert.Equal("24", reg.Size);
                Assert.Equal("8", reg.BufferSizeInBytes);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RegisterValueSetAsNumberReadsBackTheSame()
        {
            string path = Path.Combine(Path.GetTempPath(), "regdb-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, "<Registers><Register name=\"GPIO_CFG\" value=\"0x10\" /></Registers>");
            try
            {
                RegXMLDBHandler.XMLPath = path;
                RegXMLDBHandler.SetSingleValue("GPIO_CFG", 26);
                RegXMLDBHandler.SetValues("LANES", 300);

                Assert.Equal(26, RegXMLDBHandler.GetSingleValueInt32("GPIO_CFG"));
                Assert.Equal(new[] { 300 }, RegXMLDBHandler.GetValuesInt32("LANES"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RegisterDatabaseWithACommentIsRead()
        {
            string path = Path.Combine(Path.GetTempPath(), "regdb-" + Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path,
                "<Registers>\n  <!-- board A0 -->\n  <Register name=\"GPIO_CFG\" value=\"0x1A\" />\n</Registers>");
            try
            {
                RegXMLDBHandler.XMLPath = path;

                Assert.Equal(0x1A, RegXMLDBHandler.GetSingleValueInt32("GPIO_CFG"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
