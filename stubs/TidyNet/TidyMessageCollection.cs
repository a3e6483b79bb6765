// Stand-in for TidyNet.TidyMessageCollection: Tidy's parse messages; the stand-in Tidy adds one per
// markup error that HtmlAgilityPack reports.
using System.Collections.Generic;

namespace TidyNet
{
    public class TidyMessageCollection : List<string>
    {
    }
}
