/*
 * Creates an uploader bound to a base address, key prefix, upload timeout and log.
 */
using System;
using YurlDotNet;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IYurlUploaderFactory
    {
        IYurlUploader Create(Uri baseAddress, string keyPrefix, TimeSpan uploadTimeout, ILog log);
    }
}
