/*
 * Thumbnail asset for built-in slides, which have no download URL. The slide's image id is kept as
 * Md5Checksum, where CacheKeyCalculator folds it into cache keys, and reading Url throws
 * NotSupportedException.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSlideApiAsset : IApiAsset
    {
        public string Md5Checksum { get; }

        public Uri Url => throw new NotSupportedException();

        public BuiltInSlideApiAsset(string id)
        {
            this.Md5Checksum = id;
        }
    }
}
