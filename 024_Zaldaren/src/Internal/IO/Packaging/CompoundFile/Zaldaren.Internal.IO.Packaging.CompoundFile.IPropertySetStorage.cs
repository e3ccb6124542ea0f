/*
 * Property-set storage in the shape of COM's IPropertySetStorage, which creates, deletes, opens
 * and enumerates property sets by format GUID. Open returns an int status, while the other members
 * return void.
 */
namespace Zaldaren.Internal.IO.Packaging.CompoundFile
{
    using Zaldaren.Internal.Interop;
    using Zaldaren.Runtime.InteropServices;
    using System;
    using System.Runtime.InteropServices;

    internal interface IPropertySetStorage
    {
        void Create(ref Guid rfmtid, ref Guid pclsid, uint grfFlags, uint grfMode, out IPropertyStorage ppprstg);
        void Delete(ref Guid rfmtid);
        void Enum(out IEnumSTATPROPSETSTG ppenum);
        [PreserveSig]
        int Open(ref Guid rfmtid, uint grfMode, out IPropertyStorage ppprstg);
    }
}
