/*
 * Implements IApiAsset with a checksum made from a new GUID as 32 hex digits, different for each
 * instance. Reading Url throws NotImplementedException.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.ViewModel
{
    internal sealed class DummyHttpAsset : IApiAsset
    {
        private readonly string md5Checksum;
        
        public string Md5Checksum
        {
            get { return md5Checksum; }
        }

        public Uri Url
        {
            get { throw new NotImplementedException(); }
        }

        public DummyHttpAsset()
        {
            md5Checksum = Guid.NewGuid().ToString("N");
        }
    }
}
