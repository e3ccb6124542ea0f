/*
 * Wraps one string property of a client object, found by reflection from its name, in a plain-text
 * pane so a spell checker can read, select and replace that text through IBlock. The constructor
 * reads the property once and loads it into the pane with LoadRtfOrState. Spell-check edits then
 * work on the pane's document and selection, not on the property. When the checker reports a
 * change, OnChanged copies the pane back into the property inside one undo group and then raises
 * Changed. Completed and ShowContext from the checker are passed on as the Checked and ShowContext
 * events.
 */
using IBlock = Zaldaren.Windows.Forms.Spelling.IBlock;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Design;

public sealed class GenericTextBlock : DisposableBase, IBlock
{
    private PlainTextPane textPane;
    private readonly IGenericTextBlockClient client;
    private readonly PropertyInfo property;

    public GenericTextBlock(IGenericTextBlockClient client, string propertyName)
    {
        this.client = client;

        var clientType = client.GetType();
        // GetProperty returns null when the client type has no public property with this name; the
        // Property accessor then reads as empty and ignores writes.
        property = clientType.GetProperty(propertyName);

        string propertyValue = Property;

        // set the textPane after calling Property so if an exception is thrown it is never constructed
        textPane = new PlainTextPane();
        textPane.LoadRtfOrState(propertyValue);
    }

    private string Property
    {
        get
        {
            if (property is null)
            {
                return string.Empty;
            }

            // A null value and a value that is not a string both read as the empty string.
            return property.GetValue(client, null) as string ?? string.Empty;
        }
        set
        {
            if (property is not null)
            {
                property.SetValue(client, value, null);
            }
        }
    }

    public string PropertyName => property.Name;

    public string Text => textPane.Text;

    public override string ToString()
    {
        return Text;
    }

    public event EventHandler Checked;

    private void OnChecked(EventArgs e)
    {
        Checked?.Invoke(this, e);
    }

    public event EventHandler ShowContext;

    private void OnShowContext(EventArgs e)
    {
        ShowContext?.Invoke(this, e);
    }

    public event EventHandler Changed;

    private void OnChanged(EventArgs e)
    {
        // Every write to the property below falls in this one undo step, labelled with the
        // ReplaceText resource.
        using (client.UndoManager.BeginUndoGrouping(Properties.Resources.ReplaceText, null))
        {
            try
            {
                // The format is chosen from the property's current stored value, not from the
                // pane. RTF stays RTF, document state stays state, and anything else is
                // overwritten with plain text.
                if (DocumentStateHelper.IsRtf(Property))
                {
                    Property = textPane.Rtf;
                }
                else if (DocumentStateHelper.IsDocument(Property))
                {
                    Property = textPane.Document.State;
                }
                else
                {
                    Property = textPane.Text;
                }
            }
            catch
            {
                // If the format check or the conversion throws, plain text is stored instead so
                // the edit is not lost.
                Property = textPane.Text;
            }
        }

        // Subscribers see Changed only after the property has been updated and the undo group
        // closed.
        Changed?.Invoke(this, e);
    }

    public Guid BlockGuid => client.BlockGuid;

    public string TextToSpellCheck
    {
        get => textPane.Document.State;
        set
        {
            // Assigning State replaces the whole document, so the selection is captured first and
            // restored afterwards.
            int start = 0;
            int end = 0;
            GetRange(ref start, ref end);
            textPane.Document.State = value;
            SetRange(start, end);
        }
    }

    public void GetRange(ref int start, ref int end)
    {
        ITextRange range = textPane.Document.Selection;
        start = range.Start;
        // End is exclusive. A selection starting at 4 with length 3 gives start 4 and end 7, and
        // SetRange(4, 7) selects length 3 again.
        end = range.Start + range.Length;
    }

    public void SetRange(int start, int end)
    {
        textPane.Select(start, end - start);
    }

    public void Replace(string text)
    {
        int start = 0;
        int end = 0;
        // The old bounds are restored after the replacement. Replacing a word at 4–7 with a
        // five-letter word leaves 4–7 selected, which covers only its first three letters.
        GetRange(ref start, ref end);
        textPane.Document.Selection.Text = text;
        SetRange(start, end);
    }

    public void Starting()
    {
    }

    void IBlock.ShowContext() => OnShowContext(EventArgs.Empty);

    void IBlock.Completed() => OnChecked(EventArgs.Empty);

    void IBlock.Aborted()
    {
    }

    void IBlock.Changed() => OnChanged(EventArgs.Empty);

    /// <summary>
    /// Whether the checker shows a link depends on the current project's features.
    /// </summary>
    bool IBlock.ShowLink => ProjectProvider.Current.Supports(ProjectFeature.ShowSpellCheckLinkOnShapes);

    string IBlock.Link => client is not null ? client.SpellingLink : string.Empty;

    void IBlock.LinkClicked(SpellingLinkClickedEventArgs e)
    {
        client?.SpellingLinkClicked(e);
    }

    /// <summary>
    /// The pane is disposed once and cleared, so a repeated call does not dispose it again.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (textPane is not null)
        {
            textPane.Dispose();
            textPane = null;
        }

    }

    protected override void DisposeUnmanagedResources()
    {
    }
}
