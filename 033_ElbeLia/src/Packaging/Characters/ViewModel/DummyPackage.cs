/*
 * Implements IPackage with an empty checksum. Reading Url, IsProtected or FileSizeBytes throws
 * NotImplementedException, so only Md5Checksum can be read without an exception.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class DummyPackage : IPackage
    {
        public string Md5Checksum
        {
            get { return string.Empty; }
        }

        public Uri Url
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsProtected
        {
            get { throw new NotImplementedException(); }
        }

        public ulong FileSizeBytes
        {
            get { throw new NotImplementedException(); }
        }
    }
}
