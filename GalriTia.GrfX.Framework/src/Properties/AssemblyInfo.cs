using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;

// PlugInHelper loads the built-in layer, expression and output-writer plug-ins of this assembly; its English strings
// (module "GrfX", Resources/GrfX_en.xml) join those of GalriTia.GrfX under the same module name.
[assembly: PlugInAssembly]
[assembly: LocalizedAssembly("GrfX", "GrfX")]
