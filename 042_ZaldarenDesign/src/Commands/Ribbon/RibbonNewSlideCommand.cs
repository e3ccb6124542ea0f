/*
 * Creates a slide from a layout, either when the command runs with an optional layout argument or
 * when the user picks one in its layout popup. OnExecute turns the argument into a layout, asks
 * GetSlideInsertion for a slide inside one undo group and makes the result the current slide. The
 * popup is built the first time Popup is read and is wired to LayoutSelected. Picking a layout
 * commits the slide view and passes the layout to the base Execute in its own undo group. Dispose
 * releases the popup after the base class.
 */
using System.Linq;
using Zaldaren.Resources.Properties;
using static Zaldaren.Design.Slides;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that creates a new slide.
/// </summary>
public class RibbonNewSlideCommand : NewSlideCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Cached popup; null until Popup is first read, and null again after Dispose.
    /// </summary>
    private LayoutRibbonPopup popup;

    /// <inheritdoc />
    protected RibbonNewSlideCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.NewLineSlide16);
        // Starts disabled; OnUpdate keeps the inherited enablement and only forces Visible on.
        Enabled = false;
        QuickAccessKey = "I";
    }

    /// <inheritdoc />
    public override string Text => Resources.NewNewLineSlide;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.NewSlideToolTip;

    /// <inheritdoc />
    protected override string TransactionName => Resources.NewSlideUndo;

    /// <inheritdoc />
    public virtual IRibbonPopup Popup => popup ?? (popup = CreateNewPopup());

    /// <summary>
    /// Creates a new instance of the <see cref="LayoutRibbonPopup"/> class.
    /// </summary>
    public LayoutRibbonPopup CreateNewPopup()
    {
        var popup = CreatePopup();
        // Subscribing here, not in CreatePopup, means a subclass that overrides CreatePopup still
        // gets its layout picks routed to this command.
        popup.LayoutSelected += popup_LayoutSelected;
        return popup;
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        ILayout layout = null;
        // SingleOrDefault gives null for no arguments and throws for more than one; a value that
        // is not an ILayout becomes a null layout through the cast.
        var value = values.SingleOrDefault();
        if (value != null)
            layout = value as ILayout;

        using (UndoManager.BeginUndoGrouping(TransactionName, null))
        {
            // A null result leaves the current slide as it was.
            var newSlide = GetSlideInsertion(layout);
            if (newSlide != null)
                ProjectProvider.CurrentSlide = newSlide;
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = true;
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }

    #region Virtual Methods

    /// <summary>
    /// Creates a new instance of the <see cref="LayoutRibbonPopup"/> class.
    /// </summary>
    protected virtual LayoutRibbonPopup CreatePopup()
    {
        return new LayoutRibbonPopup();
    }

    #endregion

    #region Event Handlers

    private void popup_LayoutSelected(object sender, LayoutEventArgs e)
    {
        // Pending edits in the slide view are committed before the undo group for the new slide
        // opens.
        SlideView.Commit();
        using (UndoManager.BeginUndoGrouping(TransactionName, null))
            base.Execute(e.Layout);
    }

    #endregion
}
