/*
 * Lists hotspot creation modes: none, oval, rectangle, or freeform.
 */
namespace ElbeLia.Forms.FormView.QuestionControls;

public enum HotspotCreateMode
{
    None,

    Oval,

    Rectangle,

    Freeform
}
