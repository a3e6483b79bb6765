/*
 * Declares a cursor over a read-only, indexed list of logic test blocks owned by a parent test
 * case, exposing previous, current and next items, running the current one, advancing and
 * resetting.
 */
using System.Collections.ObjectModel;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using Utils;
using TestCasesLib.Evaluator;

namespace TestCasesLib
{
    internal interface IWorkflow
    {
        bool HasNext { get; }
        int CurrentIndex { get; }
        bool ExecuteCurrent();
        void MoveNext();
        ReadOnlyCollection<ILogicTestBlock> Items { get; }
        ILogicTestBlock CurrentItem { get; }
        ILogicTestBlock PreviousItem { get; }
        ILogicTestBlock NextItem { get; }
        void Reset();
        ITestCase ParentTestcase { get; }

    }
}
