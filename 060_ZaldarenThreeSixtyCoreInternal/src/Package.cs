/*
 * A package asset from the API whose FileSize must be present in JSON and is exposed to IPackage
 * as FileSizeBytes.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;
using IPackage = Zaldaren.ThreeSixty.Model.IPackage;

namespace Zaldaren.ThreeSixty.Core.Internal;

public sealed class Package : ApiAsset, IPackage
{
    [JsonProperty(Required = Required.Always)]
    public UInt64 FileSize { get; set; }

    UInt64 IPackage.FileSizeBytes => this.FileSize;
}
