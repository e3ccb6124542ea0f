/*
 * A ribbon gallery entry for one font in the font combo box, or for a theme heading or body slot.
 * It keeps a font and a Major, Minor or Other kind. For Text and SelectedFontName, the kind turns
 * the plain font name into a theme heading or body name. For Major and Minor, the entry is drawn
 * in the disabled state with a heading or body label from resources over it. Selecting an entry
 * passes its font and kind to the owning combo box's MRU list, and the entry that comes back
 * becomes the combo box's selection.
 */
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public sealed class RibbonFontComboBoxItem : RibbonGalleryButton
    {
        /// <summary>
        /// Null for an entry made with only a kind; Text then falls back to the base text, and
        /// DrawForeground draws nothing.
        /// </summary>
        private GdiFont fontnamedefinition;
        private readonly RibbonFontComboBox combobox;
        /// <summary>
        /// Reports no content size, so the only size this class sets is the 277 by 18 MinimumSize
        /// from InitializeComponent.
        /// </summary>
        protected override Size MeasureContent() => Size.Empty;
        protected override bool SupportsLivePreview => true;
        public GdiFont GdiFont
        {
            get => fontnamedefinition;
            set => fontnamedefinition = value;
        }

        public RibbonFontItemType Type
        {
            get => type;
            set => type = value;
        }

        public string SelectedFontName
        {
            get
            {
                // With no font, the result is the heading form of the default font name, whatever
                // Type holds. With a font, Type decides: Major gives the heading form, Minor the
                // body form and Other the plain name.
                RibbonFontItemType type = RibbonFontItemType.Major;  
                string fontName = Fonts.DefaultFont;
                if (GdiFont != null)
                {
                    type = Type;
                    fontName = GdiFont.Name;
                }

                if (type == RibbonFontItemType.Major)
                {
                    fontName = ThemeFontNames.CreateHeadingFontName(fontName);
                }
                else if (type == RibbonFontItemType.Minor)
                {
                    fontName = ThemeFontNames.CreateBodyFontName(fontName);
                }

                return fontName;
            }
        }

        /// <summary>
        /// The animation is stopped as soon as it starts, except when Windows high contrast is on.
        /// </summary>
        protected override void OnAnimationStarted(Zaldaren.Ribbon.AnimationContext context)
        {
            base.OnAnimationStarted(context);
            // Don't pulse.
            if (!SystemInformation.HighContrast)
                StopAnimation();
        }

        protected override void DrawForeground(RenderingContext context)
        {
            GdiFont fontNameDefinition = GdiFont;

            if (fontNameDefinition != null)
            {
                Color col = ZaldarenColors.WindowText;
                Rectangle bounds = BoundsWithoutPadding;

                string labelText = fontNameDefinition.Name;
                DrawItemState state = DrawItemState.Default;
                // Major and Minor slots are drawn in the disabled state, and a text label is drawn
                // over them further down.
                if (type != RibbonFontItemType.Other)
                {
                    state |= DrawItemState.Disabled;
                }

                // Passes item index 0 and a white background; the font comes from the owning combo
                // box and the bounds from this item without its padding.
                DrawItemEventArgs e = new DrawItemEventArgs(context.Graphics, combobox.Font, bounds, 0, state, col, Color.White);
                FontIcon.DrawItem(fontNameDefinition, e, col);

                if (type != RibbonFontItemType.Other)
                {
                    labelText = type == RibbonFontItemType.Major ? Zaldaren.Resources.Properties.Resources.FontHeadings : Zaldaren.Resources.Properties.Resources.FontBody;

                    // A temporary regular font of 8.25 pixels in the theme's font face; the
                    // finally block disposes it even if drawing throws.
                    DeviceIndependentFont tahoma = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);
                    try
                    {
                        IndependentText.DrawText(context.Graphics, labelText, tahoma, bounds, context.StandardFarsideText, col);
                    }
                    finally
                    {
                        tahoma?.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// An empty override, so the base owner-draw step is not run for these entries; the
        /// painting is done in DrawForeground.
        /// </summary>
        protected override void OnOwnerDraw(Zaldaren.Ribbon.DrawEventArgs e)
        {
        }

        /// <summary>
        /// Defaults to Other, so an entry made with only a font shows its plain name.
        /// </summary>
        private RibbonFontItemType type = RibbonFontItemType.Other;
        private void InitializeComponent()
        {
            MinimumSize = new Size(277, 18);
            ShowText = false;
        }

        public RibbonFontComboBoxItem(RibbonFontComboBox comboBox)
        {
            combobox = comboBox;
            InitializeComponent();
        }

        public RibbonFontComboBoxItem(RibbonFontComboBox comboBox, GdiFont fontNameDefinition)
            : this(comboBox)
        {
            this.fontnamedefinition = fontNameDefinition;
        }

        public RibbonFontComboBoxItem(RibbonFontComboBox comboBox, RibbonFontItemType type)
            : this(comboBox)
        {
            this.type = type;
        }

        public override string Text
        {
            get 
            {
                // Uses the same name forms as SelectedFontName, but with no font it returns the
                // base text instead of a default font name.
                if (fontnamedefinition == null)
                {
                    return base.Text;
                }
                else
                {
                    if (type == RibbonFontItemType.Major)
                    {
                        return ThemeFontNames.CreateHeadingFontName(fontnamedefinition.Name);
                    }
                    else if (type == RibbonFontItemType.Minor)
                    {
                        return ThemeFontNames.CreateBodyFontName(fontnamedefinition.Name);
                    }

                    return fontnamedefinition.Name;
                }
            }
            set => base.Text = value;
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            base.OnHotChanged(changeType);
            // A change of None is ignored; otherwise, once the item is hot, the parent scrolls it
            // into view.
            if (changeType != HotStateChangeType.None && Hot)
            {
                base.ParentItem.EnsureChildVisible(this);
            }
        }

        protected override bool OnSelected(ActivateEventArgs e)
        {
            // AddToMru may return null, which leaves the selection as it is; the base selection
            // runs in either case.
            RibbonFontComboBoxItem item = combobox.AddToMru(GdiFont, Type);
            if (item != null)
            {
                combobox.SelectedItem = item;
            }

            return base.OnSelected(e);
        }
    }
}
