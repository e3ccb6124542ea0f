using System.Reflection;
using System.Runtime.InteropServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.
#pragma warning disable 0436

[assembly: AssemblyTitle("Zaldaren.CustomActions")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Microsoft")]
[assembly: AssemblyProduct("Zaldaren.CustomActions")]
[assembly: AssemblyCopyright("Zaldaren, Inc.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("2.131.39495.0")]
[assembly: AssemblyFileVersion("2.131.39495.0")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
// The form "{Major}.{Minor}.*" will automatically update the build and revision,
// and "{Major}.{Minor}.{Build}.*" will update just the revision.

// The following GUID is for the ID of the typelib if this project is exposed to COM.
[assembly: Guid("a520b127-d662-4c54-88c3-79301fbb7a7d")]
