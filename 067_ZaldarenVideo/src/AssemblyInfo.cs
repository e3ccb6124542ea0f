using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
#if NET_472_OR_GREATER
[assembly: AssemblyTitle("Zaldaren.Video.Encoding.Com (Net Framework)")]
#else
 [assembly: AssemblyTitle("Zaldaren.Video.Encoding.Com (Core)")]
#endif

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]
