/*
 * Discovers module types by reflection-only loading the *.dll files found in several directories,
 * then keeps watching those directories and adds modules from files that are created or rewritten
 * later. InnerLoad creates an InnerModuleInfoLoader in either the current AppDomain or a temporary
 * child domain. It first reflection-loads every assembly already in the process, then scans all
 * directories once and starts a FileSystemWatcher for each directory that exists. Watcher events
 * put paths into _modifiedModules, and OnChanged arms a one-shot timer. When the timer fires,
 * UpdateNewModules copies the paths into _modifiedModulesArray and runs the module manager
 * resolved from the Unity container. Every later InnerLoad call reads only that array, so it must
 * be filled before that branch runs.
 */
namespace Intel.Composite.Modularity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Security;
    using System.Security.Permissions;
    using System.Security.Policy;
    using System.Threading;
    using Intel.Composite.Interface;
    using Microsoft.Practices.Unity;
    using log4net;

    /// <summary>
    /// A <see cref="IModuleCatalog"/> built from a directory.
    /// Can watch the specified directories and load new modules
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand)]
    [SecurityPermission(SecurityAction.InheritanceDemand)]
    public class MultiWatchableDirectoryModuleCatalog : DirectoryModuleCatalog
    {
        /// <summary>
        /// Static and shared with the nested loader, which logs each module it finds and each
        /// reflection-only load that fails.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger(typeof(MultiWatchableDirectoryModuleCatalog));

        /// <summary>
        /// The watchers and the directory scans both use this pattern, so only .dll files are
        /// considered as module assemblies.
        /// </summary>
        private const string moduleAssemblySearchPattern = "*.dll";

        /// <summary>
        /// It is built from the callback alone, so it stays idle until OnChanged arms it. It is
        /// only ever armed with a due time and no period, so each arming fires once.
        /// </summary>
        private Timer _updateModulesTimer;
        private IUnityContainer _container;
        /// <summary>
        /// UpdateNewModules fills this with the pending paths and sets it back to null after its
        /// run. OnChanged rearms the timer only while it is null, and InnerLoad's non-initial
        /// branch reads it.
        /// </summary>
        private string[] _modifiedModulesArray;

        private List<string> _modulePaths = new List<string>();
        /// <summary>
        /// Entries are compared with bare file names, ignoring case, and not with full paths.
        /// </summary>
        private List<string> _ignorableFiles = new List<string>();
        /// <summary>
        /// Holds a reference to each watcher created on the first load for as long as the catalog
        /// lives.
        /// </summary>
        private List<FileSystemWatcher> _modulePathWatchers = new List<FileSystemWatcher>();
        /// <summary>
        /// Full paths from watcher events that are waiting for the next update; several events for
        /// the same file collapse into one entry. Each access locks on the set itself.
        /// </summary>
        private HashSet<string> _modifiedModules = new HashSet<string>();
        /// <summary>
        /// Delay in milliseconds before an update runs. Each event restarts it while no update is
        /// running. For example, events at 0 s and 4 s lead to one update at about 14 s.
        /// </summary>
        private int _updateAfterMilisecs = 10000;
        /// <summary>
        /// Becomes true after the first full scan; InnerLoad uses it to choose between a full scan
        /// and the changed-files snapshot.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// True by default, so the loader runs in the current AppDomain and its reflection-only
        /// assemblies stay loaded there.
        /// </summary>
        bool _bNoAppDomainCreation = true;
        /// <summary>
        /// Constructs a new instance of <see cref="MultiWatchableDirectoryModuleCatalog"/>.
        /// </summary>
        public MultiWatchableDirectoryModuleCatalog(IUnityContainer container)
        {
            _container = container;
            _updateModulesTimer = new Timer(UpdateNewModules);
        }

        /// <summary>
        /// Gets the directories that will be scanned to find modules.
        /// </summary>
        public List<string> ModulePaths
        {
            // The list is live. Paths added after the first InnerLoad are neither scanned nor
            // watched, because the full scan runs only once.
            get { return _modulePaths; }
        }

        /// <summary>
        /// Gets the file names that will not be loaded to find module.
        /// </summary>
        public List<string> IgnorableFiles
        {
            // The list is live and is handed to the loader on every InnerLoad call.
            get { return _ignorableFiles; }
        }

        /// <summary>
        /// Wether launch the AppDomain creation for reflection loading of the Module.
        /// The detailed activity is moving the Module file to a temp directory.
        /// This Activity blocked the continously updating of composition
        /// </summary>
        public bool NoAppDomainCreation
        {
            get { return _bNoAppDomainCreation; }
            set {_bNoAppDomainCreation = value;}
        }

        /// <summary>
        /// Initializes the catalog, which may load and validate the modules.
        /// </summary>
        public override void Initialize()
        {
            // InnerLoad fills Items before the base Validate runs over them.
            InnerLoad();

            Validate();
        }

        /// <summary>
        /// Calls the necessary methods to load the modules of the directory.
        /// </summary>
        protected override void InnerLoad()
        {
            // With no paths, nothing is loaded, no watcher is started and isInitialized stays
            // false, so the next call tries the full scan again.
            if (ModulePaths.Count < 1)
                return;

            AppDomain tempDomain = null;

            // The default path reuses the current domain; otherwise a child domain is built
            // through the base class's BuildChildDomain.
            if (NoAppDomainCreation)
            {
                tempDomain = AppDomain.CurrentDomain;
            }
            else
            {
                //We do not directly use the current AppDomain because we need to be able to unload the assemblies loaded to read the modules metadata
                //After LoadAssemblies completes, the app domain is unloaded, which gives us a chance to do it.
                tempDomain = BuildChildDomain(AppDomain.CurrentDomain);
            }

            try
            {
                List<string> knownAssemblies = new List<string>();
                List<string> existingAssemblies = new List<string>();
                // Collects the file locations of the loaded non-dynamic assemblies. This lets the
                // loader reflection-load them, so IModule's assembly is present in the
                // reflection-only context. An assembly whose Location throws is skipped.
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    //if assembly is dynamic, Asm.Location should throw a exception but is better to be sure.
                    try
                    {
                        if (!(asm is AssemblyBuilder) && !string.IsNullOrEmpty(asm.Location))
                        {
                            existingAssemblies.Add(asm.Location);
                        }
                    }
                    catch { }
                }

                knownAssemblies.AddRange(existingAssemblies);

                var loaderType = typeof(InnerModuleInfoLoader);
                if (loaderType.Assembly != null)
                {
                    // Loads the loader's assembly into tempDomain and creates the loader there.
                    // Because it derives from MarshalByRefObject, Unwrap yields a proxy when
                    // tempDomain is a child domain, and calls below run inside that domain.
                    var loader = (InnerModuleInfoLoader)tempDomain.CreateInstanceFrom(
                        loaderType.Assembly.Location, loaderType.FullName).Unwrap();

                    // Must come before GetModuleInfos or GetNewModuleInfos. Both find IModule's
                    // assembly with First among the reflection-only assemblies and would throw if
                    // it were absent.
                    loader.LoadAssemblies(knownAssemblies);
                    loader.SetIgnorableFiles(_ignorableFiles);

                    if (!isInitialized)
                    {
                        this.Items.AddRange(loader.GetModuleInfos(ModulePaths));
                        foreach (string path in ModulePaths)
                        {
                            if (Directory.Exists(path))
                            {
                                // One watcher is made for each directory that exists at the first
                                // load; a path that is missing then is never watched.
                                FileSystemWatcher _fileSystemWatcher = new FileSystemWatcher(path, moduleAssemblySearchPattern);
                                // FileName plus LastWrite lets both new files and rewritten files
                                // raise events. Created and Changed both go to OnChanged, and
                                // Renamed is not subscribed.
                                _fileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
                                _fileSystemWatcher.Changed += new FileSystemEventHandler(OnChanged);
                                _fileSystemWatcher.Created += new FileSystemEventHandler(OnChanged);
                                _modulePathWatchers.Add(_fileSystemWatcher);

                                //after _fileSystemWatcher.Changed reg., EnableRaisingEvents shall be set true.
                                _fileSystemWatcher.EnableRaisingEvents = true;
                            }
                        }
                        isInitialized = true;
                    }
                    else
                    {
                        // Only the files copied into the snapshot by UpdateNewModules are examined
                        // here.
                        this.Items.AddRange(loader.GetNewModuleInfos(_modifiedModulesArray));
                    }
                }
            }
            finally
            {
                //We need to unload the AppDomain, since nothing else is done with it and it won't be unloaded until the parent domain unloads.
                if (!NoAppDomainCreation && (Type.GetType("Mono.Runtime") == null))
                {
                    // Only a child domain is unloaded, never the current one. Unloading is also
                    // skipped on Mono, which is detected by the presence of the Mono.Runtime type.
                    string sSub = tempDomain.FriendlyName;
                    AppDomain.Unload(tempDomain);
                }
            }
        }

        /// <summary>
        /// The timer callback. It moves the pending paths into _modifiedModulesArray, runs the
        /// module manager, then clears the array and rearms the timer if more paths arrived
        /// meanwhile.
        /// </summary>
        private void UpdateNewModules(object content)
        {
            HashSet<string> localHashSetCopy;

            // Locks the same set that OnChanged locks, so copying and clearing cannot interleave
            // with a new path being added.
            lock (localHashSetCopy = _modifiedModules)
            {
                // Disarms the timer first, so it does not fire again during this run.
                _updateModulesTimer.Change(Timeout.Infinite, Timeout.Infinite);
                // With an empty set the array stays null and no run happens.
                if (_modifiedModules.Count > 0)
                {
                    _modifiedModulesArray = new string[_modifiedModules.Count];
                    _modifiedModules.CopyTo(_modifiedModulesArray);
                    _modifiedModules.Clear();
                }
            }

            // The array is cleared after Run returns or throws. While it is non-null OnChanged does
            // not rearm the timer, so paths queued meanwhile rearm it here.
            if (_modifiedModulesArray != null)
            {
                try
                {
                    // The manager is resolved from the constructor's container on every update. A
                    // failing Run is logged and not rethrown, so the array is still cleared and
                    // later changes can still trigger updates.
                    IModuleManager mm = _container.Resolve<IModuleManager>();
                    mm.Run();
                }
                catch (Exception ex)
                {
                    _logger.Error("Module update run failed", ex);
                }
                _modifiedModulesArray = null;
                lock (_modifiedModules)
                {
                    if (_modifiedModules.Count > 0)
                        _updateModulesTimer.Change(_updateAfterMilisecs, Timeout.Infinite);
                }
            }
        }
        /// <summary>
        /// Does the reflection-only work inside whichever domain InnerLoad chose. It holds the
        /// ignorable names set through SetIgnorableFiles.
        /// </summary>
        private class InnerModuleInfoLoader : MarshalByRefObject
        {
            private List<string> _ignorableFiles = new List<string>();

            /// <summary>
            /// Returns the files whose name matches no ignorable entry, ignoring case; the flag
            /// stays true for files to keep. For example, an entry "Foo.dll" drops "foo.DLL" and
            /// keeps "Bar.dll".
            /// </summary>
            private List<FileInfo> _FilterRemovableFiles(FileInfo[] files)
            {
                List<FileInfo> lst = new List<FileInfo>();
                bool removable;
                foreach (FileInfo file in files)
                {
                    removable = true;
                    foreach (string removalbleFile in _ignorableFiles)
                    {
                        if (string.Compare(file.Name, removalbleFile, true) == 0)
                        {
                            removable = false;
                            break;
                        }
                    }
                    if (removable)
                    {
                        lst.Add(file);
                    }
                }
                return lst;
            }

            /// <summary>
            /// A null argument keeps the previous list.
            /// </summary>
            internal void SetIgnorableFiles(List<string> files)
            {
                if (files != null)
                    _ignorableFiles = files;
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            internal ModuleInfo[] GetModuleInfos(List<string> paths)
            {
                // IModule is taken from the reflection-only context, because IsAssignableFrom must
                // compare types from that same context as the reflection-only loaded module types.
                var moduleType = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().First(
                    asm => asm.FullName == typeof(IModule).Assembly.FullName).GetType(typeof(IModule).FullName);
                List<ModuleInfo> modules = new List<ModuleInfo>();

                // Modules from assemblies that are already reflection-only loaded come first,
                // which includes those from LoadAssemblies.
                modules.AddRange(GetLoadedModuleInfos(moduleType));

                List<FileInfo> lstfiles = new List<FileInfo>();

                foreach (string dir in paths)
                {
                    DirectoryInfo directory = new DirectoryInfo(dir);
                    if (directory.Exists)
                    {
                        lstfiles = _FilterRemovableFiles(directory.GetFiles(moduleAssemblySearchPattern));
                        // The resolver is bound to this directory only while it is scanned, so
                        // dependencies are looked for next to the module. It is removed again
                        // before the next directory.
                        ResolveEventHandler resolveEventHandler = (sender, args) => OnReflectionOnlyResolve(args, directory);
                        AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolveEventHandler;
                        modules.AddRange(GetNotAlreadyLoadedModuleInfos(lstfiles, moduleType));
                        AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolveEventHandler;
                    }
                }

                return modules.ToArray();
            }

            /// <summary>
            /// Handles the snapshot of changed paths; a path whose file no longer exists is
            /// skipped.
            /// </summary>
            internal ModuleInfo[] GetNewModuleInfos(string[] newModules)
            {
                var moduleType = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().First(
                    asm => asm.FullName == typeof(IModule).Assembly.FullName).GetType(typeof(IModule).FullName);

                List<ModuleInfo> modules = new List<ModuleInfo>();
                List<FileInfo> files = new List<FileInfo>();
                foreach (string moduleFile in newModules)
                {
                    if (File.Exists(moduleFile))
                    {
                        files.Add(new FileInfo(moduleFile));
                        ResolveEventHandler resolveEventHandler = (sender, args) => OnReflectionOnlyResolve(args, new DirectoryInfo(Path.GetDirectoryName(moduleFile)));
                        AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolveEventHandler;
                        // files keeps the earlier entries, so each call passes them again. An
                        // earlier file whose name now matches a reflection-only assembly is
                        // skipped there.
                        modules.AddRange(GetNotAlreadyLoadedModuleInfos(files, moduleType));
                        AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolveEventHandler;
                    }
                }

                return modules.ToArray();
            }
            /// <summary>
            /// A file is skipped when its name matches the file name of an already reflection-only
            /// loaded assembly, ignoring case, so no module is added twice. The list of loaded
            /// assemblies is taken once at the start.
            /// </summary>
            private IEnumerable<ModuleInfo> GetNotAlreadyLoadedModuleInfos(System.Collections.IEnumerable filesInfo, Type IModuleType)
            {
                Assembly[] loadedAssemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();

                List<ModuleInfo> modules = new List<ModuleInfo>();
                foreach (FileInfo file in filesInfo)
                {
                    Assembly loadedAssembly = loadedAssemblies.FirstOrDefault(assembly => string.Compare(Path.GetFileName(assembly.Location),
                        file.Name, StringComparison.OrdinalIgnoreCase) == 0);
                    if (loadedAssembly == null)
                    {
                        try
                        {
                            var reflectionOnlyLoadedAssembly = Assembly.ReflectionOnlyLoadFrom(file.FullName);
                            foreach (Type type in reflectionOnlyLoadedAssembly.GetExportedTypes())
                            {
                                // Collects public concrete types that implement IModule, excluding
                                // IModule itself.
                                if (IModuleType.IsAssignableFrom(type) && type != IModuleType && !type.IsAbstract)
                                {
                                    modules.Add(CreateModuleInfo(type));
                                    _logger.InfoFormat("<module assemblyFile=\"{0}\" moduleType=\"{1}, {2}\" moduleName=\"{3}\" startupLoaded=\"True\" />", file.Name, type.FullName, Path.GetFileNameWithoutExtension(file.Name), type.FullName);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A file that fails to load or inspect is logged and skipped, and the
                            // remaining files are still scanned.
                            _logger.InfoFormat("ReflectionOnlyLoad {0}:{1}", file.FullName, e.ToString());
                        }
                    }
                }

                return modules;
            }

            /// <summary>
            /// Scans every reflection-only assembly for concrete IModule types. An assembly whose
            /// exported types cannot be read is silently skipped.
            /// </summary>
            private IEnumerable<ModuleInfo> GetLoadedModuleInfos(Type IModuleType)
            {
                Assembly[] loadedAssemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();

                List<ModuleInfo> modules = new List<ModuleInfo>();
                foreach (Assembly assembly in loadedAssemblies)
                {
                    try
                    {
                        foreach (Type type in assembly.GetExportedTypes())
                        {
                            if (IModuleType.IsAssignableFrom(type) && type != IModuleType && !type.IsAbstract)
                            {
                                modules.Add(CreateModuleInfo(type));
                                _logger.InfoFormat("<module assemblyFile=\"{0}\" moduleType=\"{1}, {2}\" moduleName=\"{3}\" startupLoaded=\"True\" />", Path.GetFileName(assembly.Location), type.FullName, Path.GetFileNameWithoutExtension(assembly.Location), type.FullName);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return modules;
            }

            /// <summary>
            /// Resolves a dependency in three steps: an already loaded assembly with the same full
            /// name, then a file in the module's directory, then a reflection-only load by display
            /// name. Null is returned when all three fail.
            /// </summary>
            private Assembly OnReflectionOnlyResolve(ResolveEventArgs args, DirectoryInfo directory)
            {
                Assembly loadedAssembly = null;
                loadedAssembly = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(
                    asm => string.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase));
                if (loadedAssembly == null)
                {
                    var assemblyName = new AssemblyName(args.Name);
                    // Only the simple name is used for the file. For example, "Foo.Core,
                    // Version=..., Culture=neutral" maps to Foo.Core.dll in the directory.
                    var dependentAssemblyFilename = Path.Combine(directory.FullName, assemblyName.Name + ".dll");

                    try
                    {
                        if (File.Exists(dependentAssemblyFilename))
                        {
                            loadedAssembly = Assembly.ReflectionOnlyLoadFrom(dependentAssemblyFilename);
                        }
                        else
                        {
                            loadedAssembly = Assembly.ReflectionOnlyLoad(args.Name);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.InfoFormat("ReflectionOnlyLoad {0}:{1}", args.Name, e.ToString());
                    }
                }

                return loadedAssembly;
            }

            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            internal void LoadAssemblies(IEnumerable<string> assemblies)
            {
                // Each path is loaded on its own; a failure is logged and the loop goes on.
                foreach (string assemblyPath in assemblies)
                {
                    try
                    {
                        Assembly.ReflectionOnlyLoadFrom(assemblyPath);
                    }
                    catch (Exception e)
                    {
                        _logger.InfoFormat("ReflectionOnlyLoad {0}:{1}", assemblyPath, e.ToString());
                    }
                }
            }

            /// <summary>
            /// Attributes are read through CustomAttributeData and matched by type full name,
            /// because attributes on reflection-only types cannot be instantiated.
            /// </summary>
            private static ModuleInfo CreateModuleInfo(Type type)
            {
                string moduleName = type.FullName;
                List<string> dependsOn = new List<string>();
                bool onDemand = false;

                var moduleAttrCustomData = CustomAttributeData.GetCustomAttributes(type)
                .FirstOrDefault(cad => cad.Constructor.DeclaringType.FullName == typeof(ModuleAttribute).FullName);

                // With no ModuleAttribute, the name is the type's full name and the mode is
                // WhenAvailable.
                if (moduleAttrCustomData != null)
                {
                    foreach (var argument in moduleAttrCustomData.NamedArguments)
                    {
                        string argumentName = argument.MemberInfo.Name;
                        switch (argumentName)
                        {
                            case "ModuleName":
                                moduleName = (string)argument.TypedValue.Value;
                                break;

                            // OnDemand and StartupLoaded write the same flag, so the later named
                            // argument wins. For example, OnDemand=true followed by
                            // StartupLoaded=true leaves onDemand false.
                            case "OnDemand":
                                onDemand = (bool)argument.TypedValue.Value;
                                break;

                            case "StartupLoaded":
                                onDemand = !((bool)argument.TypedValue.Value);
                                break;

                        }
                    }
                }

                var dependencies = from cad in CustomAttributeData.GetCustomAttributes(type)
                                   where cad.Constructor.DeclaringType.FullName == typeof(ModuleDependencyAttribute).FullName
                                   select cad;

                foreach (CustomAttributeData cad in dependencies)
                {
                    // The first constructor argument of each ModuleDependencyAttribute is taken as
                    // the name of a module this one depends on.
                    dependsOn.Add((string)cad.ConstructorArguments[0].Value);
                }

                // The module type is named by its assembly-qualified name, and Ref holds the
                // assembly's CodeBase URI.
                var moduleInfo = new ModuleInfo(moduleName, type.AssemblyQualifiedName)
                {
                    InitializationMode = onDemand ? InitializationMode.OnDemand : InitializationMode.WhenAvailable,
                    Ref = type.Assembly.CodeBase
                };

                moduleInfo.DependsOn.AddRange(dependsOn);

                return moduleInfo;
            }
        }

        /// <summary>
        /// Monitors changes in module assembly files and adds added or updated module assemblies to
        /// the module catalog efficiently and reliably.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Runs on a watcher thread. The path is recorded under the set's lock.
            lock (_modifiedModules)
            {
                _modifiedModules.Add(e.FullPath);
            }
            // A new event restarts the countdown only while no update is running. During an
            // update, UpdateNewModules rearms the timer afterwards if paths are pending.
            if (_modifiedModulesArray == null)
            {
                _updateModulesTimer.Change(_updateAfterMilisecs, Timeout.Infinite);
            }
        }
    }
}
