/*
 * Enumerator over property descriptions in COM IEnum form: Next fetches up to celt items and
 * reports the count through pceltFetched.
 */
namespace Zaldaren.Internal.IO.Packaging.CompoundFile
{
    using Zaldaren.Internal.Interop;

    internal interface IEnumSTATPROPSTG
    {
        void Clone(out IEnumSTATPROPSTG ppenum);
        int Next(uint celt, Zaldaren.Internal.Interop.STATPROPSTG rgelt, out uint pceltFetched);
        void Reset();
        void Skip(uint celt);
    }
}
