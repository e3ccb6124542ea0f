/*
 * Defines slide master strip modes and zoom-pan view modes with localized descriptions.
 */
using Zaldaren.Attributes;

namespace ElbeLia.Controls;

public enum SlideMasterStripMode
{
    Master,
    Content,
    Feedback
};

[LocalizableDescription(typeof(ZoomPanViewModesInfo))]
public enum ZoomPanViewModes
{
    Wysiwyg,
    LightBox
};
