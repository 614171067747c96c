using System.Runtime.CompilerServices;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;

[assembly: PlugInAssembly]
[assembly: LocalizedAssembly("GrfX", "GrfX")]
[assembly: InternalsVisibleTo("GalriTia.Tests")]
