using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Drag Racing Mobile")]
// The satellite resource assemblies carry the same version (AssemblyVersion in test.csproj).
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Tests")]
