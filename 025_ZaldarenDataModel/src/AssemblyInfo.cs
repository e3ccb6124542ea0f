using System.Reflection;

[assembly: AssemblyVersion("6.98.34380.0")]
