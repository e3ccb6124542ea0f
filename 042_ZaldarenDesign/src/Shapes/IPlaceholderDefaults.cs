/*
 * Declares a placeholder's default text settings as an object that can write itself as an XML
 * element, with a reset for each setting, a full reset and the same scale methods as the base
 * properties. ExplicitDefaults and the settable BaseProperties give two further sources of default
 * values.
 */
using System.Collections.Generic;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes;

public interface IPlaceholderDefaults : IPlaceholderProperties, IXElementCreator
{
    IExplicitPlaceholderDefaults ExplicitDefaults { get; }
    IPlaceholderBaseProperties BaseProperties { get; set; }

    void ResetDefaultAlign();
    void ResetDefaultFontName();
    void ResetDefaultFontSize();
    void ResetDefaultFontStyle();
    void ResetDefaultCapitalizationType();
    void ResetDefaultTextDirection();
    void ResetDefaultTextShadow();
    void ResetDefaultForeColor();
    void ResetDefaultHorizontalAlign();
    void ResetDefaultVerticalAlign();
    void Reset();
    string GetDefaultFontName();
    /// <summary>
    /// Live preview is bracketed by BeginLivePreview and EndLivePreview.
    /// </summary>
    void BeginLivePreview();
    void EndLivePreview();
    /// <summary>
    /// Held as a set, so each feature name appears at most once.
    /// </summary>
    ISet<string> ManifestFeatureNames { get; }
    void ScaleDefaultFontSize(float scale);
    void ScaleDefaultSpacingBefore(float scale);
    void ScaleDefaultSpacingAfter(float scale);
    void ScaleDefaultLineSpacing(float scale);
    void ScaleDefaultFirstLineMargin(float scale);
    void ScaleDefaultLeadingMargin(float scale);
}
