/*
 * Identifies five settings pages, from general settings through localization, plug-ins and license
 * to about.
 */
namespace GalriTia.bulkWaterMark.App.ViewModels
{
  public enum SettingsPage
  {
    Settings,
    Localization,
    PlugIns,
    License,
    About
  }
}
