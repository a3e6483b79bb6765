/*
 * Defines the members shared by test items and extended by ILogicTestBlock and ITestCase:
 * identity, status and flags, failure behavior, configuration, event hooks and a parameter store,
 * with calls to run, abort, reset, pause and resume.
 */
using ConfigCore.ConfigEngine;
using PackagesManagerLib;
using System;
using System.Runtime.CompilerServices;
using Utils.ResultsLog;

namespace Intel.PeTS.TDK
{
    public interface ITestItem
    {
        /// <summary>
        /// Hooks for the package, test and step start and end events come through this IEventUtils.
        /// </summary>
        Intel.PeTS.TDK.Plugins.IEventUtils EventUtils { get; set; }

        Status CurrentStatus { get; }
        string Description { get; set; }
        int ID { get; set; }
        string Name { get; set; }
        bool IsPass { get; set; }
        bool Manual { get; }
        bool RunTest { get; set; }
        TestItemFailureBehavior FailureBehavior { get; set; }
        bool FullyManual { get; set; }
        String SubTestName { get; set; }
        Guid Uuid { get; }
        ConfigRepository ConfigRep { get; }
        bool isWarning { get; set; }
        bool isSkip { get; set; }
        bool isMandatory { get; set; }
        
        bool Exec();
        void Abort();
        void Reset();
        /// <summary>
        /// These overloads match the SetParameter overloads on Parameters, whose bool result is
        /// true only when a new name is added.
        /// </summary>
        bool  SetParameter(string name, string value);
        bool SetParameter(string name, string value, bool valueSerialized);
        bool SetParameter(string name, string value, Type type, bool valueSerialized);
        string GetParameterValue(string name);
        bool RemoveParameter(string name);
        Parameters GetParameters();
        void SetParameters(Parameters parameters);

        void Pause();
        void Resume();
        
    }

    public delegate void StatusChangeEvent(object sender);
}
