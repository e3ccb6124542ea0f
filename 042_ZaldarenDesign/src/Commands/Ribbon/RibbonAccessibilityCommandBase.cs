/*
 * Base for accessibility ribbon commands that act on one shape: the formatter context's only
 * shape, or none when zero or several are selected. Commands refresh on slide, history, selection
 * and language events. They also refresh on closed-captions change messages for that shape's
 * asset. The message subscription is released on dispose.
 */
using System;
using System.Reactive.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public abstract class RibbonAccessibilityCommandBase : BaseCommand
{
    private IDisposable closedCaptionsSubscription;

    protected RibbonAccessibilityCommandBase()
    {
        Events = ProjectEvent.CurrentSlideChanged | 
                 ProjectEvent.HistoryChanged | 
                 ProjectEvent.ShapeSelectionChanged |
                 ProjectEvent.CurrentLanguageChanged;

        closedCaptionsSubscription = Messages.ObserveOnCurrent<AssetMessages.ClosedCaptionsChanged>().Subscribe(message =>
        {
            // Messages about other assets are ignored, so caption edits elsewhere do not refresh
            // this command.
            if (AccessibleShape?.Asset == message.Asset)
            {
                Update();
            }
        });
    }

    /// <summary>
    /// Example: with two shapes selected this is null, which disables derived commands that keep
    /// this base update.
    /// </summary>
    protected IShape AccessibleShape => FormatterContext.Shapes.Count == 1 ? FormatterContext.Shapes[0] : null;

    protected override void OnUpdate()
    {
        Enabled = AccessibleShape is not null;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            closedCaptionsSubscription?.Dispose();
            closedCaptionsSubscription = null;
        }
    }
}
