/*
 * Serializable snapshot of an API asset's checksum and URL, copied once from any IApiAsset in the
 * internal constructor. Private setters keep both values fixed afterward.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model.Internal
{
    [Serializable]
    public class ApiAsset : SerializableBase, Zaldaren.ThreeSixty.Model.IApiAsset
    {
        #region Properties
        public string Md5Checksum { get; private set; }
        public Uri Url { get; private set; }
        #endregion

        #region Constructors
        internal ApiAsset(Zaldaren.ThreeSixty.Model.IApiAsset apiAsset)
        {
            Md5Checksum = apiAsset.Md5Checksum;
            Url = apiAsset.Url;
        }

        /// <summary>
        /// Deserialization path that hands info and context to SerializableBase.
        /// </summary>
        protected ApiAsset(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion
    }
}
