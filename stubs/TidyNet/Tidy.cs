// Stand-in for TidyNet.Tidy (HTML Tidy): parses the markup with HtmlAgilityPack, which closes and
// re-nests tags, and writes it back, as XHTML when Options.Xhtml or Options.XmlOut is set.
// Entity references that miss their semicolon ("&nbsp") are completed first, as Tidy does.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace TidyNet
{
    public class Tidy
    {
        public TidyOptions Options { get; } = new TidyOptions();

        public void Parse(Stream input, Stream output, TidyMessageCollection messages)
        {
            var encoding = new UTF8Encoding(false);
            string markup = new StreamReader(input, encoding).ReadToEnd();
            markup = Regex.Replace(markup, @"&(nbsp|amp|lt|gt|quot)(?![;\w])", "&$1;");

            // BackwardCompatibility off keeps &nbsp; an entity in XML output instead of "&amp;nbsp;".
            var document = new HtmlDocument
            {
                BackwardCompatibility = false,
                OptionFixNestedTags = true,
                OptionAutoCloseOnEnd = true,
                OptionOutputAsXml = Options.Xhtml || Options.XmlOut,
            };
            document.LoadHtml(markup);
            foreach (var error in document.ParseErrors)
            {
                messages.Add(string.Format("line {0} column {1} - {2}", error.Line, error.LinePosition, error.Reason));
            }

            document.Save(output, encoding);
        }
    }
}
