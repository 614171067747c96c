using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using log4net;
using GalriTia.Common;
using System.Windows.Markup;
using System.Windows;

namespace GalriTia.Common.PlugIn
{
    /// <summary>
    /// Manages PlugIns.
    /// </summary>
    /// <seealso cref="IPlugIn"/>
    public class PlugInHelper : Singleton<PlugInHelper>
    {
        #region Fields

        private readonly List<IPlugIn> _plugIns = new List<IPlugIn>();
        private readonly List<IPlugInBootstrapper> _bootstrappers = new List<IPlugInBootstrapper>();
        private readonly List<Assembly> _assembliesWithPlugIns = new List<Assembly>();
        private readonly Dictionary<Type, ResourceDictionary> _plugInResourceDictionaries = new Dictionary<Type, ResourceDictionary>();
        private readonly List<Type> _plugInBaseInterfaces = new List<Type>();
        private readonly List<PlugInCategory> _categories = new List<PlugInCategory>();
        private readonly List<string> _plugInFolderPaths = new List<string>();

        #endregion

        #region Properties

        ///<summary>
        /// Represents a collection of PlugIn instances.
        /// </summary>
        /// <value>The PlugIns.</value>
        public IList<IPlugIn> PlugIns { get { return _plugIns.AsReadOnly(); } }

        /// <summary>
        /// Represents a collection of assemblies that contain PlugIns.
        /// </summary>
        /// <value>The assemblies that contain PlugIns.</value>
        public IList<Assembly> AssembliesWithPlugIns { get { return _assembliesWithPlugIns.AsReadOnly(); } }

