/*
 * Renames the single motion path selected on the stage through a ribbon text box. OnUpdate
 * remembers which path was shown last, so text still in the box is saved to that path before the
 * box is refilled for the new selection. Leaving the box saves as well. A dirty flag, set by
 * ordinary key presses and cleared on every refill, decides whether anything is written. A name
 * already used by another motion path on the same shape is refused with a warning, and undo or
 * redo messages refill the box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a ribbon widget command whose text box renames the motion path currently selected in the stage.
/// </summary>
public sealed class RibbonShapeMotionPathName : RibbonAnimationBase, IRibbonWidgetCommand
{
    internal RibbonShapeMotionPathName()
    {
        this.Image = StockResources.GetSharedImage(StockImages.TextEditorCaption);

        // Refills the box after undo or redo so it shows the current name instead of stale text;
        // the subscription is disposed with the command.
        this.undoSubscription = ApplicationDispatcher.Messages.Observe(new[] { typeof(AfterUndo), typeof(AfterRedo) })
            .Subscribe(_ => this.UpdateTextBox());
    }
    #region Properties

    /// <summary>
    /// Returns the Text of the control.
    /// </summary>
    public override string Text => Resources.RibbonShapeMotionPathNameText;

    /// <summary>
    /// Gets the tooltip title.
    /// </summary>
    /// <value>The tooltip title.</value>
    public override string ToolTipTitle => Resources.RibbonShapeMotionPathNameToolTipTitle;

    #endregion

    #region IRibbonWidgetCommand Members

    public WidgetBase Widget => this.TextBox;

    private readonly IDisposable undoSubscription;
    private RibbonTextEntry textBox;
    /// <summary>
    /// The path shown at the previous update, used to save pending text onto it once the selection
    /// has moved to another path.
    /// </summary>
    private Shapes.MotionPaths.IMotionPath lastSelectedPath;
    /// <summary>
    /// Set by any key other than Enter or Tab; without it, refreshes and focus changes would
    /// rewrite names nobody edited.
    /// </summary>
    private bool isTextBoxDirty;

    /// <summary>
    /// Built on first read with a fixed width of 85, and double-click selects all of its text.
    /// </summary>
    private RibbonTextEntry TextBox
    {
        get
        {
            if (this.textBox is not null) return this.textBox;
            this.textBox = new RibbonTextEntry { Command = this };
            this.textBox.TextBox.Size = new System.Drawing.Size(85, this.textBox.TextBox.Height);
            this.textBox.TextBox.Leave += this.TextBox_Leave;
            this.textBox.TextBox.KeyDown += this.TextBox_KeyDown;
            this.textBox.TextBox.MouseDoubleClick += (_, __) => this.textBox.TextBox.SelectAll();

            return this.textBox;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing) return;

        // The subscription is disposed only on explicit disposal.
        this.undoSubscription.Dispose();

        if (this.textBox is null) return;
        this.textBox.Dispose();
        this.textBox = null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Renaming needs exactly one selected path; zero or several disable the command.
        this.Enabled = AnimationContext.MotionPaths.Count == 1;

        // Need to save the name
        if (!string.IsNullOrEmpty(this.TextBox.TextBoxText) && this.Enabled &&
            this.lastSelectedPath != AnimationContext.MotionPaths[0])
            this.PersistName(this.lastSelectedPath);

        // Remembers the path now shown, or null when not exactly one path is selected.
        this.lastSelectedPath = this.Enabled ? AnimationContext.MotionPaths[0] : null;
        this.UpdateTextBox();
    }

    protected override void OnExecute(params object[] values) { }

    private void UpdateTextBox()
    {
        // Shows the name only for a single selection, otherwise empty. Clearing the flag means a
        // refill never counts as an edit.
        this.TextBox.TextBoxText = AnimationContext.MotionPaths.Count == 1
            ? AnimationContext.MotionPaths[0].Name
            : string.Empty;
        this.isTextBoxDirty = false;
    }

    #endregion

    
    #region Methods

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter hands focus to the slide view, which leaves the box and so reaches TextBox_Leave.
        // Tab leaves the flag untouched, and any other key marks the text as edited.
        switch (e.KeyCode)
        {
            case Keys.Enter:
                SlideView.Focus();
                return;
            case Keys.Tab:
                break;
            default:
                this.isTextBoxDirty = true;
                break;
        }
    }

    /// <summary>
    /// Refuses the text if another motion path on the same shape already carries it. The comparison
    /// is exact string equality, so "Path 1" and "path 1" do not clash.
    /// </summary>
    private bool Validate(Shapes.MotionPaths.IMotionPath currentMotionPath)
    {
        if (currentMotionPath.Shape.Animations.MotionPaths.Any(motionPath =>
                motionPath.Name == this.TextBox.TextBoxText && motionPath != currentMotionPath))
        {
            MessageBoxEx.ShowWarning(string.Format(Resources.ShapeAlreadyHasAMotionPath, this.TextBox.TextBoxText));
            return false;
        }

        return true;
    }

    private void TextBox_Leave(object sender, EventArgs e)
    {
        // Saves only with exactly one selected path and outside updates or suspension.
        if (IsUpdating || Suspended || AnimationContext.MotionPaths.Count != 1) return;
        this.PersistName();
    }

    /// <summary>
    /// onPath is the previous selection passed from OnUpdate; null falls back to the current single
    /// path. The undo group opens even when nothing ends up changed.
    /// </summary>
    private void PersistName(Shapes.MotionPaths.IMotionPath onPath = null)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RenameCommandTransactionName))
        {
            Shapes.MotionPaths.IMotionPath motionPath = onPath ?? AnimationContext.MotionPaths[0];
            // Writes only when the text was edited and differs from the path's current name.
            if (this.isTextBoxDirty && motionPath.Name != this.TextBox.TextBoxText)
            {
                if (this.Validate(motionPath))
                {
                    ((IShape)motionPath).Name = this.TextBox.TextBoxText;
                }
                else
                {
                    // On refusal the box reverts to the path's existing name.
                    this.TextBox.TextBoxText = motionPath.Name;
                }
            }
        }
    }

    #endregion
}
