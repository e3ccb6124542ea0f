using Zaldaren.Model.Text;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// List bullet/number appearance (<see cref="IListStyle" />). Partial updates merge onto the block's existing list
/// style when there is one.
/// </summary>
/// <remarks>
/// Assistant output for tool invocations only; do not treat JSON property order as a reliable indicator of list position.
/// </remarks>
internal sealed class TextListStyleModel
{
    /// <summary>
    /// List kind (<see cref="ListType" />; JSON <c>listType</c>). Picture bullets are not represented in JsonText v1.
    /// </summary>
    [Description("List kind (JSON: listType). Picture bullets are not represented in JsonText v1.")]
    public ListType? ListType { get; init; }

    /// <summary>
    /// Bullet or number format (<see cref="ListTypeFormat" />; JSON <c>listTypeFormat</c>), for example <c>plain</c> or
    /// <c>period</c>.
    /// </summary>
    [Description("Bullet or number format (JSON: listTypeFormat), e.g. plain, period.")]
    public ListTypeFormat? ListTypeFormat { get; init; }

    /// <summary>
    /// Unicode code point for the bullet character (JSON <c>bulletChar</c>,
    /// mapped to <see langword="char" /> on the engine model).
    /// </summary>
    [Description("Unicode code point for the bullet character (JSON: bulletChar).")]
    public int? BulletChar { get; init; }

    /// <summary>
    /// Font name for the bullet character (JSON <c>bulletFont</c>), for example <c>Arial</c> or <c>Wingdings</c>.
    /// </summary>
    [Description("Font name for the bullet character (JSON: bulletFont), e.g. Arial, Wingdings.")]
    public string? BulletFont { get; init; }

    /// <summary>
    /// Bullet or number size as percent of default (JSON <c>size</c>).
    /// </summary>
    [Description("Bullet or number size as percent of default (JSON: size).")]
    public int? Size { get; init; }

    /// <summary>
    /// List marker color as hex HTML (JSON <c>color</c>), for example <c>#333333</c>.
    /// </summary>
    [Description("List marker color as hex (JSON: color), e.g. #333333.")]
    public string? Color { get; init; }
}
