/*
 * Builds command-line text for an exe testblock from its argument template. Placeholders written
 * as {name} are found in Arguments and filled from a Parameters collection, and boolean parameters
 * choose between each flag's true and false arguments.
 */
using Intel.PeTS.TDK;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace TestSetPluginsInterface.ExePlugins
{
	internal static class ExeXmlParameters
	{
		private const string PARAMETERS_REGEXP = @"\{(?<Parameter>\w+)\}";	

		internal static string[] GetParameters(ExeXmlTestblock testblock)
		{
			List<string> list = new List<string>();
			if( testblock.Arguments != null )
			{
				MatchCollection matches = Regex.Matches(
					testblock.Arguments, PARAMETERS_REGEXP);

				if( matches != null && matches.Count > 0 )
				{
					foreach( Match match in matches )
					{
						// Strips the surrounding braces from the match, so "{count}" becomes
						// "count"; a repeated name is kept once, in first-seen order.
						string value = match.Value.Substring(1, match.Value.Length-2);
						if( false == list.Contains(value) )
						{
							list.Add(value);
						}
					}
				}
			}

			return list.ToArray();
		}

		internal static string ReplaceParameters(string inputStr, Parameters parameters )
		{
			if( null == parameters || parameters.Count == 0 )
			{
				return inputStr;
			}

			string str = inputStr;

			foreach( KeyValuePair<string,Intel.PeTS.TDK.ParameterInfo> parameterInfo in parameters )
			{
				StringBuilder parameterString = new StringBuilder();
				parameterString.Append("{");
				parameterString.Append(parameterInfo.Key);
				parameterString.Append("}");

				// Parameters with serialized values are skipped, so their placeholders stay in the
				// text; a parameter with no matching placeholder leaves str unchanged.
				if (!parameterInfo.Value.ValueSerialized)
					str = str.Replace(parameterString.ToString(), parameterInfo.Value.Value);
			}

			return str;
		}

		internal static string GenerateFlags(
			List<ExeXmlTestblock.Flag> flags, Parameters parameters)
		{
			StringBuilder sb = new StringBuilder();

			foreach( ExeXmlTestblock.Flag flag in flags )
			{
				Intel.PeTS.TDK.ParameterInfo paramInfo = parameters.GetParameter(flag.Parameter);

				bool boolVal;
				// A flag adds nothing when its parameter is missing or its value does not parse as
				// "true" or "false" (case-insensitive); each emitted argument gets a trailing
				// space.
				if (paramInfo != null && bool.TryParse(paramInfo.Value, out boolVal))
				{
					sb.AppendFormat("{0} ", boolVal ? flag.TrueArg : flag.FalseArg);
				}
			}

			return sb.ToString();
		}
	}
}
