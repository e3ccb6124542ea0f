/*
 * Declares a placeholder and the read-only base properties that feed its text defaults.
 * IPlaceholder carries identity, parent links, location flags, appearance, text layout settings,
 * animations and triggers, plus reset operations and CreateShape, which returns a shape.
 * IPlaceholderBaseProperties exposes the default text settings as read-only values, with methods
 * that scale each default by a factor and AddHistory for recording a named transaction.
 */
using System.Drawing;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Drawing.Text;
using Path=System.IO.Path;
using System;
using Zaldaren.Undo;

namespace Zaldaren.Design.Shapes;

public interface IPlaceholder : IPlaceholderProperties
{
    IPlaceholderDefaults Defaults { get; }
    Guid Guid { get; }
    int Version { get; }
    string Name { get; }
    /// <summary>
    /// Settable, unlike Guid, Version, Name and Slide, so the owning thread-safe list can be
    /// replaced after construction.
    /// </summary>
    IThreadSafeList Owner { get; set; }
    ISlideBase Slide { get; }
    IShape Parent { get; }
    /// <summary>
    /// A placeholder can refer to another placeholder, and this reference is settable while Parent
    /// is read-only.
    /// </summary>
    IPlaceholder Placeholder { get; set; }
    RectangleF Location { get; }
    /// <summary>
    /// Three separate flags record whether the placeholder location, the location and the size were
    /// set by the user; Location itself is read-only here.
    /// </summary>
    bool UserPlaceholderLocation { get; set; }
    bool UserDefinedLocation { get; set; }
    bool UserDefinedSize { get; set; }
    PlaceholderType PlaceholderType { get; set; }
    string PlaceHolderSubType { get; set; }
    ThemeColor DefaultLinkColor { get; set; }
    IShapeAnimations Animations { get; }
    float Rotation { get; }
    IThemeColors ThemeColors { get; }
    IAppearance Appearance { get; }
    GdiFont DefaultFont { get; set; }
    bool Hidden { get; set; }
    bool WrapText { get; }
    bool ScrollOnOverflow { get; }
    int Index { get; }
    VerticalAlign VerticalAlign { get; }
    bool TextShadow { get; }
    int TextMarginTop { get; }
    int TextMarginRight { get; }
    int TextMarginLeft { get; }
    int TextMarginBottom { get; }
    TextDirection TextDirection { get; }
    HorizontalAlign HorizontalAlign { get; }
    Autofit Autofit { get; }
    string Text { get; }
    IShapeRenderer Renderer { get; }
    ThemeColorScheme TextColorScheme { get; }
    float DocumentScaleFactor { get; }
    ITriggerCollection Triggers { get; }
    IThemeTextStyleFactory ThemeTextStyleFactory { get; }
    /// <summary>
    /// The undo group is optional, so inline editing can be called with or without one.
    /// </summary>
    void InlineEdit(IUndoGroup undoGroup = null);

    /// <summary>
    /// Separate resets cover the whole placeholder, its text, its placeholder text, autofit and
    /// wrap text.
    /// </summary>
    void Reset();
    void ResetText();
    void ResetPlaceholderText();
    void ResetAutofit();
    void ResetWrapText();
    void MakeDirty(bool invalidate);
    bool CanInlineEdit { get; }
    /// <summary>
    /// The slide is optional and defaults to null when omitted.
    /// </summary>
    IShape CreateShape(ISlideBase slide = null);
}

/// <summary>
/// Read-only view of the default text settings in IPlaceholderProperties, without DefaultZoom or
/// any setter, adding the parent placeholder's explicit defaults, the theme text style, a layout
/// flag and scale methods.
/// </summary>
public interface IPlaceholderBaseProperties
{
    IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults { get; }
    ITextStyleRef DefaultTextStyle { get; }
    string DefaultFontName { get; }
    FontStyle DefaultFontStyle { get; }
    CapitalizationType DefaultCapitalizationType { get; }
    ThemeColor DefaultForeColor { get; }
    VerticalAlign DefaultVerticalAlign { get; }
    HorizontalAlign DefaultHorizontalAlign { get; }
    TextDirection DefaultTextDirection { get; }
    bool DefaultTextShadow { get; }
    float DefaultLineSpacing { get; }
    LineSpacingRule DefaultLineSpacingRule { get; }
    float DefaultFirstLineMargin { get; }
    float DefaultLeadingMargin { get; }
    float DefaultSpacingBefore { get; }
    float DefaultSpacingAfter { get; }
    float DocumentScaleFactor { get; }
    ITextStyle PlaceholderThemeTextStyle { get; }
    bool IsLayoutPlaceholder { get; }

    /// <summary>
    /// Font size is read through a method, with no matching property.
    /// </summary>
    float GetDefaultFontSize();

    void AddHistory(string transactionName);
    string GetDefaultFontName();
    /// <summary>
    /// Each scale method takes one float factor for its named default: font size, spacing before,
    /// spacing after, line spacing, first line margin and leading margin.
    /// </summary>
    void ScaleDefaultFontSize(float scale);
    void ScaleDefaultSpacingBefore(float scale);
    void ScaleDefaultSpacingAfter(float scale);
    void ScaleDefaultLineSpacing(float scale);
    void ScaleDefaultFirstLineMargin(float scale);
    void ScaleDefaultLeadingMargin(float scale);
}
