using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>The shell's FileSaveDialog coclass.</summary>
    [ComImport]
    [Guid("c0b4e2f3-ba21-4773-8dba-335ec946eb8b")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FileSaveDialog
    {
    }
}
