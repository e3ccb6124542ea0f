using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Runtime;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Newtonsoft.Json;

namespace Zaldaren.Design;

/// <summary>
/// A shape that carries accessibility data, scoring data, asset use and manifest data for
/// publishing.
/// </summary>
public interface IAccessibleShape : IShape, IScoringDataProvider, IAssetUser, IManifestFeatureData
{
    /// <summary>
    /// Gets the default <see cref="eAccType"/> for this shape.
    /// </summary>
    eAccType DefaultAccType { get; }

    /// <summary>
    /// This is the shape that supplies the shape's states; it may be the shape itself.
    /// </summary>
    IAccessibleShape ShapeStateShape { get; }

    /// <summary>
    /// Gets whether or not this shape has a double-click event trigger.
    /// </summary>
    bool HasDoubleClickEventTrigger { get; }

    /// <summary>
    /// Gets whether or not this shape has a button event trigger.
    /// </summary>
    bool HasButtonEventTrigger { get; }

    /// <summary>
    /// Gets the name for alt text.
    /// </summary>
    string NameForAltText { get; }

    /// <summary>
    /// Gets the name for alt text for the language.
    /// </summary>
    string GetNameForAltTextForLanguage(ILanguage language);

    /// <summary>
    /// Assigns the accessibility.
    /// </summary>
    void AssignAccessibility(bwIAccessibility accObj);
}
