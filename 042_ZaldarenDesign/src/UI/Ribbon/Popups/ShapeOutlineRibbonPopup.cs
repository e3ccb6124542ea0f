/*
 * Builds the shape-outline dropdown on top of the colour popup. The constructor's
 * InitializeComponent always appends a no-outline entry, a weights submenu and a dashes submenu,
 * each holding a gallery and a menu with the MoreLines command. Each gallery is filled on its
 * first BeforePopup, and on every opening the button matching the current weight or dash is
 * marked. Buttons get this popup, and the internal Notify methods raise WeightSelected and
 * DashSelected. OnBeforePopup refreshes CurrentColor from the outline colour each time the main
 * popup opens.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class                ShapeOutlineRibbonPopup : ColorRibbonPopup
    {
        #region Private Fields
        private RibbonPopupGallery weightgallery;
        private RibbonMenu weightmenu;
        private RibbonPopupGallery dashesgallery;
        private RibbonMenu dashesmenu;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// There are no Supports flags here, so all three entries are always added. Each gallery is
        /// added to its menu item before ParentItem is read, so the cast finds the container it was
        /// just placed in. That container's BeforePopup runs the matching populate method and its
        /// animations are off. Both "more" menus use the same MoreLines command. Viewports are 148
        /// by 180 for weights and 104 by 128 for dashes.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            Menu.Items.Add(new RibbonMenuItem(GetOutlineColorNoneCommandInstance(), "none", false));

            WeightsMenuItem = new RibbonMenuItem(Commands.Command.GetCommand("ShapeOutlineWeights"), Properties.Resources.Fill, false);
            this.weightgallery = new RibbonPopupGallery();
            this.WeightsMenuItem.Items.Add(this.weightgallery);
            this.weightgallery.ViewportSize = new System.Drawing.Size(148, 180);
            var popup = ((WidgetBase)this.weightgallery).ParentItem as Popup;
            popup.BeforePopup += new BeforePopupEventHandler(this.weight_BeforePopup);
            popup.PopupAnimation = PopupAnimation.None;
            popup.HideAnimation = PopupAnimation.None;
            this.weightmenu = new RibbonMenu();
            this.weightmenu.Items.Add(new RibbonMenuItem(Commands.Command.GetCommand("MoreLines"), "", false));
            this.WeightsMenuItem.Items.Add(this.weightmenu);
            Menu.Items.Add(WeightsMenuItem);

            DashesMenuItem = new RibbonMenuItem(Commands.Command.GetCommand("ShapeOutlineDashes"), Properties.Resources.Fill, false);
            this.dashesgallery = new RibbonPopupGallery();
            this.DashesMenuItem.Items.Add(this.dashesgallery);
            this.dashesgallery.ViewportSize = new System.Drawing.Size(104, 128);
            var popuplinedash = ((WidgetBase)this.dashesgallery).ParentItem as Popup;
            popuplinedash.BeforePopup += new BeforePopupEventHandler(this.dashes_BeforePopup);
            popuplinedash.PopupAnimation = PopupAnimation.None;
            popuplinedash.HideAnimation = PopupAnimation.None;
            this.dashesmenu = new RibbonMenu();
            this.dashesmenu.Items.Add(new RibbonMenuItem(Commands.Command.GetCommand("MoreLines"), "", false));
            this.DashesMenuItem.Items.Add(this.dashesmenu);
            Menu.Items.Add(DashesMenuItem);
        }

        /// <summary>
        /// Virtual so a subclass can swap the command of the no-outline entry; called once during
        /// construction.
        /// </summary>
        protected virtual Windows.Forms.ICommand GetOutlineColorNoneCommandInstance()
        {
            return Commands.Command.GetCommand("ShapeOutlineColorNone");
        }

        protected virtual Windows.Forms.ICommand GetMoreOutlineColorsCommandInstance()
        {
            return Commands.Command.GetCommand("MoreOutlineColors");
        }

        protected virtual Windows.Forms.ICommand GetEyeDropperCommandInstance()
        {
            return Commands.Command.GetCommand("EyeDropperLineColor");
        }

        /// <summary>
        /// Feeds CurrentColor on every opening of the main popup.
        /// </summary>
        protected virtual ThemeColor GetCurrentColor()
        {
            return FormatterContext.ShapeOutlineColor;
        }

        #endregion Protected Methods

        #region Protected Properties

        protected RibbonMenuItem WeightsMenuItem { get; private set; }

        protected RibbonMenuItem DashesMenuItem { get; private set; }

        #endregion Protected Properties

        #region Protected Methods

        /// <summary>
        /// CurrentColor is refreshed before the base call so the base works with the outline colour
        /// as it is now.
        /// </summary>
        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            CurrentColor = GetCurrentColor();

            base.OnBeforePopup(e);
        }

        #endregion Protected Methods

        #region Properties

        public RibbonPopupGallery WeightGallery
        {
            get { return this.weightgallery; }
        }

        public RibbonMenu WeightMenu
        {
            get { return this.weightmenu; }
        }

        public RibbonPopupGallery DashesGallery
        {
            get { return this.dashesgallery; }
        }

        public RibbonMenu DashesMenu
        {
            get { return this.dashesmenu; }
        }

        #endregion Properties

        #region Constructors


        protected override bool SupportOpacity
        {
            get { return true; }
        }
        public ShapeOutlineRibbonPopup(string context, bool supportLivePreview = true, bool full = false, bool supportThemes = true, bool supportAutomatic = false) : base (context, supportThemes, full, supportLivePreview, true, supportAutomatic)
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Events

        public event WeightEventHandler WeightSelected;

        #endregion Events

        #region Event Triggers

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnWeightSelected(WeightEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            WeightEventHandler handler = WeightSelected;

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
        /// Wraps the chosen weight in WeightEventArgs and raises WeightSelected with a null sender.
        /// </summary>
        internal void NotifyWeightSelected(float weight)
        {
            // Call the Event Trigger
            this.OnWeightSelected(new WeightEventArgs(weight));
        }

        #endregion Event Notifications

        /// <summary>
        /// Read on every opening of the weights submenu; overriding it changes which button is
        /// marked without touching the buttons.
        /// </summary>
        protected virtual float GetCurrentWeight()
        {
            return FormatterContext.LineWeight;
        }

        #region Events

        public event DashEventHandler DashSelected;

        #endregion Events

        #region Event Triggers

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnDashSelected(DashEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            DashEventHandler handler = DashSelected;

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
        /// Wraps the chosen dash in DashEventArgs and raises DashSelected with a null sender.
        /// </summary>
        internal void NotifyDashSelected(DashType dashType)
        {
            // Call the Event Trigger
            this.OnDashSelected(new DashEventArgs(dashType));
        }

        #endregion Event Notifications

        /// <summary>
        /// The eight buttons, weights 1 through 8, are created only while the gallery is empty, but
        /// the Current mark is recomputed on every call. The match is exact float equality: a
        /// current weight of 3 marks the third button, while 2.5 marks none.
        /// </summary>
        public virtual void PopulateWeights()
        {
            if (this.weightgallery.Items.Count == 0)
            {
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 1));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 2));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 3));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 4));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 5));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 6));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 7));
                this.weightgallery.Items.Add(new WeightGalleryButton(this, 8));
            }

            var currentWeight = GetCurrentWeight();

            foreach (var item in this.weightgallery.Items)
            {
                if (item is WeightGalleryButton gallery_btn)
                {
                    gallery_btn.Current = gallery_btn.Weight == currentWeight;
                }
            }
        }

        /// <summary>
        /// Adds one button per DashType value except Solid, in the enum's value order, only once.
        /// Checked is then reset on every call. The value comes straight from
        /// FormatterContext.LineDashType rather than a virtual getter. When the line is Solid, no
        /// button is checked.
        /// </summary>
        public void PopulateDashes()
        {
            if (this.dashesgallery.Items.Count == 0)
            {
                foreach (DashType dash in Enum.GetValues(typeof(DashType)))
                {
                    if (dash != DashType.Solid)
                    {
                        this.dashesgallery.Items.Add(new DashGalleryButton(this, dash));
                    }
                }
            }

            var currentDash = FormatterContext.LineDashType;

            foreach (var item in this.dashesgallery.Items)
            {
                if (item is DashGalleryButton gallery_btn)
                {
                    gallery_btn.Checked = gallery_btn.DashType == currentDash;
                }
            }
        }

        /// <summary>
        /// Fields are nulled after disposal, so the public gallery and menu properties then return
        /// null and a repeat call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (weightgallery != null)
                {
                    weightgallery.Dispose();
                    weightgallery = null;
                }
                if (weightmenu != null)
                {
                    weightmenu.Dispose();
                    weightmenu = null;
                }
                if (dashesgallery != null)
                {
                    dashesgallery.Dispose();
                    dashesgallery = null;
                }
                if (dashesmenu != null)
                {
                    dashesmenu.Dispose();
                    dashesmenu = null;
                }
            }
        }

        /// <summary>
        /// Attached to the weights gallery's container; each opening fills on first use and
        /// refreshes the marked weight.
        /// </summary>
        private void weight_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            PopulateWeights();
        }

        /// <summary>
        /// Attached to the dashes gallery's container; each opening fills on first use and
        /// refreshes the checked dash.
        /// </summary>
        private void dashes_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            PopulateDashes();
        }
}
