/*
 * Holds read-only details for a plug-in: its name, author, version and assembly location, plus an
 * optional WPF DataTemplate. The template is found once, during construction, by locating a type
 * in the plug-in assembly whose name matches case-insensitively. That type is instantiated as a
 * ResourceDictionary, and the first value is taken. The user control is set to null and never
 * assigned.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using GalriTia.Common.Extensions;

namespace GalriTia.Common.PlugIn
{
    internal class PlugInConfigurableProperties
    {
        #region Fields

        private readonly string _assemblyPath = string.Empty;
        private readonly string _author = string.Empty;
        private readonly string _name = string.Empty;
        private readonly string _version = string.Empty;

        private readonly DataTemplate _dataTemplate;
        private readonly System.Windows.Controls.UserControl _userControl;

        #endregion

        #region Constructors

        public PlugInConfigurableProperties(string name, Assembly assembly, string author, string version,
            string dataTemplateResourceDictionary)
        {
            _name = name;
            // The assembly must be non-null, because its Location is read here directly.
            _assemblyPath = assembly.Location;
            _author = author;
            _version = version;
            _dataTemplate = GetDataTemplateFromResourceDictionaryClass(assembly, dataTemplateResourceDictionary);
            _userControl = null;
        }

        #endregion

        #region Methods

        private DataTemplate GetDataTemplateFromResourceDictionaryClass(Assembly assembly, string className)
        {
            // A null or empty class name, or a null assembly, gives no template.
            if (string.IsNullOrEmpty(className) || assembly == null)
                return null;

            var dictionaryType = assembly.GetLoadableTypes().FirstOrDefault(type =>
            {
                // For example, "MyTemplates" matches "mytemplates"; the first matching type wins.
                return type.Name.ToUpperInvariant() == className.ToUpperInvariant();
            });

            if (dictionaryType == null)
                return null;

            // Needs a public parameterless constructor; a type that is not a ResourceDictionary
            // becomes null.
            var dictionary = Activator.CreateInstance(dictionaryType) as ResourceDictionary;
            if (dictionary != null)
            {
                // Throws if the first value is not a DataTemplate; an empty dictionary yields
                // null.
                return dictionary.Values.Cast<DataTemplate>().FirstOrDefault();
            }
            return null;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public string AssemblyPath
        {
            get { return _assemblyPath; }
        }

        public string Author
        {
            get { return _author; }
        }

        public string Version
        {
            get { return _version; }
        }

        public DataTemplate DataTemplate
        {
            get { return _dataTemplate; }
        }

        public System.Windows.Controls.UserControl UserControl
        {
            get { return _userControl; }
        }

        #endregion
    }
}
