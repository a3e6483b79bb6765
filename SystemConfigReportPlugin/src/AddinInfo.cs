using Mono.Addins;

// The report makers find this assembly's plug-in as an add-in of ReportPluginInterface.
[assembly: Addin]
[assembly: AddinDependency("ReportPluginInterface", "1.0")]
