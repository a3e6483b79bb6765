/*
 * Turns command-line arguments into a ParsedArgs value using NDesk.Options. Each option's callback
 * checks its value and stores it in a ParsedArgsBuilder. An invalid or missing value prints the
 * error with the help text and throws ParserArgumentException; the help option prints help and
 * throws ParserHelpException. Callers tell these outcomes apart by exception type. After parsing,
 * the required options are checked according to whether a config is being created, and ParsedArgs
 * then derives the run type and final timeout from the builder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using NDesk.Options;

namespace SensorViewer.CLI.CliManagement
{
    public class Parser
    {
        public ParsedArgs Parse(IEnumerable<string> args)
        {
            var parser = new OptionSet();

            var builder = new ParsedArgsBuilder();

            // These flags only record which options appeared; every decision based on them is made
            // after Parse returns.
            var showHelp = false;
            var createXml = false;

            parser.Add("?|help", "Shows application help information.",
              v => showHelp = true);

            parser.Add("x|xml|createConfig=", "Creates new default settings for specified API(ApiType parameter) and saves it to specified xml file.",
             v =>
             {
                 createXml = true;
                 if (string.IsNullOrEmpty(v))
                 {
                     // RaiseParserError always throws, so a failing check never reaches the
                     // assignment after it.
                     RaiseParserError(parser, "Path to file is necessary.");
                 }
                 builder.ConfigToCreate = v;
             }
          );

            parser.Add("t|timeout=", "Optional. After VALUE seconds, the program will automatically close.",
              v =>
              {
                  long timeout;
                  // For example, "-t 10" stores 10, while "-t abc" fails TryParse and raises an
                  // error before anything is stored.
                  if (!long.TryParse(v, out timeout))
                  {
                      RaiseParserError(parser, "Timeout must be a number.");
                  }
                  builder.Timeout = timeout;
              }
            );

            parser.Add("c|config=", "Without createConfig parameter, this parameter is required. The path to the file with application state to be loaded.",
             v =>
             {
                 if (string.IsNullOrEmpty(v))
                 {
                     RaiseParserError(parser, "Configuration file is necessary.");
                 }
                 builder.SensorsConfig = v;
             }
          );


            // Lists every ApiType except None for the help text. An enum member whose
            // description differs from its name is shown as "description" (Name), so both forms
            // appear.
            string possibleApiValues = string.Join(", ",
                Enum.GetValues(typeof (ApiType))
                    .Cast<ApiType>()
                    .Where(type => type != ApiType.None)
                    .Select(apiType =>
                    {
                        var description = apiType.GetDescriptionOrDefault();
                        if(description == apiType.ToString())
                        {
                            return description;
                        }
                        return string.Format("\"{0}\" ({1})", description, apiType);
                    }));
            var buildMessage = string.Format("With createConfig parameter, this parameter is required. " +
                         "Type of api, for which default settings will be saved. Possible values are: {0}",
                         possibleApiValues);

            parser.Add("a|api|apiType=", buildMessage,
             v =>
             {
                 ApiType apiType;
                 // A value that does not parse raises an error, so builder.ApiType stays null only
                 // when -a was never given.
                 if (EnumerationTools.TryParseByDescriptionOrDefault(v, out apiType))
                 {
                     builder.ApiType = apiType;
                     return;
                 }

                 RaiseParserError(parser, "Incorrect api type.");
             }
          );

            // Parse runs the callbacks above in argument order; the first one that fails throws
            // out of this call.
            parser.Parse(args);

            // Help is handled only after all options have parsed, so an invalid value alongside -?
            // still reports its own error first.
            if (showHelp)
            {
                PrintHelp(parser);
                throw new ParserHelpException();
            }


            // For example, "-x out.xml" without -a puts a null apiType here and fails
            // verification, and a standard run without -c fails on "config".
            var optionValues = new Dictionary<string, object>();
            if (createXml)
            {
                optionValues.Add("apiType", builder.ApiType);
                optionValues.Add("PathFile", builder.ConfigToCreate);
            }
            else
            {
                optionValues.Add("config", builder.SensorsConfig);
            }
            VerifyRequiredParams(parser, optionValues);

            return new ParsedArgs(builder);
        }

        private static void VerifyRequiredParams(OptionSet parser, Dictionary<string, object> optionValues)
        {
            // Only the first null entry is ever reported, because raising the error throws out of
            // the loop.
            var missingRequiredOptions = optionValues.Where(entry => entry.Value == null);
            foreach (var missingRequiredOption in missingRequiredOptions)
            {
                RaiseParserError(parser, string.Format("The option {0} is required, please provide value.", missingRequiredOption.Key));
            }
        }

        private static void RaiseParserError(OptionSet parser, string message)
        {
            // The specific error message is printed above the general help text.
            PrintHelp(parser, new ParserError(message));
            throw new ParserArgumentException();
        }

        private static void PrintHelp(OptionSet parser, ParserError error = null)
        {
            var builder = new StringBuilder();
            if (error != null)
            {
                builder.AppendLine(error.Message);
                builder.AppendLine();
            }
            builder.AppendLine("Intel(R) SensorViewer is a tool that enables you to view and monitor a list of available sensor and their properties, edit property values, receive sensor data and log them to CSV file.");
            builder.AppendLine("To open GUI run SensorViewer with no parameter. In CLI mode necessary data are read from Configuration File.");
            builder.AppendLine();
            builder.AppendLine("Possible CLI parameters:");
            Console.Write(builder.ToString());

            parser.WriteOptionDescriptions(Console.Out);
        }
    }


    /// <summary>
    /// Mutable holder filled by the option callbacks; a null field means that option was not given.
    /// </summary>
    public class ParsedArgsBuilder
    {
        public string SensorsConfig;
        public string ConfigToCreate;
        public long? Timeout;
        public ApiType? ApiType;

    }
    public sealed class ParsedArgs
    {

        public ParsedArgs(ParsedArgsBuilder args)
        {
            // Defaults used when an option is absent: timeout -1, meaning no limit, and ApiType
            // None.
            Timeout = -1L;
            ApiType = ApiType.None;

            InputConfigFilePath = args.SensorsConfig;
            OutputConfigFilePath = args.ConfigToCreate;
            if (args.ApiType != null) ApiType = args.ApiType.Value;
            if (args.Timeout != null) Timeout = args.Timeout.Value;

            // Config creation needs both an ApiType other than None and a non-empty output path;
            // otherwise ArgsType keeps its default value, Standard.
            if ((ApiType == ApiType.None) || string.IsNullOrEmpty(OutputConfigFilePath))
            {
                return;
            }

            ArgsType = ArgsType.ConfigCreation;
            // Config creation ignores -t; for example, "-x out.xml -a X -t 5" ends with Timeout
            // -1.
            Timeout = -1L;
        }

        public long Timeout { get; private set; }

        public string InputConfigFilePath { get; private set; }

        public string OutputConfigFilePath { get; private set; }

        public ApiType ApiType { get; private set; }

        public ArgsType ArgsType { get; private set; }

        public override string ToString()
        {
            return string.Format("Timeout: {0}, ConfigFilePath: {1}",
                Timeout, InputConfigFilePath);
        }
    }

    public enum ArgsType
    {
        Standard,
        ConfigCreation
    }

    /// <summary>
    /// A shared base type lets callers catch the help and argument-error outcomes together.
    /// </summary>
    public class ParserException : Exception
    {
        public ParserException()
        { }
    }

    public class ParserHelpException : ParserException
    {
        public ParserHelpException()
        { }
    }

    public class ParserArgumentException : ParserException
    {
        public ParserArgumentException()
        { }
    }

    class ParserError
    {
        private readonly string _message;

        public ParserError(string message)
        {
            _message = message;
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
