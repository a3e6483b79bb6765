using System;
using System.Collections.Generic;
using ConfigCore.DataStructure.Entiteis;
using Mono.Addins;
using Reports.Structs;

[assembly: AddinRoot("ReportPluginInterface", "1.0")]

namespace ReportPluginInterface
{
    /// <summary>
    /// A report plug-in (an [Extension] class in an add-in): adds its sections to the general
    /// information of a run's report for the entities of its EntityType.
    /// </summary>
    [TypeExtensionPoint]
    public interface IReportConfigPlugin
    {
        Type EntityType { get; }

        IEnumerable<ReportGeneralInfo> GetConfigReportGeneralInfo(GenericEntity genericEntity);
    }
}
