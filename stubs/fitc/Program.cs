// Stand-in for the flash image tool (fitc.exe). An image here holds its settings as "name = value"
// lines up to the first NUL byte, then the rest of the flash contents.
// "/b <image>" writes those settings to ConfigParams.txt in the working folder;
// "/b <image> /configparams <file> -o <output>" builds a new image with the settings of <file>,
// each of which must be one the image has; "-f <image> -save <xml>" saves the image as XML (each
// setting an element of Settings with its name and value, the rest of the flash in base64), and
// "-b -f <xml> -o <output>" builds the image such an XML describes; "-ver" prints the tool's version
// (this stand-in's). It prints "-- done --" on success and the tool's error texts otherwise.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Fitc
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string image = Option(args, "/b"), config = Option(args, "/configparams"), output = Option(args, "-o");
            string source = Option(args, "-f"), xml = Option(args, "-save");
            if (args.Contains("-ver"))
            {
                Console.WriteLine("Flash Image Tool stand-in Version: " + typeof(Program).Assembly.GetName().Version + " Copyright: none");
                return 0;
            }
            if (source != null && (xml != null || args.Contains("-b")))
            {
                if (!File.Exists(source))
                {
                    Console.WriteLine("File Open Error: " + source);
                    return 1;
                }
                return xml != null ? SaveXml(source, xml) : BuildFromXml(source, output);
            }
            if (image == null)
            {
                Console.WriteLine("Usage: fitc /b <image> [/configparams <file> -o <output>] | -f <image> -save <xml> | -b -f <xml> -o <output>");
                return 1;
            }
            if (!File.Exists(image))
            {
                Console.WriteLine("File Open Error: " + image);
                return 1;
            }
            byte[] bytes = File.ReadAllBytes(image);
            int end = Array.IndexOf(bytes, (byte)0);
            if (end < 0) end = bytes.Length;
            string settings = Encoding.UTF8.GetString(bytes, 0, end);
            if (config == null)
            {
                File.WriteAllText("ConfigParams.txt", settings, Encoding.UTF8);
                Console.WriteLine("-- done --");
                return 0;
            }
            if (output == null)
            {
                Console.WriteLine("Error: output parameter is missing");
                return 1;
            }
            if (!File.Exists(config))
            {
                Console.WriteLine("File Open Error: " + config);
                return 1;
            }
            string[] known = Names(settings);
            string text = File.ReadAllText(config, Encoding.UTF8);
            string unknown = Names(text).FirstOrDefault(n => !known.Contains(n));
            if (unknown != null)
            {
                Console.WriteLine("Invalid Parameter Value Error: " + unknown);
                return 1;
            }
            if (File.Exists(output))
            {
                Console.WriteLine("Would you like to overwrite the existing file " + output + "? (y/n)");
                return 1;
            }
            byte[] head = Encoding.UTF8.GetBytes(text);
            File.WriteAllBytes(output, head.Concat(bytes.Skip(end)).ToArray());
            Console.WriteLine("-- done --");
            return 0;
        }

        private static int SaveXml(string image, string xml)
        {
            byte[] bytes = File.ReadAllBytes(image);
            int end = Array.IndexOf(bytes, (byte)0);
            if (end < 0) end = bytes.Length;
            var settings = new XElement("Settings", Encoding.UTF8.GetString(bytes, 0, end).Split('\n').Where(l => l.Contains(" = ")).Select(l =>
            {
                string name = l.Substring(0, l.IndexOf(" = ")).Trim();
                return new XElement(XmlConvert.EncodeLocalName(new string(name.Where(char.IsLetterOrDigit).ToArray())),
                    new XAttribute("name", name), new XAttribute("value", l.Substring(l.IndexOf(" = ") + 3).Trim()));
            }));
            new XDocument(new XElement("FitImage", settings, new XElement("Flash", Convert.ToBase64String(bytes, end, bytes.Length - end)))).Save(xml);
            Console.WriteLine("-- done --");
            return 0;
        }

        private static int BuildFromXml(string xml, string output)
        {
            if (output == null)
            {
                Console.WriteLine("Error: output parameter is missing");
                return 1;
            }
            if (File.Exists(output))
            {
                Console.WriteLine("Would you like to overwrite the existing file " + output + "? (y/n)");
                return 1;
            }
            XElement root;
            try
            {
                root = XDocument.Load(xml).Root;
            }
            catch (XmlException)
            {
                Console.WriteLine("XML Parse Error: " + xml);
                return 1;
            }
            string text = string.Concat(root.Element("Settings").Elements().Select(e => (string)e.Attribute("name") + " = " + (string)e.Attribute("value") + "\r\n"));
            File.WriteAllBytes(output, Encoding.UTF8.GetBytes(text).Concat(Convert.FromBase64String((string)root.Element("Flash") ?? string.Empty)).ToArray());
            Console.WriteLine("-- done --");
            return 0;
        }

        private static string Option(string[] args, string name)
        {
            int i = Array.FindIndex(args, a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        private static string[] Names(string settings)
        {
            return settings.Split('\n').Where(l => l.Contains(" = ")).Select(l => l.Substring(0, l.IndexOf(" = ")).Trim()).ToArray();
        }
    }
}
