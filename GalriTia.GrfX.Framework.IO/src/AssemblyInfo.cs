using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;

[assembly: PlugInAssembly]
[assembly: LocalizedAssembly("GrfXFrameworkIO", "GrfXFrameworkIO")]
