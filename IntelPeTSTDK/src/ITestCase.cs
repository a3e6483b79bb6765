/*
 * Defines a test case as an ordered container of test blocks that can be added, looked up, moved
 * and removed by uuid, position, plugin and name, or full name. It also carries loop control and a
 * history record.
 */
using System;
using System.Collections.Generic;

namespace Intel.PeTS.TDK
{
    public interface ITestCase : ITestItem
    {
        void AddTestBlock(ILogicTestBlock testblock);
        void AddTestBlockInSpecificPlace(ILogicTestBlock testblock, int place);
        ILogicTestBlock CurrentTestBlock { get; }
        ILogicTestBlock GetTestBlock(Guid uuid);
        ILogicTestBlock GetTestBlock(int place);
        ILogicTestBlock GetTestBlock(String testSetPlugin, String name);
        ILogicTestBlock GetTestBlock(String fullname);
        ILogicTestBlock[] TestBlocks { get; }
        List<ILogicTestBlock> TestBlocksForHistory { get; }
        string Condition { get; set; }
        /// <summary>
        /// History is a TCHistory, which holds clones of the steps made when it was built.
        /// </summary>
        TCHistory History { get; } // Test Case history
        void RemoveTestBlock(String testSetPlugin, String name);
        void RemoveTestBlock(String fullname);
        void RemoveTestBlock(int place);
        String PackageName { get; set; }
        Boolean Signed { get; set; }
        uint LoopCounter { get; set; } // The number of loops the test case will run
        /// <summary>
        /// LoopIteration has no setter in this interface, unlike LoopCounter.
        /// </summary>
        uint LoopIteration { get; }
        bool IsLastPassed { get; set; }
        PackagesManagerLib.TestItemFailureBehavior ActualFailureBehavior { get; set; }
        string PrerequisitesRaw { get; set; }
        bool UseWirelessAddress { get; set; }

        void MoveTestBlock(String name, int index);
        void ExecEmptyTestCase(Status status);
    }
}
