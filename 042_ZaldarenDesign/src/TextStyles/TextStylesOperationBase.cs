/*
 * Base for text-style operations that run over the project's text boxes under a progress dialog.
 * DoInitialWork must run first. It collects the text boxes on slides using the current text-style
 * collection whose text references SearchTextStyleName, adds each to the undo group and invokes
 * the optional callback. DoProgressWork then reports progress on the UI thread and passes each
 * collected box to the subclass's ProcessTextBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.ComponentModel;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Undo;

namespace Zaldaren.Design.TextStyles;

internal abstract class TextStylesOperationBase : ITextStylesProgressOperation
{
    private int textBoxCount;

    private int processedTextBoxCount;

    /// <summary>
    /// Set by DoInitialWork; DoProgressWork enumerates it, so calling DoProgressWork first would
    /// hit a null list.
    /// </summary>
    private IList<ITextBoxBase> allTextBoxes = null!;

    private readonly Action<ITextStyle, IUndoGroup>? changeStyleCallback;

    protected ITextStyle TextStyle { get; }

    protected IUndoGroup UndoGroup { get; }

    /// <summary>
    /// Style key that text must contain for its box to be selected; it defaults to the style's
    /// current unique key.
    /// </summary>
    protected virtual string SearchTextStyleName => TextStyle.UniqueKey;

    protected TextStylesOperationBase(ITextStyle textStyle, IUndoGroup undoGroup, Action<ITextStyle, IUndoGroup>? changeStyleCallback = null)
    {
        TextStyle = textStyle;
        UndoGroup = undoGroup;
        this.changeStyleCallback = changeStyleCallback;
    }

    public void DoInitialWork()
    {
        allTextBoxes = ((IProjectBase)ProjectProvider.Current).GetAllShapes().OfType<ITextBoxBase>().Where(IncludeTextBox)
            .ToList();
        textBoxCount = allTextBoxes.Count;
        // Boxes are added to the undo group before any of them is changed by ProcessTextBox.
        foreach (ITextBoxBase allTextBox in allTextBoxes)
        {
            UndoGroup.Add(allTextBox);
        }
        changeStyleCallback?.Invoke(TextStyle, UndoGroup);
    }

    public void DoProgressWork(TextStylesProgressDialog progressDialog)
    {
        ThreadHelper.AssertOnUIThread();
        UpdateProgress(progressDialog, ProgressOperation.Show, ProgressSpecified.UpperBound, null, 0);
        foreach (ITextBoxBase textBox in allTextBoxes)
        {
            // Pre-increment reports 1 for the first box processed.
            UpdateProgress(progressDialog, ProgressOperation.Progress, ProgressSpecified.Current, null, ++processedTextBoxCount);
            ProcessTextBox(textBox);
        }
    }

    protected abstract void ProcessTextBox(ITextBoxBase textBox);

    private bool IncludeTextBox(ITextBoxBase textBox)
    {
        // Boxes not on a slide, or on a slide whose style collection is not the current one, are
        // excluded.
        if (textBox.Slide?.TextStyles != ProjectProvider.CurrentTextStyles)
        {
            return false;
        }
        return TextBoxContainsStyle(textBox);
    }

    private bool TextBoxContainsStyle(ITextBoxBase textBox)
    {
        // A marker qualifies if either its title or its description uses the style; translations
        // are not checked here.
        if (textBox is IMarkerShape markerShape)
        {
            if (!ContainsStyle(markerShape.Title))
            {
                return ContainsStyle(markerShape.Description);
            }
            return true;
        }
        if (textBox is IMultiTextObjectShape multiTextObjectShape)
        {
            return multiTextObjectShape.TextObjects.Any((ITextObject textObject) => ContainsStyle(textObject.Text));
        }
        return ContainsStyle(textBox.Text);
    }

    private void UpdateProgress(TextStylesProgressDialog progressDialog, ProgressOperation operation, ProgressSpecified progressSpecified, string? message, int value)
    {
        ThreadHelper.AssertOnUIThread();
        // The upper bound is sent only when the UpperBound flag is set, and it is at least 1, so
        // zero matching boxes still report a bound of 1; progress-only updates send 0.
        ProgressEventArgs e = new ProgressEventArgs(this, operation, progressSpecified, message, ((progressSpecified & ProgressSpecified.UpperBound) != 0) ? Math.Max(textBoxCount, 1) : 0, value);
        progressDialog.Progress(this, e);
    }

    private bool ContainsStyle(string? text)
    {
        return DocumentStateHelper.GetStyles(text).Any((string style) => style == SearchTextStyleName);
    }
}
