using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Contract every plug-in exposes to the host: metadata, optional UI, and instance creation.
  /// </summary>
  public interface IPlugIn
  {
    /// <summary>
    /// Plugin type. Can be singleton or factory.
    /// </summary>
    PlugInType PlugInType { get; }

    /// <summary>
    /// The type of factory to be returned from "GetFactoryType" 
    /// In case the PlugIn type is "Single", this member is Ignored.
    /// </summary>
    Type FactoryType { get; }

    /// <summary>
    /// Plugin name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Cool display name plugin can return (in case Name is, for some reason - not suitable).
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Fully qualified assembly path where plugin comes from.
    /// </summary>
    string AssemblyPath { get; }

    /// <summary>
    /// Plugin author.
    /// </summary>
    string Author { get; }

    /// <summary>
    /// Version.
    /// </summary>
    Version Version { get; }

    /// <summary>
    /// UserControl that may override default plugin UI.
    /// </summary>
    UserControl UserControl { get; }

    /// <summary>
    /// Specifies whether plugin is built in (comes with the server) or installed from outside of the server.
    /// </summary>
    bool IsBuiltIn { get; }

    /// <summary>
    /// Ordering key for listing plug-ins.
    /// </summary>
    int SortIndex { get; }

    /// <summary>
    /// The same icon as IconBitmap, for WPF use; IconBitmap is the System.Drawing form.
    /// </summary>
    ImageSource IconImageSource { get; }

    System.Drawing.Bitmap IconBitmap { get; }

    /// <summary>
    /// Plug In Api Key.
    /// </summary>
    string ApiKey { get; }

    /// <summary>
    /// Is this specific plugin (like Resource Management or MSProject) enabled by default for the account.
    /// </summary>
    bool IsDefault { get; set; }

    /// <summary>
    /// Specific URI in help, used for context help.
    /// </summary>
    string HelpPageUri { get; }

    /// <summary>
    /// Will return an instance or null if using 'GetInstance<T>()' is required.
    /// </summary>
    object SingletonInstance { get; }

    /// <summary>
    /// Resources that the host can merge into its application resources.
    /// </summary>
    ResourceDictionary ResourceDictionary { get; }

    /// <summary>
    /// When false, ShowSettings is not expected to be called.
    /// </summary>
    bool HasSettingsDialog { get; }

    /// <summary>
    /// For a singleton plug-in this returns SingletonInstance; for a factory plug-in it creates an
    /// instance.
    /// </summary>
    object GetInstance();

    T GetInstance<T>()
      where T : class;

    /// <summary>
    /// The window is passed so the settings dialog can use it as its owner.
    /// </summary>
    void ShowSettings( Window window );
  }
}
