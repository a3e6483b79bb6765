using System.Reflection;

[assembly: AssemblyVersion("10.7.0.0")]
