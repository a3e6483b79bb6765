/*
 * Describes one executable testblock as read from plugin XML: path, command and argument template,
 * an optional timeout, nested success and failure criteria that each hold an error code and a
 * stdout pattern, and flags that map boolean parameters to arguments.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TestSetPluginsInterface.ExePlugins
{
	public class ExeXmlTestblock
	{
		#region constructor
		public ExeXmlTestblock()
		{ 
			// Starts with an empty Flags list, so GenerateFlags can iterate a testblock that
			// declares no Flags element.
			Flags = new List<ExeXmlTestblock.Flag>();
		}
		#endregion

		#region properties

		#region name
		[XmlAttribute("name")]
		public string Name { get; set; } 
		#endregion

		#region description
		[XmlAttribute("description")]
		public string Description { get; set; }
		#endregion

		#region path
		[XmlElement("Path")]
		public string Path { get; set; }
		#endregion

		#region command
		[XmlElement("Command")]
		public string Command { get; set; }
		#endregion

		#region arguments
		[XmlElement("Arguments")]
		public string Arguments { get; set; } 
		#endregion

		#region timeout
		/// <summary>
		/// Nullable, so an absent Timeout element stays null and is kept distinct from zero.
		/// </summary>
		[XmlElement("Timeout")]
		public int? Timeout { get; set; }
		#endregion

		#region successCriterion
		[XmlElement("SuccessCriterion")]
		public SuccessCriterionInfo SuccessCriterion { get; set; } 
		#endregion

		#region failCriterion
		/// <summary>
		/// The element name is FailCriterionInfo, not FailCriterion, so plugin files must use that
		/// tag.
		/// </summary>
		[XmlElement("FailCriterionInfo")]
		public FailCriterionInfo FailCriterion { get; set; } 
		#endregion

		#region Flags
		[XmlArray("Flags"), XmlArrayItem("Flag")]
		public List<Flag> Flags { get; set; } 
		#endregion

		#endregion

		#region class Flag
		/// <summary>
		/// Maps one boolean parameter to an argument: the parameter's value picks TrueArg or
		/// FalseArg.
		/// </summary>
		public class Flag
		{
			[XmlAttribute("parameter")]
			public string Parameter { get; set; }
			[XmlAttribute("trueArg")]
			public string TrueArg { get; set; }
			[XmlAttribute("falseArg")]
			public string FalseArg { get; set; }
		} 
		#endregion

		#region class SuccessCriterionInfo
		public class SuccessCriterionInfo
		{
			public SuccessCriterionInfo()
			{ 
			}

			[XmlElement("Errorcode")]
			public int? Errorcode { get; set; }

			[XmlElement("StdoutRegexp")]
			public string StdoutRegexp { get; set; }
		} 
		#endregion

		#region class FailCriterionInfo
		public class FailCriterionInfo
		{
			public FailCriterionInfo()
			{ 
			}

			[XmlElement("Errorcode")]
			public int? Errorcode { get; set; }
			
			[XmlElement("StdoutRegexp")]
			public string StdoutRegexp { get; set; }
		} 
		#endregion
	}
}
