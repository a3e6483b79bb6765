/*
 * Records one test case run: the pass flag, the status, the iteration, a local time stamp, and
 * clones of the given test steps exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// This class is used to maintain test case history status information.
    /// </summary>
    public class TCHistory
    {
        public bool Pass { get; private set; }
        public Status Status { get; private set; } 
        public uint Iteration { get; private set; }
        private List<ILogicTestBlock> _teststeps;
        public ReadOnlyCollection<ILogicTestBlock> Teststeps { get { return _teststeps.AsReadOnly(); } }
        public String Timestamp { get; private set; }

        public TCHistory(bool pass, Status status, IEnumerable<ILogicTestBlock> teststeps, uint iteration)
        {
            // Null steps throw, while an empty sequence gives an empty history.
            if (teststeps == null)
            {
                throw new ArgumentNullException("teststeps");
            }

            // "G" is the general date and long time format of the current culture.
            Timestamp = DateTime.Now.ToString("G");
            Status = status;
            Pass = pass;
            Iteration = iteration;

            _teststeps = new List<ILogicTestBlock>();
            foreach (ILogicTestBlock testStep in teststeps)
            {
                // Stores a clone of each step rather than the step itself.
                _teststeps.Add(testStep.Clone());
            }
        }
    }
}
