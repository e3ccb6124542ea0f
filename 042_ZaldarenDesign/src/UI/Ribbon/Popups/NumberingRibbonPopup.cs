using System.ComponentModel;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.Properties;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;



/// <summary>
/// Dropdown showing either bullet glyphs or numbering formats, fixed by the constructor flag. The
/// first entry is always the "no numbering" item.
/// </summary>
public sealed class NumberingRibbonPopup : RibbonPopup
{
    private readonly bool showBullets;
    private RibbonPopupGallery gallery;

    private void InitializeComponent()
    {
        gallery = new();
        Items.Add(gallery);
        gallery.ViewportSize = new(253, 253);
        ResizableGallery = gallery;
        ResizeType = PopupResizeType.Width;
        gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.None, NumberingStyle.EncloseInParenthesis)));
        if (showBullets)
        {
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('•', MetroTheme.Fontname)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('¡', "Wingdings")));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('§', "Wingdings")));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('q', "Wingdings")));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('v', "Wingdings")));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('Ø', "Wingdings")));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new('ü', "Wingdings")));
        }
        else
        {
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.Arabic, NumberingStyle.RightParenthesis)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.Arabic)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.Lowercase, NumberingStyle.RightParenthesis)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.Uppercase, NumberingStyle.RightParenthesis)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.UppercaseRoman)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.UppercaseRoman, NumberingStyle.RightParenthesis)));
            gallery.Items.Add(new NumberingFormatGalleryButton(this, new(Numbering.LowercaseRoman, NumberingStyle.RightParenthesis)));
        }
        var header = new RibbonMenu();
        var dialogLauncher = new RibbonMenuItem(Properties.Resources.BulletsAndNumberingDotDotDot)
        {
            Image = StockResources.GetSharedImage(StockImages.Settings16),
            ToolTip = new(Properties.Resources.NumberingSettings)
        };
        dialogLauncher.Activate += (s, e) =>
        {
            try
            {
                MainFormBase.Current.SetRibbonPopUpOpen(true);
                NumberingDialog.Show(FormatterContext.TextEditor);
                Zaldaren.Design.Commands.BaseCommand.Stage?.ReFocusNotesPaneIfNeeded();
            }
            finally
            {
                MainFormBase.Current.SetRibbonPopUpOpen(false);
            }
        };
        header.Items.Add(dialogLauncher);
        Items.Add(header);
    }

    public RibbonPopupGallery Gallery => gallery;

    public event NumberingFormatEventHandler NumberingFormatSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnNumberingFormatSelected(NumberingFormatEventArgs e)
    {
        NumberingFormatSelected?.Invoke(null, e);
    }

    internal void NotifyNumberingFormatSelected(NumberingFormat numberingFormat)
    {
        OnNumberingFormatSelected(new(numberingFormat));
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        // Check marks are recomputed on every open so they follow the current text selection.
        PopulateGallery();
    }

    public void PopulateGallery()
    {
        // A null direction from the context counts as left-to-right.
        var rightToLeft = FormatterContext.RightToLeft.GetValueOrDefault();
        var numberingFormat = FormatterContext.NumberingFormat;
        // The cast holds because InitializeComponent adds only numbering buttons to this gallery.
        foreach (NumberingFormatGalleryButton item in gallery.Items)
        {
            // Bullet items match on glyph, numbering items on style. The other field is not
            // compared.
            if (showBullets)
                item.Checked = (item.NumberingFormat.Numbering == numberingFormat.Numbering) && (item.NumberingFormat.BulletChar == numberingFormat.BulletChar);
            else
                item.Checked = (item.NumberingFormat.Numbering == numberingFormat.Numbering) && (item.NumberingFormat.NumberingStyle == numberingFormat.NumberingStyle);
            item.RightToLeftDirection = rightToLeft;

        }
    }

    /// <summary>
    /// showBullets must be set before InitializeComponent, since it decides which items get built.
    /// </summary>
    public NumberingRibbonPopup(bool showBullets = false)
    {
        this.showBullets = showBullets;
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && gallery != null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }
}
