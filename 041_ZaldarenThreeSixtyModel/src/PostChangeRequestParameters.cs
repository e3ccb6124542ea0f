using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Parameters required to mark the given changes as accepted.
/// </summary>
/// <param name="SourceProjectId">
/// Identifies a project containing change requests.
/// </param>
///
/// <param name="AcceptedChanges">
/// List of representative glossary unit IDs that the user has accepted changes to.
/// (Representative means the glossary unit that changed the other ones have been consolidated into)
/// </param>
/// <param name="ProductVersion">
/// Version of your plugin
/// </param>
[MessagePackObject(true)]
public record PostChangeRequestParameters(string SourceProjectId, IEnumerable<string> AcceptedChanges,
                                          string ProductVersion);