        /// <summary>
        /// Represents a collection of categories.
        /// </summary>
        /// <value>The categories.</value>
        public IEnumerable<PlugInCategory> Categories
        {
            get { return _categories.OrderBy(c => c.Name); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called just after the singleton is created.
        /// </summary>
        protected override void OnCreated()
        {
            // Registered before any PlugIn assembly is loaded, so dependencies of assemblies
            // loaded with LoadFile can be found in the PlugIn folders.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            var plugInAssemblyAttributeType = typeof(PlugInAssemblyAttribute);
            // Picks up PlugIns from assemblies already loaded in the AppDomain, without scanning
            // any folder.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a =>a.GetCustomAttributes(plugInAssemblyAttributeType, true).Any()))
                LoadPlugInAssembly(assembly);
        }

        /// <summary>
        /// Loads PlugIns from the PlugIn folder.
        /// </summary>
        /// <remarks>
        ///
        /// <para>
        /// This method uses the BaseDirectory of the current
        /// AppDomain to determine the PlugIn path. The default path is PlugIns.
        /// </para>
        /// </remarks>
        public void LoadPlugInsFromPlugInFolder()
        {
            var pluginPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns");
            if (!Directory.Exists(pluginPath))
                return;

            LoadPlugInsFromPlugInFolder(pluginPath);
        }

        /// <summary>
        /// Loads PlugIns from the PlugIn folder.
        /// </summary>
        /// <param name="plugInsFolderPath">The PlugIn folder path.</param>
        /// <exception cref="ArgumentException"></exception>
        ///
        public void LoadPlugInsFromPlugInFolder(string plugInsFolderPath)
        {
            if (!Directory.Exists(plugInsFolderPath))
                throw new ArgumentException("Invalid PlugIn path.", "plugInsFolderPath");
            // The exact path string is compared, so the same folder written differently is scanned
            // twice; duplicate types are then skipped in RegisterPlugInType.
            if (_plugInFolderPaths.Contains(plugInsFolderPath))
                return;
            _plugInFolderPaths.Add(plugInsFolderPath);

            // This library itself is never loaded a second time from the PlugIn folder.
            var excludedManagedDllNames = new[] { "GalriTia.Common.dll" };

            // Matches by file name suffix, case-insensitively, so any file ending in the excluded
            // name is skipped.
            foreach (var fileName in Directory.GetFiles(plugInsFolderPath))
                if (fileName.ToLowerInvariant().EndsWith(".dll") && excludedManagedDllNames.FirstOrDefault(dn => fileName.ToLowerInvariant().EndsWith(dn.ToLowerInvariant())) == null)
                    LoadPlugInAssembly(fileName);

        }

        /// <summary>
        /// Bootstrappers are shut down only when the finalizer runs, in registration order, on the
        /// finalizer thread.
        /// </summary>
        ~PlugInHelper()
        {
            foreach (var bootstrapper in _bootstrappers)
                bootstrapper.OnShutdown();
        }

        /// <summary>
        /// Loads the PlugIn assembly from the specified file.
        /// Utilizes assembly feature detection to ignore assemblies that are not .NET assemblies, so it is safe and fast to try loading any DLL file in a PlugIn
        /// folder.
        /// </summary>
        /// <param name="path">The file to load the assembly from.</param>
        public void LoadPlugInAssembly(string path)
        {
            try
            {
                // Native DLLs are filtered out by the header check; any failure, including on a
                // managed file, is logged and does not stop loading the rest of the folder.
                if (IsManagedAssembly(path))
                    LoadPlugInAssembly(Assembly.LoadFile(path));
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.ErrorFormat(
                    "Error while loading PlugIn library \"{0}\": {1}", path,
                    ex.CreateExceptionString());
            }
        }

        /// <summary>
        /// Loads the PlugIn assembly from the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to load PlugIns from.</param>
        public void LoadPlugInAssembly(Assembly assembly)
        {
            var types = assembly.GetLoadableTypes();
            var plugInType = typeof(PlugInBase);
            var plugInBootstrapperType = typeof(IPlugInBootstrapper);

            var filteredTypes =
                types.Where(t => (plugInType.IsAssignableFrom(t) || plugInBootstrapperType.IsAssignableFrom(t)) && !t.IsAbstract).
                    ToList();
            // Assemblies without PlugIn or bootstrapper types are neither localized nor recorded.
            if (!filteredTypes.Any())
                return;

            // Localization is loaded before the types are registered, so PlugIn constructors can
            // already use it.
            Singleton<LocalizationHelper>.Instance.LoadAssembly(assembly);

            foreach (var type in filteredTypes)
                RegisterPlugInType(type);

            // Added even if every type was skipped as a duplicate; an assembly loaded twice
            // appears twice.
            _assembliesWithPlugIns.Add(assembly);
        }

        /// <summary>
        /// Gets the <see cref="IPlugIn">PlugIns</see> of the given type.
        /// </summary>
        /// <param name="plugInType">Type of the plug in.</param>
        /// <returns>List of the PlugIns.</returns>
        public List<IPlugIn> GetPlugInsOfType(Type plugInType)
        {
            // Exact type match, unlike the generic overload which also returns subclasses.
            // Built-in PlugIns come first, then by SortIndex.
            return _plugIns.Where(p => p.GetType() == plugInType).
                OrderBy(p => !p.IsBuiltIn).
                ThenBy(p => p.SortIndex).ToList();
        }

        /// <summary>
        /// Gets the <see cref="IPlugIn">PlugIns</see> of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the PlugIn.</typeparam>
        /// <returns>List of the PlugIns.</returns>
        public List<T> GetPlugInsOfType<T>() where T : IPlugIn
        {
            return _plugIns.OfType<T>().
                OrderBy(p => !p.IsBuiltIn).
                ThenBy(p => p.SortIndex).ToList();
        }

        /// <summary>
        /// Gets the default <see cref="IPlugIn">PlugIn</see> of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the PlugIn.</typeparam>
        /// <returns>The default PlugIn or <see langword="null" />if no PlugIn is used as default.</returns>
        public T GetDefaultPlugInOfType<T>() where T : IPlugIn
        {
            return _plugIns.OfType<T>().FirstOrDefault(p => p.IsDefault);
        }

        /// <summary>
        /// Gets a list of factory types of all <see cref="IPlugIn">PlugIns</see> of the given type.
        /// </summary>
        /// <typeparam name="T">Type of the PlugIn.</typeparam>
        /// <returns>List of the PlugIn factory types.</returns>
        public List<Type> GetFactoryTypesOfPlugInsOfType<T>() where T : IPlugIn
        {
            return GetPlugInsOfType<T>().Select(plugIn => plugIn.FactoryType).ToList();
        }

        /// <summary>
        /// Gets the <see cref="IPlugIn">PlugIn</see> from its factory type.
        /// </summary>
        /// <param name="factoryType">Type of the factory.</param>
        /// <returns>The PlugIn created by the factory.</returns>
        public IPlugIn GetPlugInFromFactoryType(Type factoryType)
        {
            return _plugIns.FirstOrDefault(p => p.FactoryType == factoryType);
        }

        /// <summary>
        /// Gets the <see cref="IPlugIn">PlugIn</see> from its factory type.
        /// </summary>
        /// <typeparam name="T">The factory type.</typeparam>
        /// <returns>The PlugIn created by the factory.</returns>
        public IPlugIn GetPlugInFromFactoryType<T>()
        {
            var factoryType = typeof(T);
            return _plugIns.FirstOrDefault(p => p.FactoryType == factoryType);
        }

        /// <summary>
        /// Gets a specific factory of the generic <see cref="IPlugIn">PlugIn</see>.
        /// </summary>
        /// <typeparam name="TPlugInType">The generic PlugIn type.</typeparam>
        /// <typeparam name="TPlugInFactoryType">The specific factory type.</typeparam>
        /// <param name="factoryTypeName">Name of the factory.</param>
        /// <returns>The PlugIn factory instance.</returns>
        public TPlugInFactoryType GetPlugInFactoryType<TPlugInType, TPlugInFactoryType>(string factoryTypeName)
            where TPlugInType : IPlugIn where TPlugInFactoryType : class
        {
            var plugIns = GetPlugInsOfType<TPlugInType>();
            // Throws unless exactly one PlugIn of the type has a matching factory name and factory
            // type.
            var plugIn = plugIns.Single(p => typeof(TPlugInFactoryType).IsAssignableFrom(p.FactoryType) && p.FactoryType.Name == factoryTypeName);
            return plugIn.GetInstance<TPlugInFactoryType>();
        }

        /// <summary>
        /// Gets the <see cref="ResourceDictionary"/>  of the given PlugIn type.
        /// If the dictionary does not exist, an empty dictionary is created.
        /// </summary>
        public ResourceDictionary GetResourceDictionaryOfPlugInType<T>() where T : IPlugIn
        {
            return GetResourceDictionaryOfPlugInType(typeof(T));
        }

        /// <summary>
        /// Gets the <see cref="ResourceDictionary"/>  of the given PlugIn type.
        /// If the dictionary does not exist, an empty dictionary is created.
        /// </summary>
        public ResourceDictionary GetResourceDictionaryOfPlugInType(Type plugInType)
        {
            ResourceDictionary resourceDictionary;
            if (_plugInResourceDictionaries.TryGetValue(plugInType, out resourceDictionary))
                return resourceDictionary;

            resourceDictionary = new ResourceDictionary();
            _plugInResourceDictionaries.Add(plugInType, resourceDictionary);
            return resourceDictionary;
        }

        /// <summary>
        /// Registers a <see cref="ResourceDictionary"/> for the PlugIn class.
        /// </summary>
        /// <param name="plugInType">The plug in type.</param>
        /// <param name="resourceDictionaryType">The subclass of ResourceDictionary.</param>
        /// <exception cref="InvalidOperationException"></exception>
        internal void RegisterResourceDictionaryForPlugInType(Type plugInType, Type resourceDictionaryType)
        {
            var dict = GetResourceDictionaryOfPlugInType(plugInType);

            // Each dictionary class is merged at most once per PlugIn type.
            if (dict.MergedDictionaries.ToList().Any(r => r.GetType() == resourceDictionaryType))
                return;

            var resDict = Activator.CreateInstance(resourceDictionaryType) as ResourceDictionary;
            if (resDict == null)
                throw new InvalidOperationException(
                    "PlugIn ResourceDictionary type is not a subclass of ResourceDictionary.");

            dict.MergedDictionaries.Add(resDict);
        }

        /// <summary>
        /// Registers a <see cref="ResourceDictionary"/> for the PlugIn class.
        /// </summary>
        /// <param name="plugInType">The plug in type.</param>
        /// <param name="resourceDictionaryTypeName">Name of the ResourceDictionary subclass.</param>
        /// <exception cref="InvalidOperationException"></exception>
        internal void RegisterResourceDictionaryForPlugInType(Type plugInType, string resourceDictionaryTypeName)
        {
            var dict = GetResourceDictionaryOfPlugInType(plugInType);
            if (dict.MergedDictionaries.ToList().Any(r => r.GetType().Name == resourceDictionaryTypeName))
                return;

            // Only direct subclasses of ResourceDictionary are found; the first match by simple
            // name across all loaded assemblies wins.
            var resourceDictionaryType =
                AppDomain.CurrentDomain.GetAssemblies().SelectMany(
                        a => AssemblyExtensions.GetLoadableTypes(a)).
                    FirstOrDefault(t => t.BaseType == typeof(ResourceDictionary) && t.Name == resourceDictionaryTypeName);

            if (resourceDictionaryType != null)
            {
                var resDict = Activator.CreateInstance(resourceDictionaryType) as ResourceDictionary;
                if (resDict == null)
                    throw new InvalidOperationException(
                        "PlugIn ResourceDictionary type is not a subclass of ResourceDictionary.");

                dict.MergedDictionaries.Add(resDict);
            }
            else
                throw new InvalidOperationException("PlugIn ResourceDictionary type name not found.");
        }

        private bool IsManagedAssembly(string fileName)
        {
            // FileShare.ReadWrite lets the check run on a file that another process holds open for
            // writing.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader binaryReader = new BinaryReader(fileStream))
            {
                // Files shorter than 64 bytes cannot hold the header pointer at offset 60.
                if (fileStream.Length < 64)
                    return false;

                //PE Header starts @ 0x3C (60). Its a 4 byte header.
                fileStream.Position = 0x3C;
                UInt32 peHeaderPointer = binaryReader.ReadUInt32();
                // A zero pointer falls back to offset 0x80.
                if (peHeaderPointer == 0)
                    peHeaderPointer = 0x80;

                // Ensure there is at least enough room for the following structures:
                //     24 byte PE Signature & Header
                //     28 byte Standard Fields (24 bytes for PE32+)
                //     68 byte NT Fields (88 bytes for PE32+)
                // >= 128 byte Data Dictionary Table
                if (peHeaderPointer > fileStream.Length - 256)
                    return false;

                // Check the PE signature.  Should equal 'PE\0\0'.
                fileStream.Position = peHeaderPointer;
                UInt32 peHeaderSignature = binaryReader.ReadUInt32();
                if (peHeaderSignature != 0x00004550)
                    return false;

                // skip over the PEHeader fields
                fileStream.Position += 20;

                const ushort PE32 = 0x10b;
                const ushort PE32Plus = 0x20b;

                // Read PE magic number from Standard Fields to determine format.
                var peFormat = binaryReader.ReadUInt16();
                if (peFormat != PE32 && peFormat != PE32Plus)
                    return false;

                // Read the 15th Data Dictionary RVA field which contains the CLI header RVA.
                // When this is non-zero then the file contains CLI data otherwise not.
                ushort dataDictionaryStart = (ushort)(peHeaderPointer + (peFormat == PE32 ? 232 : 248));
                fileStream.Position = dataDictionaryStart;

                UInt32 cliHeaderRva = binaryReader.ReadUInt32();
                if (cliHeaderRva == 0)
                    return false;

                return true;
            }
        }

        private void RegisterPlugInType(Type type)
        {
            // A type already registered is skipped, so loading the same assembly twice adds no
            // PlugIn twice.
            if (_plugIns.Any(p => p.GetType() == type) || type.IsAbstract)
                return;

            // Matched by interface name only, so an unrelated interface with the same simple name
            // also qualifies.
            var isPlugIn = type.GetInterface("IPlugIn") != null;
            var isPlugInBootstrapper = type.GetInterface("IPlugInBootstrapper") != null;

            if (isPlugIn)
            {
                // Needs a public parameterless constructor; the cast throws for an IPlugIn type
                // that does not derive from PlugInBase.
                var plugIn = (PlugInBase)Activator.CreateInstance(type);
                InitializePlugIn(plugIn);

                // Only one PlugIn per Name is kept: a higher Version replaces the stored one, an
                // equal or lower one is dropped.
                var foundPlugIn = _plugIns.FirstOrDefault(p => p.Name == plugIn.Name);
                if (foundPlugIn != null)
                {
                    if (plugIn.Version > foundPlugIn.Version)
                        _plugIns.Remove(foundPlugIn);
                    else
                        return;
                }

                // Category interfaces below are collected only for PlugIns that are kept.
                _plugIns.Add(plugIn);

                var categoryInterfaces =
                    type.GetInterfaces().Where(
                        i => i.GetCustomAttributes(typeof(PlugInCategoryInterfaceAttribute), true).Any());

                foreach (var categoryInterface in categoryInterfaces)
                {
                    // Each category interface gets one PlugInCategory; hidden ones are still
                    // recorded here so they are not checked again.
                    if (_plugInBaseInterfaces.Contains(categoryInterface))
                        continue;

                    _plugInBaseInterfaces.Add(categoryInterface);

                    var category = new PlugInCategory(categoryInterface);
                    if (!category.IsHidden)
                        _categories.Add(category);
                }
            }
            else if (isPlugInBootstrapper)
            {
                var bootstrapper = (IPlugInBootstrapper)Activator.CreateInstance(type);
                bootstrapper.OnInit();
                _bootstrappers.Add(bootstrapper);
            }
        }

        private void InitializePlugIn(PlugInBase plugIn)
        {
            var atts = plugIn.GetType().GetCustomAttributes(true);

            BasePlugInInfoAttribute basePlugInInfo = null;
            try
            {
                // SingleOrDefault throws InvalidOperationException when more than one attribute is
                // found, which is turned into a PlugInException.
                basePlugInInfo = atts.OfType<BasePlugInInfoAttribute>().SingleOrDefault();
            }
            catch (InvalidOperationException)
            {
                throw new PlugInException(
                    "Only one BasePlugInInfoAttribute allowed per abstract base PlugIn class.", plugIn.FactoryType);
            }

            PlugInInfoAttribute plugInInfo = null;
            try
            {
                // Throws when the attribute is missing or duplicated.
                plugInInfo = atts.OfType<PlugInInfoAttribute>().Single();
            }
            catch (InvalidOperationException)
            {
                throw new PlugInException(
                    "A PlugInBase implementation must have a single PlugInInfoAttribute.", plugIn.FactoryType);
            }

            PlugInType type;
            if (basePlugInInfo != null)
            {
                // There is a BasePlugInInfoAttribute on the abstract base class. This overrules the PlugInInfoAttribute of simple PlugIns; It is not allowed to specify a second PlugInType on a PlugInInfoAttribute when BasePlugInInfoAttribute is used.
                if (plugInInfo.PlugInType != null)
                {
                    throw new PlugInException(
                        "The abstract base PlugIn class is already defining a PlugInType by using a BasePlugInInfoAttribute. It is not possible to overwrite the PlugInType with a PlugInInfoAttribute.", plugIn.FactoryType);
                }

                type = basePlugInInfo.PlugInType;
            }
            else
            {
                // This is the normal case where an implementing PlugIn class does not inherit from an abstract base class. So the PlugInType must be specified on the PlugInInfoAttribute.
                if (plugInInfo.PlugInType == null)
                {
                    throw new PlugInException(
                        "The PlugIn or its base class has not BasePlugInInfoAttribute that defines the PlugInType. Define a PlugInType within the PlugInInfoAttribute.", plugIn.FactoryType);
                }

                type = plugInInfo.PlugInType.Value;
            }

            // Runs before the Name lookup in RegisterPlugInType, which relies on the info set
            // here.
            plugIn.InitializePlugIn(plugInInfo, type);
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            var lookupFolders = new List<string>(_plugInFolderPaths)
                       {
                           Path.GetDirectoryName(GetType().Assembly.Location),
                       };

            foreach (var path in lookupFolders)
            {
                var assemblyPath = Path.Combine(path,
                    new AssemblyName(e.Name).Name + ".dll");

                if (File.Exists(assemblyPath))
                {
                    return Assembly.LoadFrom(assemblyPath);
                }
            }

            // Returning null lets other handlers or the default failure take over.
            return null;
        }

        #endregion
    }
}
