/*
 * Creates YurlUploaderWrapper instances for the given base address, key prefix, upload timeout and
 * log.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;

    using JetBrains.Annotations;

    using YurlDotNet;

    internal sealed class YurlUploaderFactory : IYurlUploaderFactory
    {
        /// <summary>
        /// A new wrapper, and so a new YurlUploader, is created on every call.
        /// </summary>
        public IYurlUploader Create([NotNull] [NotEmpty] Uri baseAddress, string keyPrefix, TimeSpan uploadTimeout, ILog log)
        {
            return new YurlUploaderWrapper(baseAddress, keyPrefix, uploadTimeout, log);
        }
    }
}
