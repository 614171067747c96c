using System.Runtime.CompilerServices;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;

[assembly: PlugInAssembly]
[assembly: LocalizedAssembly("bulkWaterMarkApp", "bulkWaterMarkCore")]
[assembly: InternalsVisibleTo("GalriTia.Tests")]
