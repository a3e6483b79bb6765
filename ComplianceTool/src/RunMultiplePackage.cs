namespace ComplianceTool
{
    /// <summary>A package of the run-multiple list and its place in the run order.</summary>
    public class RunMultiplePackage
    {
        public string Name { get; set; }

        public int Order { get; set; }
    }
}
