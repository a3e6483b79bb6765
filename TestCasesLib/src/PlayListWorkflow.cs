/*
 * Steps through a list of test blocks with a cursor, either one block at a time or by jumping
 * between sub-test start positions. The constructor copies the blocks and takes a list of sub-test
 * indexes from TestCaseManager, then drops blocks whose RunTest is false.
 * MoveToNextSubTestTestBlock keeps that index list in both a List and an array, and consumes
 * entries as the cursor passes them. MoveNext, MoveBack and Reset only change the cursor, and
 * ExecuteCurrent runs the block under it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Intel.PeTS.TDK;

namespace TestCasesLib
{
    internal class PlayListWorkflow : IWorkflow
    {
        private List<ILogicTestBlock> _items;

        private List<int> SubTestIndexes;

        private int[] _subTestIndexes;

        private int _currentIndex;

        private bool RunLastSubTest;

        public PlayListWorkflow(IEnumerable<ILogicTestBlock> items, ITestCase parent)
        {
            if (items != null)
            {
                _items = new List<ILogicTestBlock>(items);
                SubTestIndexes = new List<int>();
                // The indexes are prepared from the full sequence before blocks with RunTest false
                // are removed.
                TestCaseManager.Instance.PrepareSubtestIndex(items);
                SubTestIndexes = TestCaseManager.Instance.SubTestIndex;
                _items.RemoveAll((ILogicTestBlock step) => !step.RunTest);
                // The array copy is the list that MoveToNextSubTestTestBlock trims; a null array
                // later means no sub-test remains.
                _subTestIndexes = new int[SubTestIndexes.Count];
                SubTestIndexes.CopyTo(_subTestIndexes);
                RunLastSubTest = false;
            }
            else
            {
                throw new Exception("Items can't be null");
            }
            _currentIndex = 0;
            ParentTestcase = parent;
        }

        public bool HasNext => _items.Count > _currentIndex;

        public ReadOnlyCollection<ILogicTestBlock> Items => _items.AsReadOnly();

        public ILogicTestBlock CurrentItem
        {
            get
            {
                if (_currentIndex >= _items.Count)
                {
                    return null;
                }
                return _items[_currentIndex];
            }
        }


        public ILogicTestBlock PreviousItem
        {
            get
            {
                if (_currentIndex == 0)
                {
                    return null;
                }
                return _items[checked(_currentIndex - 1)];
            }
        }

        public ILogicTestBlock NextItem
        {
            get
            {
                // With an empty list this compares against -1, so it returns null rather than
                // indexing.
                if (_currentIndex >= checked(_items.Count - 1))
                {
                    return null;
                }
                return _items[checked(_currentIndex + 1)];
            }
        }

        public ITestCase ParentTestcase { get; private set; }

        /// <summary>
        /// Returns true when the cursor was placed one before the next sub-test start, and false
        /// when none remains. After the last entry is used, one more call returns true once through
        /// RunLastSubTest. For example, with [3,7] and cursor 0, a call sets the cursor to 2 and
        /// leaves [7]; with cursor 3, the next call sets the cursor to 6 and nulls the array.
        /// </summary>
        public bool MoveToNextSubTestTestBlock(bool IsManual = false)
        {
            int startIndex = _currentIndex;
            if (_subTestIndexes != null)
            {
                // Drops the first p entries by reversing, shrinking and reversing back. With
                // [2,5,9] and cursor 4, p is 1 and the array becomes [5,9]. These are the entries
                // below the cursor only when the array is ascending.
                int p = Enumerable.Count(_subTestIndexes, (int r) => r < startIndex);
                Array.Reverse(_subTestIndexes);
                Array.Resize(ref _subTestIndexes, checked(unchecked(_subTestIndexes.Length) - p));
                Array.Reverse(_subTestIndexes);
                SubTestIndexes = new List<int>(_subTestIndexes);
            }
            // After the copy above, the length test always holds while the array exists, so only
            // IsManual skips the jump to the first entry.
            if (_subTestIndexes != null && _subTestIndexes.Length >= SubTestIndexes.Count && !IsManual)
            {
                SubTestIndexes.Clear();
                SubTestIndexes = new List<int>(_subTestIndexes);
                if (SubTestIndexes.Count > 0)
                {
                    _currentIndex = SubTestIndexes[0];
                }
                else
                {
                    return false;
                }
            }
            if (!HasNext)
            {
                throw new Exception("Can not move to next item, End of workflow");
            }
            if (_subTestIndexes != null && SubTestIndexes.Count != 0)
            {
                _currentIndex = SubTestIndexes[0];
                // The cursor is set one before the sub-test start.
                _currentIndex = checked(_currentIndex - 1);
                if (SubTestIndexes.Count > 0)
                {
                    SubTestIndexes.RemoveAt(0);
                    // A one-entry array is not trimmed here, so the block below can still read its
                    // last entry.
                    if (_subTestIndexes.Length != 0)
                    {
                        if (_subTestIndexes.Length != 1)
                        {
                            Array.Reverse(_subTestIndexes);
                            Array.Resize(ref _subTestIndexes, SubTestIndexes.Count);
                            Array.Reverse(_subTestIndexes);
                        }
                        // If the chosen start lies behind where the call began, the next entry is
                        // tried instead.
                        if (startIndex > _currentIndex)
                        {
                            if (SubTestIndexes.Count > 0)
                            {
                                _currentIndex = SubTestIndexes[0];
                                _currentIndex = checked(_currentIndex - 1);
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                if (SubTestIndexes.Count == 0 && _subTestIndexes.Length != 0)
                {
                    _currentIndex = _subTestIndexes[0];
                    _currentIndex = checked(_currentIndex - 1);
                    // Nulling the array makes later calls skip the trimming and return false after
                    // the HasNext check.
                    _subTestIndexes = null;
                }
                else
                {
                    return true;

                }
            }
            else
            {
                return false;
            }

            if (!RunLastSubTest)
            {
                RunLastSubTest = true;
                return true;
            }
            return false;
        }

        public void MoveNext()
        {
            if (!HasNext)
            {
                throw new Exception("Can not move to next item, End of workflow");
            }
            _currentIndex = checked(_currentIndex + 1);
        }

        public void MoveBack()
        {
            if (_currentIndex == 0)
            {
                throw new Exception("Can not move back as we are at the first item, End of workflow");
            }
            _currentIndex = checked(_currentIndex - 1);
        }

        public bool ExecuteCurrent()
        {
            // The index is not checked here; past the end, the List indexer throws.
            return _items[_currentIndex].Exec();
        }

        public void Reset()
        {
            // Only the cursor is reset; the consumed sub-test indexes and RunLastSubTest keep
            // their state.
            _currentIndex = 0;
        }

        public int CurrentIndex => _currentIndex;
    }
}
