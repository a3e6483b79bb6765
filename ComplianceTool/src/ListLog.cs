using System;
using System.Collections.Generic;

namespace ComplianceTool
{
    /// <summary>
    /// The report folders found in the results folder with the time of their report, newest first
    /// once sorted.
    /// </summary>
    public class ListLog
    {
        private readonly List<Tuple<string, DateTime>> _logs = new List<Tuple<string, DateTime>>();

        public void Clear()
        {
            _logs.Clear();
        }

        public void AddLog(string dirName, DateTime time)
        {
            _logs.Add(Tuple.Create(dirName, time));
        }

        public void Sort()
        {
            _logs.Sort((a, b) => b.Item2.CompareTo(a.Item2));
        }

        public int Length()
        {
            return _logs.Count;
        }

        public LogNode GetItem(int index)
        {
            return new LogNode { DirName = _logs[index].Item1 };
        }
    }
}
