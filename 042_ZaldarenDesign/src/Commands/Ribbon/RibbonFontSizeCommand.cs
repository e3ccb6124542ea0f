/*
 * Connects a ribbon font size combo box to the current formatting context. The combo box is
 * created lazily on first use of FontSizeComboBox or Widget. It is given a private editor that
 * writes a chosen size to FormatterContext inside an undo group, or applies it to a text box on
 * the stage through inline editing. OnUpdate copies the context's current size back into the combo
 * box, and Dispose releases it.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonFontSizeCommand : RibbonFontBaseCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Stays null until FontSizeComboBox is first read, and Dispose sets it back to null.
    /// </summary>
    private RibbonFontSizeComboBox? fontsizecombobox = null;

    public RibbonFontSizeCommand()
    {
        QuickAccessKey = "FS";
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RibbonFontSizeCommandToolTipTitle; }
    }

    protected override void OnExecute(params object[] values)
    { }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if( fontsizecombobox != null )
        {
            // BeginUpdate and EndUpdate wrap the refresh in try/finally, so EndUpdate still runs
            // on the early return for a disabled command.
            fontsizecombobox.BeginUpdate();
            try
            {
                if( !Enabled )
                {
                    fontsizecombobox.SelectedItem = null;
                    return;
                }

                // GetValueOrDefault turns a null context size into 0 before it reaches the combo
                // box.
                fontsizecombobox.FontSize = FormatterContext.FontSize.GetValueOrDefault();
            }
            finally
            {
                fontsizecombobox.EndUpdate();
            }
        }
    }

    public RibbonFontSizeComboBox FontSizeComboBox
    {
        // Created once and then cached; Widget returns this same instance.
        get { return fontsizecombobox ??= CreateFontSizeComboBox(); }
    }

    /// <summary>
    /// Creates font size combo box for this command.
    /// </summary>
    private RibbonFontSizeComboBox CreateFontSizeComboBox()
    {
        return new RibbonFontSizeComboBox(new FormatterContextFontSizeEditor())
        {
            Command = this
        };
    }

    /// <summary>
    /// Gets the <see cref="T:Zaldaren.Ribbon.Items.ToolStripItem" /> that allows the command to be invoked from the
    /// <see cref="F:Zaldaren.Ribbon.RibbonButtons.QuickAccessToolbar" />, 
    /// contextual tabs, or ribbon tabs for this command.
    /// </summary>
    public WidgetBase Widget
    {
        get { return FontSizeComboBox; }
    }

    private sealed class FormatterContextFontSizeEditor : IFontSizeEditor
    {
        public void UpdateFontSize(float fontSize)
        {
            // Verify.
            if( fontSize != FormatterContext.FontSize )
            {
                // The undo group opens only for a changed size, so picking the current size adds
                // no undo entry.
                using( ProjectFile.Current.UndoManager.BeginUndoGrouping( Properties.Resources.FontSize, null ) )
                {
                    FormatterContext.FontSize = fontSize;
                }
            }
        }

        public bool CheckIfNeedInlineEdit( float fontSize )
        {
            // The callback first sets the text box's default font size, then inline edits its
            // selection to the same size; the stage's answer is returned unchanged.
            return Stage.CheckIfNeedInlineEdit( textBox =>
            {
                ( (IShape)textBox ).Appearance.SetDefaultFontSize( fontSize );

                ( (IShape)textBox ).InlineEdit( editor =>
                {
                    editor.Selection.Font.Size = fontSize;
                }, null );
            } );
        }

        public void OnReturnKeyDown( float fontSize )
        {
            // When no inline edit is needed, focus moves to the text editor's control, but only if
            // the editor and its control exist and the control can take focus.
            if( !CheckIfNeedInlineEdit( fontSize ) )
            {
                if( FormatterContext.TextEditor is { Control.Control : { CanFocus : true } } textEditor )
                    textEditor.Control.Control.Focus();
            }
        }
    }

    /// <summary>
    /// Releases the resources that are used by the object.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
        // After the base cleanup the combo box is disposed and the field is cleared, so OnUpdate
        // no longer touches it.
        base.Dispose( disposing );

        if( disposing && fontsizecombobox != null )
        {
            fontsizecombobox.Dispose();
            fontsizecombobox = null;
        }
    }
}
