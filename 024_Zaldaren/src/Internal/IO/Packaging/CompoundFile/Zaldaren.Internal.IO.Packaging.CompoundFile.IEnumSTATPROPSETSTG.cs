/*
 * Enumerator over property-set descriptions in COM IEnum form: Next fetches up to celt items and
 * reports the count through pceltFetched.
 */
namespace Zaldaren.Internal.IO.Packaging.CompoundFile
{
    using Zaldaren.Internal.Interop;

    internal interface IEnumSTATPROPSETSTG
    {
        void Clone(out IEnumSTATPROPSETSTG ppenum);
        int Next(uint celt, Zaldaren.Internal.Interop.STATPROPSETSTG rgelt, out uint pceltFetched);
        void Reset();
        void Skip(uint celt);
    }
}
