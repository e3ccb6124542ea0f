using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Triggers;

// Defines a data structure that enables extension of actions with more complex data such as references and enumerations.
public interface ICustomActionData : IXElementCreator
{
    /// <summary>
    /// Referenced object; ReplaceGuidFast swaps this value when GUIDs are remapped.
    /// </summary>
    Guid Guid { get; set; }

    /// <summary>
    /// Free-form text payload for the action.
    /// </summary>
    string StringData { get; set; }

    bool BoolData { get; set; }

    /// <summary>
    /// Name of the enum value carried by this data.
    /// </summary>
    string EnumName { get; set; }

    /// <summary>
    /// True when the object holds no data.
    /// </summary>
    bool IsEmpty { get; }
    
    /// <summary>
    /// Replaces a GUID inside this data object.
    /// </summary>
    /// <param name="oldGuid">The old guid.</param>
    /// <param name="newGuid">The new guid.</param>
    void ReplaceGuidFast(Guid oldGuid, Guid newGuid);
}
