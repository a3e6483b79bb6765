using System.Collections.Generic;

namespace ComplianceTool
{
    /// <summary>The run order of the packages when several run (AppConfig.RunMultipleMEXMLFile / RunMultipleTXEXMLFile).</summary>
    public class RunMultiplePackages : List<RunMultiplePackage>
    {
    }
}
