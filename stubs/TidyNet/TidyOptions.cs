// Stand-in for TidyNet's options (Tidy.Options): the settings the callers give. The stand-in Tidy
// applies CharEncoding and Xhtml/XmlOut (well-formed XML output); the layout settings (indenting,
// wrapping) and the quoting and clean-up settings are kept but not applied.
namespace TidyNet
{
    public class TidyOptions
    {
        public CharEncoding CharEncoding { get; set; }
        public bool Xhtml { get; set; }
        public bool XmlOut { get; set; }
        public bool SmartIndent { get; set; }
        public bool IndentAttributes { get; set; }
        public bool IndentContent { get; set; }
        public bool QuoteNbsp { get; set; }
        public bool FixBackslash { get; set; }
        public bool EncloseBlockText { get; set; }
        public bool QuoteAmpersand { get; set; }
        public bool QuoteMarks { get; set; }
        public int WrapLen { get; set; }
        public bool MakeClean { get; set; }
    }
}
