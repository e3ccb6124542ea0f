/*
 * Reference-counts access to one zip archive that the subclass opens. The first OpenContainer call
 * opens the archive with the password and later calls only raise the count. The Close call that
 * brings the count back to zero closes and releases the archive.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal abstract class CharacterData:ICharacterData
    {
        private readonly object lockObject = new object();
        private ZipFile zipFile;
        private int openCount;

        protected CharacterData() { }

        protected abstract ZipFile OpenZip(string password);

        public void OpenContainer(string password)
        {
            lock (lockObject)
            {
                if (zipFile == null)
                {
                    // The password is used only on the first open. While the archive is already
                    // open, passwords from later calls are ignored.
                    zipFile = OpenZip(password);
                }

                openCount++;
            }
        }

        /// <summary>
        /// Must be called between OpenContainer and Close. Outside that window zipFile is null.
        /// </summary>
        public Stream Open(string name)
        {
            return zipFile.GetInputStream(zipFile.GetEntry(name));
        }

        public void Close()
        {
            lock (lockObject)
            {
                openCount--;

                if (openCount != 0)
                {
                    return;
                }

                zipFile.Close();
                zipFile = null;
            }
        }
    }
}
