using System;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.Commands.Ribbon;

using IHyperlink = Zaldaren.Model.Text.IHyperlink;
using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Adds a hyperlink to the selected text of a text editor, or edits the one the selection is in.
/// The link is a <see cref="TextHyperlink"/> in the editor's hyperlink list whose target is a
/// hyperlink trigger in the editor's trigger list; the trigger is edited in the hyperlink dialog
/// (the trigger wizard, unless a subclass shows another one). Adding or editing is one undo step.
/// </summary>
public class RibbonHyperlinkCommand : BaseCommand
{
    protected RibbonHyperlinkCommand()
    {
    }

    public override string Text => Resources.AndHyperlinkDotDotDot;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.HyperlinkToolTip;

    /// <summary>The hyperlinks of the text being formatted; null when there is no text editor.</summary>
    protected static IHyperlinkList Hyperlinks => FormatterContext.TextEditor?.Hyperlinks;

    protected override void OnExecute(params object[] values)
    {
        ExecuteRibbonAction();
    }

    protected override void OnUpdate()
    {
        Visible = HasProject && EditingSlide;
        Enabled = Visible && Hyperlinks != null && FormatterContext.CanHyperlink;
    }

    /// <summary>Edits the link under the selection of the current text editor, or adds one.</summary>
    protected virtual void ExecuteRibbonAction()
    {
        var textEditor = FormatterContext.TextEditor;
        if (textEditor != null)
        {
            AddEditHyperlink(textEditor);
        }
    }

    /// <summary>Adds a new hyperlink to the selected text of the current text editor.</summary>
    protected void AddNewHyperlink()
    {
        var textEditor = FormatterContext.TextEditor;
        if (textEditor != null)
        {
            NewHyperlink(textEditor, textEditor.TriggerProvider);
        }
    }

    /// <summary>
    /// Edits the hyperlink the editor's selection is in; with none there, adds a new one to the
    /// selected text.
    /// </summary>
    public void AddEditHyperlink(ITextEditor textEditor)
    {
        if (textEditor?.Hyperlinks == null || textEditor.Triggers == null)
        {
            return;
        }

        var linkId = textEditor.Control.Document.Selection.LinkId;
        if (linkId.HasValue && linkId.Value != Guid.Empty && textEditor.Hyperlinks[linkId.Value] != null)
        {
            EditHyperlink(textEditor, textEditor.TriggerProvider);
        }
        else
        {
            NewHyperlink(textEditor, textEditor.TriggerProvider);
        }
    }

    /// <summary>
    /// Shows the dialog for a new link on the selected text; on OK the trigger and the link are
    /// added and the selected text becomes the link. An empty selection gets no link.
    /// </summary>
    protected void NewHyperlink(ITextEditor textEditor, ITriggerProvider triggerProvider)
    {
        if (textEditor?.Hyperlinks == null || textEditor.Triggers == null)
        {
            return;
        }

        ITextRange selection = textEditor.Control.Document.Selection;
        if (selection.Length == 0)
        {
            return;
        }

        IHyperlink hyperLink = selection.Hyperlink;
        IHyperLinkTrigger trigger = TriggerBaseCreator.CreateHyperLinkTrigger();
        trigger.LinkText = hyperLink.Text;

        if (ShowHyperlinkDialog(triggerProvider, trigger, hyperLink) != DialogResult.OK)
        {
            return;
        }

        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.InsertHyperlink))
        {
            var textBox = textEditor.Shape as ITextBox;
            if (textBox != null)
            {
                undoGroup.Add(textBox);
            }

            var link = new TextHyperlink(textEditor.Hyperlinks.NextId()) { Enabled = true, TriggerGuid = trigger.Guid };
            textEditor.Triggers.Add(trigger);
            textEditor.Hyperlinks.Add(link);

            // The selection is read again: the dialog may have changed the link text.
            selection = textEditor.Control.Document.Selection;
            textEditor.SetHyperlink(link.Id, hyperLink.Text, selection.Text, selection.Start, selection.Length);

            if (textBox != null)
            {
                textBox.EditText = textEditor.Control.Document.State;
            }
        }

        triggerProvider?.NotifyTriggerChange();
    }

    /// <summary>
    /// Shows the dialog for the link the selection is in; a link whose trigger is gone gets a new
    /// one. The link, its trigger and the shape are recorded for undo before the dialog changes them.
    /// </summary>
    protected void EditHyperlink(ITextEditor textEditor, ITriggerProvider triggerProvider)
    {
        if (textEditor?.Hyperlinks == null || textEditor.Triggers == null)
        {
            return;
        }

        ITextRange selection = textEditor.Control.Document.Selection;
        var linkId = selection.LinkId;
        var link = linkId.HasValue ? textEditor.Hyperlinks[linkId.Value] : null;
        if (link == null)
        {
            return;
        }

        IHyperlink hyperLink = selection.Hyperlink;

        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.EditHyperlink))
        {
            var textBox = textEditor.Shape as ITextBox;
            if (textBox != null)
            {
                undoGroup.Add(textBox);
            }

            undoGroup.Add(link);

            var trigger = textEditor.Triggers.Find(link.TriggerGuid) as IHyperLinkTrigger;
            if (trigger == null)
            {
                trigger = TriggerBaseCreator.CreateHyperLinkTrigger();
                textEditor.Triggers.Add(trigger);
                link.TriggerGuid = trigger.Guid;
            }
            else
            {
                undoGroup.Add(trigger);
            }

            trigger.LinkText = hyperLink.Text;

            if (ShowHyperlinkDialog(triggerProvider, trigger, hyperLink) == DialogResult.OK && textBox != null)
            {
                textBox.EditText = textEditor.Control.Document.State;
            }
        }

        triggerProvider?.NotifyTriggerChange();
    }

    /// <summary>
    /// Lets the user set the link's target; OK keeps the link. The trigger wizard does it here.
    /// </summary>
    protected virtual DialogResult ShowHyperlinkDialog(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, IHyperlink hyperLink)
    {
        return ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchHyperlink(triggerProvider, hyperlinkTrigger, hyperLink)
            ? DialogResult.OK
            : DialogResult.Cancel;
    }
}
