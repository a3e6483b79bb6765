/*
 * Runs a block, and ref lets Exec replace the caller's logger.
 */
using Utils.ResultsLog;

namespace Intel.PeTS.TDK
{
    public interface ITestBlock
    {
        bool Exec(ref IResultLogger logger);
    }
}
