using Mono.Addins;

// The SUT configuration editor finds this assembly's pages as add-ins of ConfigGuiPluginInterface.
[assembly: Addin]
[assembly: AddinDependency("ConfigGuiPluginInterface", "1.0")]
