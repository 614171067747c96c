using GalriTia.Common.Localization;

[assembly: LocalizedAssembly("bulkWaterMarkApp", "bulkWaterMarkApp", "bulkWaterMarkAppHelp")]
