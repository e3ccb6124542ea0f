using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>The shell's FileOpenDialog coclass.</summary>
    [ComImport]
    [Guid("dc1c5a9c-e88a-4dde-a5a1-60f82a20aef7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FileOpenDialog
    {
    }
}
