/*
 * Defines the slide view modes and two combo choices with localized descriptions: whether answers
 * shuffle, and whether a question can be skipped.
 */
using Zaldaren.Attributes;

namespace ElbeLia.Forms.FormView;

public enum SlideViewMode
{
    Slide,
    Form,
    ThreeSixtyDegreeMediaEditor,
    None,
    ThreeSixtyDegreeMediaPreview
}

[LocalizableDescription(typeof(ShuffleComboItemInfo))]
internal enum ShuffleComboItem
{
    None,
    Answers
}

[LocalizableDescription(typeof(RequireComboItemInfo))]
internal enum RequireComboItem
{
    CanSkip,
    Required
}
