/*
 * Root object of a plugin XML file, read by XmlSerializer: name, description and author attributes
 * plus a Testblocks array of Testblock elements. Load opens the file and deserializes it in one
 * step.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TestSetPluginsInterface.ExePlugins
{
	[XmlRoot(ElementName="Plugin")]
	public class ExeXmlPlugin
		{
		#region constructor
		public ExeXmlPlugin()
		{
			_testblocks = new List<ExeXmlTestblock>();
		}
		#endregion

		#region Properties

		#region name
		[XmlAttribute("name")]
		public string Name { get; set; }
		#endregion

		#region description
		[XmlAttribute("description")]
		public string Description { get; set; }
		#endregion

		#region author
		[XmlAttribute("author")]
		public string Author { get; set; }
		#endregion

		#region testblocks
		private List<ExeXmlTestblock> _testblocks;

		[XmlArray("Testblocks"), XmlArrayItem("Testblock")]
		public ExeXmlTestblock[] TestBlocks
		{
			// Returns a copy, so changes to the returned array do not reach the plugin; the setter
			// likewise copies the array it is given.
			get { return _testblocks.ToArray(); }
			set { _testblocks = new List<ExeXmlTestblock>(value); }
		}
		#endregion

		#endregion

		#region methods
		public static ExeXmlPlugin Load( string filename )
		{
			System.Xml.Serialization.XmlSerializer serializer = 
				new System.Xml.Serialization.XmlSerializer(typeof(ExeXmlPlugin));
			ExeXmlPlugin file = new ExeXmlPlugin();

			using( TextReader streamReader = new StreamReader(filename) )
			{
				// A null XmlResolver stops the reader from resolving external resources the
				// document refers to, such as DTDs or external entities.
				using (XmlReader xmlReader = XmlReader.Create(streamReader,  
					new XmlReaderSettings() { XmlResolver = null }))
					file = (ExeXmlPlugin)serializer.Deserialize(xmlReader);
			}

			return file;
		} 
		#endregion
	}
}
