using System.Reflection;

[assembly: AssemblyVersion("6.130.39111.0")]
