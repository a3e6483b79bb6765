// Stand-in for the .NET Framework installer tool (InstallUtil.exe). Mono's own installutil hands
// the installers no context (their /name=value parameters are lost) and Mono's Installer base
// class runs none of the OnBefore/OnAfter hooks, so this host does both, as the Windows tool does:
//   InstallUtil [/u] [/name=value ...] <assembly>
// Install runs every [RunInstaller(true)] installer of the assembly, then commits them all; when
// one fails, those already installed are rolled back. /u uninstalls them. The parameter
// "assemblypath" is the assembly's full path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var uninstall = args.Any(a => IsSwitch(a, "u") || IsSwitch(a, "uninstall"));
            var assemblyArg = args.LastOrDefault(a => !IsOption(a));
            if (assemblyArg == null)
            {
                Console.Error.WriteLine("usage: InstallUtil [/u] [/name=value ...] <assembly>");
                return 1;
            }
            var assemblyPath = Path.GetFullPath(assemblyArg);
            var context = new InstallContext();
            foreach (var arg in args.Where(a => IsOption(a) && a.Contains("=")))
            {
                var pair = arg.Substring(1).Split(new[] { '=' }, 2);
                context.Parameters[pair[0]] = pair[1];
            }
            context.Parameters["assemblypath"] = assemblyPath;

            var installers = Assembly.LoadFrom(assemblyPath).GetTypes()
                .Where(t => t.IsPublic && !t.IsAbstract && typeof(Installer).IsAssignableFrom(t)
                            && t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(r => r.RunInstaller))
                .Select(t => (Installer)Activator.CreateInstance(t))
                .ToList();
            installers.ForEach(i => i.Context = context);
            return uninstall ? Uninstall(installers) : Install(installers);
        }

        private static int Install(List<Installer> installers)
        {
            var states = new Dictionary<Installer, IDictionary>();
            try
            {
                foreach (var installer in installers)
                {
                    var state = new Hashtable();
                    states[installer] = state;
                    Hook(installer, "OnBeforeInstall", state);
                    installer.Install(state);
                    Hook(installer, "OnAfterInstall", state);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Install failed, rolling back: " + ex.Message);
                foreach (var pair in states.Reverse())
                {
                    Hook(pair.Key, "OnBeforeRollback", pair.Value);
                    pair.Key.Rollback(pair.Value);
                    Hook(pair.Key, "OnAfterRollback", pair.Value);
                }
                return 1;
            }
            foreach (var pair in states)
            {
                Hook(pair.Key, "OnCommitting", pair.Value);
                pair.Key.Commit(pair.Value);
                Hook(pair.Key, "OnCommitted", pair.Value);
            }
            Console.WriteLine("The install completed.");
            return 0;
        }

        private static int Uninstall(List<Installer> installers)
        {
            var result = 0;
            foreach (var installer in installers)
            {
                try
                {
                    Hook(installer, "OnBeforeUninstall", null);
                    installer.Uninstall(null);
                    Hook(installer, "OnAfterUninstall", null);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Uninstall failed: " + ex.Message);
                    result = 1;
                }
            }
            if (result == 0)
                Console.WriteLine("The uninstall completed.");
            return result;
        }

        private static void Hook(Installer installer, string name, IDictionary state)
        {
            try
            {
                typeof(Installer).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        // "/name" or "/name=value" ("-" too); an absolute path such as /tmp/a.dll is no option.
        private static bool IsOption(string arg)
        {
            var name = arg.Split('=')[0];
            return (arg.StartsWith("/") || arg.StartsWith("-")) && name.IndexOfAny(new[] { '/', '\\' }, 1) < 0;
        }

        private static bool IsSwitch(string arg, string name)
        {
            return string.Equals(arg.TrimStart('/', '-'), name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
