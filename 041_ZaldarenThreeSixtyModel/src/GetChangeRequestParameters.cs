using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Parameters required to obtain change requests from Web API.
/// </summary>
/// <param name="SourceProjectId">
/// Identifies a source project containing change requests.
/// </param>
/// <param name="LanguageCode">
/// Language code to filter change requests by.
/// </param>
/// <param name="After">
/// Point in time after which change requests are obtained.
/// </param>
/// <param name="ProductVersion">
/// Version of your plugin
/// </param>
[MessagePackObject(true)]
public record GetChangeRequestParameters(string SourceProjectId, string LanguageCode, DateTime After,
                                         string ProductVersion);
