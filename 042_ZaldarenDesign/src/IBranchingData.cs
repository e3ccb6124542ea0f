/*
 * Branching settings for a shape: a branching type and branch guid, with Validate taking an
 * IBranchList to check against.
 */
using Zaldaren.Enums;
using System;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design;

public interface IBranchingData : IXElementCreator
{
    ShapeBranchingType BranchingType { get; set; }

    Guid BranchGuid { get; set; }

    IShape Shape { get; set; }

    void Validate(IBranchList branchList);
}
