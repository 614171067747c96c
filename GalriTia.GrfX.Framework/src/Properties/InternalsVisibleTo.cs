using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GalriTia.Tests")]
