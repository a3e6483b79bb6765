using System;
using System.Reflection;

[assembly: CLSCompliant(true)]
[assembly: AssemblyVersion("10.7.0")]
