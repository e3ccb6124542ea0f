/*
 * Shows the shadow presets in a ribbon popup gallery, grouped under headings, and raises
 * ShadowSelected when a preset is chosen. Each time the popup opens, OnBeforePopup builds the
 * gallery if it is still empty. It then sets each button's enabled state and Current flag from the
 * formatter context. The context comes from the constructor and can be swapped with
 * SetFormatterContext. PopulatePopup needs it to be non-null, while GetAppearance falls back to
 * the shape's own appearance without it. The popup owns the gallery and disposes it along with
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ShadowRibbonPopup : RibbonContextPopup, ILivePreviewAppearanceProvider
{
    private RibbonPopupGallery gallery;
    private IFormatterContext formatterContext;

    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery();
        this.Items.Add(this.gallery);
        this.gallery.ViewportSize = new Size(168, 588);
        this.ResizableGallery = this.gallery;
        this.ResizeType = PopupResizeType.None;
    }

    public RibbonPopupGallery Gallery => this.gallery;

    public event ShadowEventHandler ShadowSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnShadowSelected(ShadowEventArgs e)
    {
        // The sender is always null, so handlers must read the preset from the event args.
        ShadowSelected?.Invoke(null, e);
    }

    internal void NotifyShadowSelected(ShadowPreset shadowPreset)
    {
        // Internal, so only code in this assembly can raise ShadowSelected.
        OnShadowSelected(new ShadowEventArgs(shadowPreset));
    }

    public void PopulatePopup()
    {
        // This fills the gallery only on the first call, so later calls just refresh the button
        // state below.
        this.PopulateShadows();

        ShadowPreset currentPreset = formatterContext.ShadowPreset;

        // The flag is false only when support is BoolState.False, so these buttons are enabled
        // unless no selected shape supports perspective shadows.
        bool perspectiveShadowEnabled = formatterContext.SupportsEffect(VisualEffect.PerspectiveShadow) != BoolState.False;

        // Only the first button whose preset equals the current one is marked Current. Any later
        // button with the same preset, and every other button, is cleared.
        bool currentSelected = false;

        foreach (WidgetBase item in this.gallery.Items)
        {
            if (item is ShadowGalleryButton shadowGalleryButton)
            {
                switch (shadowGalleryButton.Preset)
                {
                    // Only these five presets depend on perspective support. Other buttons keep
                    // whatever Enabled value they already have.
                    case ShadowPreset.PerspectiveDiagonalUpperLeft:
                    case ShadowPreset.PerspectiveDiagonalUpperRight:
                    case ShadowPreset.Below:
                    case ShadowPreset.PerspectiveDiagonalLowerLeft:
                    case ShadowPreset.PerspectiveDiagonalLowerRight:
                        shadowGalleryButton.Enabled = perspectiveShadowEnabled;
                        break;
                }

                if (!currentSelected && shadowGalleryButton.Preset == currentPreset)
                {
                    shadowGalleryButton.Current = true;
                    currentSelected = true;
                }
                else
                {
                    shadowGalleryButton.Current = false;
                }
            }
        }
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        // Refreshing after the base call means the enabled and current state match the selection
        // each time the popup opens.
        this.PopulatePopup();
    }

    public void PopulateShadows()
    {
        // The gallery is built only once and items are never removed here. Later context changes
        // therefore alter only the button state, never the set of buttons.
        if (this.gallery.Items.Count == 0)
        {
            // The wait cursor stays up until the using block disposes it, after every heading and
            // button has been added.
            using (new WaitCursor())
            {
                // Each group gets a heading in enum order, followed by every preset whose
                // attribute names that group. A preset with no attribute is skipped. A group with
                // no matching presets still gets a heading with no buttons under it.
                foreach (ShadowPresetGroup presetGroup in Enum.GetValues(typeof(ShadowPresetGroup)))
                {
                    this.gallery.Items.Add(new RibbonPopupHeading(ShadowPresetGroupInfo.GetDescription(presetGroup)));

                    foreach (ShadowPreset preset in Enum.GetValues(typeof(ShadowPreset)))
                    {
                        ShadowPresetAttribute attribute = ShadowPresetAttribute.GetShadowPreset(preset);

                        if (attribute != null)
                        {
                            if (attribute.Group == presetGroup)
                            {
                                this.gallery.Items.Add(new ShadowGalleryButton(this, preset));
                            }
                        }
                    }
                }
            }
        }
    }

    public void SetFormatterContext(IFormatterContext newFormatterContext)
    {
        this.formatterContext = newFormatterContext;
    }

    public ShadowRibbonPopup(IFormatterContext formatterContext)
    {
        this.formatterContext = formatterContext;
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Nulling the field means a repeated Dispose call skips the gallery.
        if (disposing && this.gallery != null)
        {
            this.gallery.Dispose();
            this.gallery = null;
        }
    }

    public IAppearance GetAppearance(IShape shape)
    {
        // The context's appearance is used when a context is set; otherwise the shape's own
        // appearance is returned.
        return this.formatterContext != null ? this.formatterContext.GetAppearance(shape) : shape.Appearance;
    }
}
