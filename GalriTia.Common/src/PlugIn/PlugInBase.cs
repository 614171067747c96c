using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.Common.PlugIn
{
    /// <summary>
    /// Base of every plug-in. PlugInHelper creates it with its parameterless constructor and then
    /// calls InitializePlugIn with the class's PlugInInfoAttribute.
    /// </summary>
    public abstract class PlugInBase : IPlugIn
    {
        #region Fields

        private static ImageSource _standardIconImageSource;

        private readonly object _instanceLock = new object();
        private object _singletonInstance;

        #endregion

        #region Properties

        /// <summary>
        /// Blank icon for plug-ins and categories without an icon of their own.
        /// </summary>
        public static ImageSource StandardIconImageSource
        {
            get
            {
                return _standardIconImageSource ??
                    (_standardIconImageSource = ConvertPackUriToImageSource(typeof(PlugInBase).Assembly, "Resources/StandardPlugInIcon.png"));
            }
        }

        public PlugInType PlugInType { get; private set; }

        public abstract Type FactoryType { get; }

        public string Name { get; private set; }

        /// <summary>
        /// The name resolved as a localization id in the plug-in assembly's module. Before
        /// InitializePlugIn (e.g. inside a plug-in constructor) it is the class name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Name == null)
                    return GetType().Name;

                var localizationHelper = Singleton<LocalizationHelper>.Instance;
                return localizationHelper.ResolveLocalization(localizationHelper.GetModuleNameForType(GetType()), Name, false);
            }
        }

        public string AssemblyPath
        {
            get { return GetType().Assembly.Location; }
        }

        public string Author
        {
            get
            {
                var company = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(GetType().Assembly, typeof(AssemblyCompanyAttribute));
                return company != null ? company.Company : string.Empty;
            }
        }

        public Version Version { get; private set; }

        public virtual UserControl UserControl
        {
            get { return null; }
        }

        /// <summary>
        /// True for the plug-ins GalriTia ships, i.e. those in GalriTia.* assemblies.
        /// </summary>
        public bool IsBuiltIn
        {
            get { return GetType().Assembly.GetName().Name.StartsWith("GalriTia."); }
        }

        public int SortIndex { get; private set; }

        public ImageSource IconImageSource { get; private set; }

        public Bitmap IconBitmap
        {
            get
            {
                var source = IconImageSource as BitmapSource;
                if (source == null)
                    return null;

                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                var stream = new MemoryStream();
                encoder.Save(stream);
                return new Bitmap(stream);
            }
        }

        public virtual string ApiKey
        {
            get { return null; }
        }

        public bool IsDefault { get; set; }

        public string HelpPageUri { get; private set; }

        /// <summary>
        /// The one shared instance of a Singleton plug-in, created on first use; null for a Factory
        /// plug-in.
        /// </summary>
        public object SingletonInstance
        {
            get
            {
                if (PlugInType != PlugInType.Singleton)
                    return null;

                lock (_instanceLock)
                    return _singletonInstance ?? (_singletonInstance = CreateInstance());
            }
        }

        /// <summary>
        /// The dictionary PlugInHelper keeps for this plug-in class; it holds the plug-in's settings
        /// templates.
        /// </summary>
        public ResourceDictionary ResourceDictionary
        {
            get { return Singleton<PlugInHelper>.Instance.GetResourceDictionaryOfPlugInType(GetType()); }
        }

        public virtual bool HasSettingsDialog
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A Singleton plug-in returns its SingletonInstance, a Factory plug-in a new FactoryType
        /// instance on every call.
        /// </summary>
        public object GetInstance()
        {
            return PlugInType == PlugInType.Singleton ? SingletonInstance : CreateInstance();
        }

        public T GetInstance<T>() where T : class
        {
            return GetInstance() as T;
        }

        /// <summary>
        /// Plug-ins with a settings dialog override this together with HasSettingsDialog.
        /// </summary>
        public virtual void ShowSettings(Window window)
        {
        }

        internal void InitializePlugIn(PlugInInfoAttribute info, PlugInType type)
        {
            PlugInType = type;
            Name = info.Name;
            Version = new Version(info.Version);
            SortIndex = info.SortIndex;
            HelpPageUri = info.HelpPageUri;
            IsDefault = info.IsDefault;

            // Same fallback as PlugInCategory: no path or a missing resource gives the standard icon.
            IconImageSource = StandardIconImageSource;
            if (!string.IsNullOrEmpty(info.IconImageSourcePath))
            {
                try
                {
                    IconImageSource = ConvertPackUriToImageSource(info.IconImageSourcePath);
                }
                catch
                {
                }
            }

            // Callers ask for the settings templates by the plug-in's interfaces (e.g.
            // IOutputWriterPlugIn), so the dictionary is registered under each of them and under
            // the class itself.
            var plugInTypes = GetType().GetInterfaces().Where(i => typeof(IPlugIn).IsAssignableFrom(i)).Concat(new[] { GetType() });
            foreach (var plugInType in plugInTypes)
            {
                if (info.PlugInUIResourceDictionaryType != null)
                    Singleton<PlugInHelper>.Instance.RegisterResourceDictionaryForPlugInType(plugInType, info.PlugInUIResourceDictionaryType);
                if (!string.IsNullOrEmpty(info.PlugInUIResourceDictionaryTypeName))
                    Singleton<PlugInHelper>.Instance.RegisterResourceDictionaryForPlugInType(plugInType, info.PlugInUIResourceDictionaryTypeName);
            }
        }

        /// <summary>
        /// Called for every instance GetInstance creates, before it is handed out.
        /// </summary>
        protected virtual void OnInstanceCreated(object instance)
        {
        }

        /// <summary>
        /// Loads an image resource of the plug-in's assembly, e.g. "Resources/tag.png".
        /// </summary>
        protected ImageSource ConvertPackUriToImageSource(string path)
        {
            return ConvertPackUriToImageSource(GetType().Assembly, path);
        }

        private static ImageSource ConvertPackUriToImageSource(Assembly assembly, string path)
        {
            var source = string.Format("pack://application:,,,/{0};component/{1}", assembly.GetName().Name, path);
            return (ImageSource)new ImageSourceConverter().ConvertFrom(new Uri(source));
        }

        private object CreateInstance()
        {
            var instance = Activator.CreateInstance(FactoryType);
            OnInstanceCreated(instance);
            return instance;
        }

        #endregion
    }
}
