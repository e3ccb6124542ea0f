/*
 * Mirrors COM's IRootStorage; SwitchToFile takes a file name.
 */
namespace Zaldaren.Internal.IO.Packaging.CompoundFile
{
    internal interface IRootStorage
    {
        void SwitchToFile(string pszFile);
    }
}
