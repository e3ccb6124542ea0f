/*
 * Serializable, history-tracked pattern fill described by a pattern type plus foreground and
 * background theme colors.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IPatternFill : IXElementCreator, IHistoryData, ISerializable, IAssignData
{
    #region properties
    PatternType PatternType { get; set; }

    ThemeColor ForeColor { get; set; }

    ThemeColor BackColor { get; set; }

    #endregion
}
