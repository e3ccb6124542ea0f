/*
 * Declares shared enums: Positions is a flag set of four edges with All combining every bit,
 * InstallResult lists install outcomes, and PackageProduct names product kinds.
 */
using System;
namespace Zaldaren.ACP.Package
{
    [Flags]
    public enum Positions
    {
        None   = 0,  //0000
        Top    = 1,  //0001
        Left   = 2,  //0010
        Bottom = 4,  //0100
        Right  = 8,  //1000
        All    = 15  //0000 1111
    }
    
    public enum InstallResult
    {
        Installed = 0,
        Uninstalled,
        Cancelled,
        ErrorGeneric, 
        ErrorExtracting,
        ErrorDeletingDirectory
    }

    public enum PackageProduct
    {
        engage, quizmaker
    }
}
