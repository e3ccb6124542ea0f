/*
 * Two-item combo box, Automatic and None, that shows and sets whether media is compressed on
 * publish. Setting CompressOnPublish, or a user selection, goes through SetCheckedItem, which
 * selects and checks the matching item and unchecks the other. A user selection also raises
 * MediaCompressionSelected with true for Automatic and false for None. Both paths do nothing when
 * IsValidShape is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Utility;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class MediaCompressionComboBox : RibbonComboBox
{
    bool compressOnPublish;        
    GalleryButton automaticItem;
    GalleryButton noneItem;

    /// <summary>
    /// Minimum size and padding shared by both option buttons.
    /// </summary>
    static readonly Size ButtonMinimumSize = new Size(150, 13);
    static readonly WidgetEdges ButtonWidgetEdges = new WidgetEdges(2, 1, 2, 1);

    public event EventHandler<TypedEventArgs<bool>> MediaCompressionSelected;        

    public bool CompressOnPublish
    {
        get { return compressOnPublish; }
        set
        {
            this.compressOnPublish = value;
            UpdateSelection();
        }
    }

    GalleryButton AutomaticItem
    {
        // Created on first use and reused afterwards, so comparisons by reference against
        // SelectedItem stay valid.
        get { return automaticItem ?? (automaticItem = CreateAutomaticButton()); }
    }

    GalleryButton NoneItem
    {
        get { return noneItem ?? (noneItem = CreateNoneButton()); }
    }

    static bool IsValidShape
    {
        // Returns false whenever there is no current slide base, which turns selection syncing and
        // notification into no-ops.
        get { return ProjectProvider.CurrentSlideBase != null && (ProjectProvider.CurrentSlideBase != null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count == 1); }
    }

    public MediaCompressionComboBox()
    {
        // The display size is 145 by 22, while MeasureCore always reports 90 by 22.
        DisplaySize = new Size(145, 22);

        LoadItems();
    }

    void LoadItems()
    {
        Items.Clear();

        // Order matters because might create dependency issues.
        Items.Add(AutomaticItem);
        Items.Add(NoneItem);

        // 17 pixels per item plus 4: two items give a 155 by 38 drop-down.
        DropDownSize = new Size(155, Items.Count * 17 + 4);
        SelectedItem = Items[0];
    }

    static GalleryButton CreateAutomaticButton()
    {
        return new GalleryButton(Properties.Resources.RibbonVideoCompressionAutomaticText)
        {
            MinimumSize = ButtonMinimumSize,
            Padding = ButtonWidgetEdges
        };
    }

    static GalleryButton CreateNoneButton()
    {
        return new GalleryButton(Properties.Resources.RibbonVideoCompressionNoneText)
        {
            MinimumSize = ButtonMinimumSize,
            Padding = ButtonWidgetEdges
        };
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    void OnMediaCompressionChanged(TypedEventArgs<bool> e)
    {
        MediaCompressionSelected?.Invoke(null, e);
    }

    void NotifyMediaCompressionChanged(bool compressOnPublish)
    {
        // Storing the value through the property also re-syncs the selected and checked items
        // before subscribers hear of the change.
        this.CompressOnPublish = compressOnPublish;
        OnMediaCompressionChanged(new TypedEventArgs<bool>(compressOnPublish));                
    }

    public void UpdateSelection()
    {
        SetCheckedItem();
    }

    void SetCheckedItem()
    {
        // Without a current slide, both the selection and the check marks are left as they are.
        if (!IsValidShape) return;

        if (CompressOnPublish)
        {
            // Safe to set an item as selected with the setter, since the selection
            // is de-synchronized with the actual properties of the shape.
            SelectedItem = AutomaticItem;
            AutomaticItem.Checked = true;
            NoneItem.Checked = false;
        }
        else
        {
            SelectedItem = NoneItem;
            NoneItem.Checked = true;
            AutomaticItem.Checked = false;
        }
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return new Size(90, 22);
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        // On project closed do not do anything.
        if (!IsValidShape) return;

        if (SelectedItem is not null)
        {
            // Automatic maps to true and any other selected item to false; a null selection raises
            // nothing.
            NotifyMediaCompressionChanged(SelectedItem == AutomaticItem);
        }

        // If we reached this point, we still have to
        // make sure that the automatic button is actually
        // being selected. If not we need to restore its
        // appearance and behavior.                
        SetCheckedItem();
    }        
}
