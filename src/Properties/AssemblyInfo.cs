using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CydeTia.Tests")]
