using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design;

/// <summary>
/// Holds one settable Guid, DefaultShapeGuid, for a shape state.
/// </summary>
public interface IShapeStatePrivateData
{
    Guid DefaultShapeGuid { get; set; }

}
