using GalriTia.Common.Localization;

[assembly: LocalizedAssembly("bulkWaterMarkShell", "bulkWaterMarkShell")]
