/*
 * Builds the shape-fill dropdown on top of the colour popup. The constructor calls
 * InitializeComponent, which appends no-fill, picture, gradient and texture entries to the
 * inherited Menu according to the Supports flags. The gradient and texture entries each hold a
 * gallery that is filled lazily from its popup's BeforePopup, followed by a menu with a single
 * "more" command. Gallery buttons are given this popup, and the internal Notify methods turn a
 * choice into the public GradientSelected or TextureSelected events. Each time the main popup
 * opens, OnBeforePopup refreshes CurrentColor from the formatter context before the base runs.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class                ShapeFillRibbonPopup : ColorRibbonPopup
    {
        #region Private Fields

        private RibbonPopupGallery gradientgallery;

        private RibbonMenu gradientmenu;

        private RibbonPopupGallery texturegallery;

        private RibbonMenu texturemenu;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The Supports flags are read once, by InitializeComponent during construction, so an
        /// override runs before a subclass constructor body and must not depend on fields set
        /// there; changing the answer later adds or removes nothing.
        /// </summary>
        protected virtual bool SupportsTextures
        {
            get { return true; }
        }

        protected virtual bool SupportsPictures
        {
            get { return true; }
        }

        protected virtual bool SupportsGradients
        {
            get { return true; }
        }

        protected virtual bool SupportsNoFill
        {
            get { return true; }
        }

        protected override bool SupportOpacity
        {
            get { return true; }
        }

        #endregion Properties

        #region Protected Methods

        /// <summary>
        /// Entries go in the order none, picture, gradient, texture, each dropped when its flag is
        /// false. Each gallery is added to its menu item before ParentItem is read, so the cast
        /// finds the container it was just placed in. That container's BeforePopup fills the
        /// gallery, its animations are switched off, and a menu holding only the MoreGradients or
        /// MoreTextures command follows the gallery. Viewports are 222 by 368 for gradients and 354
        /// by 532 for textures.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            if (SupportsNoFill)
            {
                Menu.Items.Add(new RibbonMenuItem(GetFillColorNoneCommandInstance(), "none", false));
            }

            if (SupportsPictures)
            {
                PictureFillMenuItem = new RibbonMenuItem(GetPictureFillCommandInstance(), "Fill", false);
                Menu.Items.Add(PictureFillMenuItem);
            }

            if (SupportsGradients)
            {
                GradientFillMenuItem = new RibbonMenuItem(Commands.Command.GetCommand("GradientFill"), "Fill", false);
                this.gradientgallery = new RibbonPopupGallery();
                this.GradientFillMenuItem.Items.Add(this.gradientgallery);
                this.gradientgallery.ViewportSize = new System.Drawing.Size(222, 368);
                var popup = ((WidgetBase)this.gradientgallery).ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
                popup.BeforePopup += new BeforePopupEventHandler(this.gradient_BeforePopup);
                popup.PopupAnimation = PopupAnimation.None;
                popup.HideAnimation = PopupAnimation.None;
                this.gradientmenu = new RibbonMenu();
                this.gradientmenu.Items.Add(new RibbonMenuItem(Commands.Command.GetCommand("MoreGradients"), "", false));
                this.GradientFillMenuItem.Items.Add(this.gradientmenu);
                Menu.Items.Add(GradientFillMenuItem);
            }

            if (SupportsTextures)
            {
                TextureFillMenuItem = new RibbonMenuItem(Commands.Command.GetCommand("TextureFill"), "Fill", false);
                this.texturegallery = new RibbonPopupGallery();
                this.TextureFillMenuItem.Items.Add(this.texturegallery);
                this.texturegallery.ViewportSize = new System.Drawing.Size(354, 532);
                var popup = ((WidgetBase)this.texturegallery).ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
                popup.BeforePopup += new BeforePopupEventHandler(this.texture_BeforePopup);
                popup.PopupAnimation = PopupAnimation.None;
                popup.HideAnimation = PopupAnimation.None;
                this.texturemenu = new RibbonMenu();
                this.texturemenu.Items.Add(new RibbonMenuItem(Commands.Command.GetCommand("MoreTextures"), "", false));
                this.TextureFillMenuItem.Items.Add(this.texturemenu);
                Menu.Items.Add(TextureFillMenuItem);
            }
        }

        #endregion Protected Methods

        #region Protected Methods

        /// <summary>
        /// Virtual so a subclass can swap the command behind the no-fill entry; InitializeComponent
        /// calls it once during construction.
        /// </summary>
        protected virtual ICommand GetFillColorNoneCommandInstance()
        {
            return Commands.Command.GetCommand("ShapeFillColorNone");
        }

        protected virtual ICommand GetMoreFillColorsCommandInstance()
        {
            return Commands.Command.GetCommand("MoreFillColors");
        }

        protected virtual ICommand GetEyeDropperCommandInstance()
        {
            return Commands.Command.GetCommand("EyeDropperFillColor");
        }

        protected virtual ICommand GetPictureFillCommandInstance()
        {
            return Commands.Command.GetCommand("PictureFill");
        }

        /// <summary>
        /// Source for CurrentColor on every opening; a subclass can point the popup at another
        /// colour.
        /// </summary>
        protected virtual ThemeColor GetCurrentColor()
        {
            return FormatterContext.ShapeFillColor;
        }

        #endregion Protected Methods

        #region Protected Methods

        /// <summary>
        /// CurrentColor is set before the base call so the base sees the shape's present fill
        /// colour rather than the one from the previous opening.
        /// </summary>
        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            CurrentColor = GetCurrentColor();

            base.OnBeforePopup(e);
        }

        #endregion Protected Methods

        #region Protected Properties

        /// <summary>
        /// Set only inside InitializeComponent; each stays null when its Supports flag is false.
        /// </summary>
        protected RibbonMenuItem GradientFillMenuItem { get; private set; }

        protected RibbonMenuItem PictureFillMenuItem { get; private set; }

        protected RibbonMenuItem TextureFillMenuItem { get; private set; }

        #endregion Protected Properties

        #region Properties

        /// <summary>
        /// Null when gradients are not supported or after Dispose.
        /// </summary>
        public RibbonPopupGallery GradientGallery
        {
            get { return this.gradientgallery; }
        }

        public RibbonMenu GradientMenu
        {
            get { return this.gradientmenu; }
        }

        #endregion Properties

        #region Events

        public event GradientEventHandler GradientSelected;

        #endregion Events

        #region Event Triggers

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnGradientSelected(GradientEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            GradientEventHandler handler = GradientSelected;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(null, e);
            }
        }

        #endregion Event Triggers

        #region Event Notifications

        /// <summary>
        /// Packs type, angle and three colours into GradientEventArgs and raises GradientSelected
        /// with a null sender, so handlers read everything from the args.
        /// </summary>
        internal void NotifyGradientSelected(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
        {
            // Call the Event Trigger
            this.OnGradientSelected(new GradientEventArgs(type, angle, color1, color2, color3));
        }

        #endregion Event Notifications

        #region Events

        public event TextureEventHandler TextureSelected;

        #endregion Events

        #region Event Triggers

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnTextureSelected(TextureEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            TextureEventHandler handler = TextureSelected;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(null, e);
            }
        }

        #endregion Event Triggers

        #region Event Notifications

        /// <summary>
        /// Wraps the chosen file path in TextureEventArgs and raises TextureSelected, also with a
        /// null sender.
        /// </summary>
        internal void NotifyTextureSelected(string fileName)
        {
            // Call the Event Trigger
            this.OnTextureSelected(new TextureEventArgs(fileName));
        }

        #endregion Event Notifications

        /// <summary>
        /// Themes default to supported and the automatic colour to none; the fifth base flag is
        /// always true. InitializeComponent runs after the base
        /// constructor, so the Menu from the base is already there when entries are added.
        /// </summary>
        public ShapeFillRibbonPopup(string context, bool supportLivePreview = true, bool full = false, bool supportThemes = true, bool supportAutomatic = false) : base (context, supportThemes, full, supportLivePreview, true, supportAutomatic)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The empty-gallery check makes this a one-time fill. The top level of the Textures folder
        /// under the startup path is listed, without subfolders. Each file that AssetTypeCalculator
        /// accepts as raster gets one TextureGalleryButton. If the folder is missing or holds no
        /// raster file, the gallery stays empty and the scan repeats on the next opening.
        /// </summary>
        public void PopulateTextures()
        {
            if (this.texturegallery.Items.Count == 0)
            {
                using (new WaitCursor())
                {
                    var folder = Path.Combine(Windows.Forms.ZaldarenApplication.StartupPath, "Textures\\");

                    if (Directory.Exists(folder))
                    {
                        var files = Directory.GetFiles(folder, "*.*");

                        foreach (var file in files)
                        {
                            if (AssetTypeCalculator.IsRaster(file))
                            {
                                var button = new TextureGalleryButton(this, file);
                                this.texturegallery.Items.Add(button);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first appearance's solid fill colour, or the first stop's colour when that
        /// appearance is a gradient. For example, stops blue then white give blue. The value is
        /// rebuilt with ThemeColor.FromColor and has ClearElements applied. With no appearances the
        /// result is red. A gradient with no stops makes First throw.
        /// </summary>
        public virtual ThemeColor GradientBaseColor
        {
            get
            {
                var appearances = FormatterContext.Appearances;

                if (appearances.Count > 0)
                {
                    var first = appearances[0];

                    ThemeColor color = first.SolidFill.Color;

                    if (first.FillType == FillType.Gradient)
                    {
                        color = first.GradientFill.Stops.First().Color;
                    }

                    color = ThemeColor.FromColor(color);

                    color.ClearElements();

                    return color;
                }

                return (ThemeColor)Color.Red;
            }
        }

        /// <summary>
        /// A subclass can hide types by overriding IsGradientSupported; rejected presets get no
        /// button.
        /// </summary>
        private void AddGradient(GradientVariation variation, GradientType type, int angle, string toolTip)
        {
            if (IsGradientSupported(type) == true)
            {
                this.gradientgallery.Items.Add(new GradientGalleryButton(this, variation, type, angle, toolTip));
            }
        }

        /// <summary>
        /// Thirteen presets per variation, eight linear and five radial, in this fixed grid order.
        /// The same angle can appear for both types because type and angle together pick the
        /// preset.
        /// </summary>
        private void AddGradients(GradientVariation variation)
        {
            AddGradient(variation, GradientType.Linear, 45, Properties.Resources.GradientLinearDiagonal);
            AddGradient(variation, GradientType.Linear, 90, Properties.Resources.GradientLinearDown);
            AddGradient(variation, GradientType.Linear, 135, Properties.Resources.GradientLinearDiagonal);
            AddGradient(variation, GradientType.Radial, 225, Properties.Resources.GradientFromCorner);
            AddGradient(variation, GradientType.Radial, 315, Properties.Resources.GradientFromCorner);
            AddGradient(variation, GradientType.Linear, 0, Properties.Resources.GradientLinearRight);
            AddGradient(variation, GradientType.Radial, 0, Properties.Resources.GradientFromCenter);
            AddGradient(variation, GradientType.Linear, 180, Properties.Resources.GradientLinearLeft);
            AddGradient(variation, GradientType.Radial, 135, Properties.Resources.GradientFromCorner);
            AddGradient(variation, GradientType.Radial, 45, Properties.Resources.GradientFromCorner);
            AddGradient(variation, GradientType.Linear, 315, Properties.Resources.GradientLinearDiagonal);
            AddGradient(variation, GradientType.Linear, 270, Properties.Resources.GradientLinearUp);
            AddGradient(variation, GradientType.Linear, 225, Properties.Resources.GradientLinearDiagonal);
        }

        /// <summary>
        /// The base accepts every type, so by default all 27 preset buttons appear.
        /// </summary>
        protected virtual bool IsGradientSupported(GradientType gradientType)
        {
            return true;
        }

        /// <summary>
        /// Runs only while the gallery is empty. It adds a heading with the no-gradient entry (type
        /// Default, angle 0), then a Light and a Dark heading with 13 presets each: 3 headings plus
        /// up to 27 buttons. Because headings are always added, a later call never refills, even if
        /// every button was rejected.
        /// </summary>
        public void PopulateGradients()
        {
            if (this.gradientgallery.Items.Count == 0)
            {
                using (new WaitCursor())
                {
                    {
                        this.gradientgallery.Items.Add(new RibbonPopupHeading(Properties.Resources.NoGradient));

                        AddGradient(GradientVariation.None, GradientType.Default, 0, Properties.Resources.NoGradient);

                        this.gradientgallery.Items.Add(new RibbonPopupHeading(Properties.Resources.GradientVariationLight));

                        AddGradients(GradientVariation.Light);

                        this.gradientgallery.Items.Add(new RibbonPopupHeading(Properties.Resources.GradientVariationDark));

                        AddGradients(GradientVariation.Dark);
                    }
                }
            }
        }

        /// <summary>
        /// Each field is nulled after disposal, so the public gallery and menu properties then
        /// return null and a repeat call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (gradientgallery != null)
                {
                    gradientgallery.Dispose();
                    gradientgallery = null;
                }
                if (gradientmenu != null)
                {
                    gradientmenu.Dispose();
                    gradientmenu = null;
                }
                if (texturegallery != null)
                {
                    texturegallery.Dispose();
                    texturegallery = null;
                }
                if (texturemenu != null)
                {
                    texturemenu.Dispose();
                    texturemenu = null;
                }
            }
        }

        /// <summary>
        /// Attached in InitializeComponent to the texture gallery's container, deferring the folder
        /// scan until that submenu first opens.
        /// </summary>
        private void texture_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            PopulateTextures();
        }

        private void gradient_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            PopulateGradients();
        }
    }
