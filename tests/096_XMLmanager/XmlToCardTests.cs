using System.IO;
using XML.XMLmanager.EasXml;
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
    }
}
