/*
 * Opens the properties of the current slide's selected time manager through the base
 * TimeManagerPropertiesCommand. It is visible only while editing a slide rather than a shape
 * state, in the normal view, with no shapes being formatted.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Timeline.Model;
using Zaldaren.Design;

namespace ElbeLia.Commands;

public sealed class SlideBasePropertiesCommand : TimeManagerPropertiesCommand
{
    private SlideBasePropertiesCommand()
    {
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.PropertiesDotDotDot; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        // The cast throws if the current slide base is not an ITimeManagerCollectionItem.
        base.OnExecute(((ITimeManagerCollectionItem)ProjectProvider.CurrentSlideBase).TimeManagerController.SelectedTimeManager);
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = EditingSlide && !EditingShapeState && View == Zaldaren.Enums.ValueView.NormalView && FormatterContext.Shapes.Count == 0;
        Enabled = true;
    }
}
