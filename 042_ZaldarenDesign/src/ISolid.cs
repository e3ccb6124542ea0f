/*
 * Solid fill defined by a single theme color, with history, serialization and data-assignment
 * support.
 */
namespace Zaldaren.Design;

public interface ISolid : Zaldaren.Runtime.Serialization.IXElementCreator, Zaldaren.Model.IHistoryData, System.Runtime.Serialization.ISerializable, Zaldaren.Model.IAssignData
{
    ThemeColor Color { get; set; }

    ISolidPrivateData PrivateData { get; }
}
