/*
 * Declares the internal contract for managing an ordered list of test cases: adding, finding,
 * removing and reordering them by Guid or name, loading and saving them through a file, and
 * running them with calls to abort, pause, resume and reset. It also exposes the factory, event
 * utilities, config repository, package failure behavior and current logic test block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using Utils;
using ConfigCore;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using Prerequisites.Core;
using RemoteUtils;
using ConfigCore.DataStructure;
using PackagesManagerLib;
using Utils.Exceptions;
using log4net;

namespace TestCasesLib
{
    internal interface ITestCaseManager
    {
        void AddTestCase(ITestCase testcase);
        void Clear();
        ITestCasesFactory Factory { get; }
        TestItemFailureBehavior PacakgeFailureBehavior { get; set; }
        IEventUtils EventUtils { get; set; }
        ConfigRepository ConfigRep { get; }
        ITestCase GetTestCase(Guid uuid);
        ILogicTestBlock CurrentTestBlock { get; }
        ITestCase GetTestCase(string name);
        void RemoveTestCase(Guid uuid);
        void RemoveTestCase(string name);
        ITestCase[] TestCases { get; }
        void Load(string filename, List<PrerequisitAttribute> supportedPrerequisites, bool checkPrerequisits, bool checkPackageFailureBehavior);
        /// <summary>
        /// saveAsFileName is optional and defaults to an empty string.
        /// </summary>
        void Save(string filename, bool overwrite, string saveAsFileName = "");
        bool ContainsTestCase(string name);
        bool ContainsTestCase(Guid uuid);
        void Move(string name, int index);
        void Move(Guid uuid, int index);
        void Exec();
        void Exec(bool skipManualTests);
        void Abort();
        void Pause();
        void Resume();
        void Reset();
    }
}
