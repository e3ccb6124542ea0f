using System;
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Parameters required to get the item stacks from Web API.
/// </summary>
/// <param name="ProjectId">
/// Identifies a project containing item stacks.
/// </param>
/// <param name="LastAppliedChangeRequests">
/// Dictionary containing AcceptedChanges paired with DateTime of when they were last applied to the project.
/// </param>
/// <param name="ProductVersion">
/// Version of your plugin
/// </param>
[MessagePackObject(true)]
public record GetItemStacksParameters(string ProjectId,
                                      IDictionary<string, DateTime> LastAppliedChangeRequests,
                                      string ProductVersion);
