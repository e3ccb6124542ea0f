/*
 * Hosts the hotspot editing area of a hotspot question: a HotspotInteractionPanel that draws the
 * image and its hotspots, above a bottom strip with buttons to add a hotspot shape, choose an
 * image and delete the selected hotspot. The constructor links the panel back to this control,
 * builds the shape menu (and an image menu when the AI assistant feature is available), and hooks
 * the button clicks and the panel's PaintComplete. The selection lives in the panel, and each
 * change to it re-runs UpdateEnabledControls, which raises OnSizeChanged so the bottom strip is
 * moved under the image's drawn rectangle. The most recently constructed instance is published
 * through the static Instance until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Configuration;
using ElbeLia.Commands.FormViewCommands;
using ElbeLia.Forms.FormView.GridListTranslators;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed partial class HotspotQuestionHotspotControl : BaseUserControl
    {
        /// <summary>
        /// Owning question control passed to the constructor; the delete handler removes items from
        /// its InteractionData and asks it to update, whereas ParentControl finds an ancestor by
        /// walking the parent chain.
        /// </summary>
        private readonly HotspotQuestionControl control;

        /// <summary>
        /// Cultures for which PositionButtons leaves the image and hotspot buttons where the
        /// resource layout put them and only right-aligns the delete button.
        /// </summary>
        private static readonly List<ZaldarenCultureCode> MultilineBottomPanelCultures = new List<ZaldarenCultureCode>
        {
            ZaldarenCultureCode.French, ZaldarenCultureCode.English
        };

        /// <summary>
        /// Shape menu shown under the hotspot button; imageMenu is built only when the AI assistant
        /// feature is available, otherwise it stays null and buttonImage_Click runs the picture
        /// command directly.
        /// </summary>
        private CommandContextMenuStrip menu;
        private CommandContextMenuStrip imageMenu;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static HotspotQuestionHotspotControl Instance
        {
            // Set at the end of every constructor, so it points to the most recently created
            // control; Dispose clears it only if it still points to the instance being disposed.
            get; private set;
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public Image Image
        {
            // Goes through ParentControl, so it fails with a null reference when no
            // HotspotQuestionControl ancestor is found.
            get { return ParentControl.Image; }
        }

        /// <summary>
        /// Gets the parent control.
        /// </summary>
        /// <value>
        /// The parent control.
        /// </value>
        public HotspotQuestionControl ParentControl
        {
            get 
            {
                // Climbs from the immediate parent until a HotspotQuestionControl is met; if the
                // top of the chain is reached first, the result is null.
                Control parent = Parent;

                while (!(parent is HotspotQuestionControl))
                {
                    if (parent.Parent == null)
                    {
                        return null;
                    }

                    parent = parent.Parent;
                }

                return parent as HotspotQuestionControl;
            }
        }

        /// <summary>
        /// Gets or sets the selected choice.
        /// </summary>
        /// <value>
        /// The selected choice.
        /// </value>
        public GridListChoiceTranslator SelectedChoice
        {
            get { return this.hotspotPanel.SelectedChoice; }
            set
            {
                // The selection is stored in the panel; refreshing the buttons afterwards makes
                // Delete follow whether anything is selected.
                this.hotspotPanel.SelectedChoice = value;
                UpdateEnabledControls();
            }
        }

        /// <summary>
        /// Gets the hotspot control.
        /// </summary>
        /// <value>
        /// The hotspot control.
        /// </value>
        public HotspotQuestionControl HotspotControl
        {
            get { return control; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HotspotQuestionHotspotControl" /> class.
        /// </summary>
        /// <param name="control">The control.</param>
        public HotspotQuestionHotspotControl(HotspotQuestionControl control)
        {
            InitializeComponent();
            this.control = control;

            // Lets the panel reach back to this control.
            hotspotPanel.ParentControl = this;

            menu =
                new CommandContextMenuStrip
                    {
                        Items =
                        {
                            new CommandContextMenuStripItem(
                                Zaldaren.Design.Commands.Command.GetCommand<FormViewHotspotAddOvalCommand>()),
                            new CommandContextMenuStripItem(
                                Zaldaren.Design.Commands.Command.GetCommand<FormViewHotspotAddRectangleCommand>()),
                            new CommandContextMenuStripItem(
                                Zaldaren.Design.Commands.Command.GetCommand<FormViewHotspotAddPolygonCommand>()),
                        }
                    };

            // With the AI assistant feature the image button becomes a drop-down; the arrow needs
            // room, so the button grows by 18 pixels, and its menu offers adding a picture or an
            // AI image.
            if (Features.AiAssistantSubscription.IsAvailable())
            {
                buttonImage.Text = Properties.Resources.ChooseImage;
                buttonImage.ShowDropArrow = true;
                buttonImage.DropArrowRightMargin = 6;
                buttonImage.Width += 18;
                imageMenu = new CommandContextMenuStrip
                {
                    Items =
                    {
                        new CommandContextMenuStripItem(
                            Zaldaren.Design.Commands.Command.GetCommand<FormViewAddPictureMenuItemCommand>()),
                        new CommandContextMenuStripItem(
                            Zaldaren.Design.Commands.Command.GetCommand<FormViewAddAiImageCommand>())
                    }
                };
            }


            buttonHotspot.Click += ButtonHotspotClick;
            buttonImage.Click += buttonImage_Click;
            buttonDelete.Click += ButtonDeleteClick;
                

            // Sets the first enabled state (Delete off, since nothing is selected yet) and
            // positions the bottom strip.
            UpdateEnabledControls();

            // The image rectangle is only known after the panel paints, so the bottom strip is
            // repositioned after every paint.
            this.hotspotPanel.PaintComplete += HotspotPanelPaintComplete;

            Instance = this;
        }

        private void HotspotPanelPaintComplete(object sender, EventArgs e)
        {
            this.PositionBottomPanel();
        }

        /// <summary>
        /// Refreshes the panel.
        /// </summary>
        public void RefreshPanel()
        {
            // Does nothing on a disposed or disposing control; a call from another thread
            // re-enters on the UI thread through Invoke and returns.
            if (!IsDisposed && !Disposing)
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(RefreshPanel));
                    return;
                }

                hotspotPanel.Refresh();
            }
        }

        private void ButtonDeleteClick(object sender, EventArgs e)
        {
            // Without a selection this does nothing; otherwise the choice is removed from the
            // question's interaction data, the selection is cleared (which disables Delete), and
            // the question control refreshes.
            if (SelectedChoice != null)
            {
                this.control.InteractionData.RemoveItem(this.SelectedChoice);
                SelectedChoice = null;
                this.control.UpdateControls(false);
            }
        }

        /// <summary>
        /// Updates the enabled controls.
        /// </summary>
        public void UpdateEnabledControls()
        {
            // The hotspot button is always enabled and only Delete depends on a selection;
            // OnSizeChanged is raised without a real size change just to reposition the bottom
            // strip.
            buttonHotspot.Enabled = true;
            buttonDelete.Enabled = SelectedChoice != null;
            OnSizeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when [selected choice changed].
        /// </summary>
        public event EventHandler SelectedChoiceChanged;
        /// <summary>
        /// Notifies the selected choice changed.
        /// </summary>
        public void NotifySelectedChoiceChanged()
        {
            // The enabled state is refreshed only when a handler is attached; with no subscribers
            // the call has no effect.
            if (SelectedChoiceChanged != null)
            {
                SelectedChoiceChanged(this, EventArgs.Empty);
                UpdateEnabledControls();
            }
        }

        /// <summary>
        /// Occurs when [delete pressed].
        /// </summary>
        public event EventHandler DeletePressed;
        /// <summary>
        /// Notifies the delete pressed.
        /// </summary>
        public void NotifyDeletePressed()
        {
            // As with the selection notice, the buttons are refreshed only when a handler is
            // attached.
            if (DeletePressed != null)
            {
                DeletePressed(this, EventArgs.Empty);
                UpdateEnabledControls();
            }
        }
        private void buttonImage_Click(object sender, EventArgs e)
        {
            // Without the AI feature no image menu exists, so the picture command runs at once.
            if(!Features.AiAssistantSubscription.IsAvailable())
            {
                Zaldaren.Design.Commands.Command.GetCommand<FormViewAddPictureMenuItemCommand>().Execute();
                return;
            }
            
            var button = (Control)sender;
            // Opens the menu just below the button, aligned with its left edge.
            this.imageMenu.Show(button, new Point(0, button.Height));

        }

        private void ButtonHotspotClick(object sender, EventArgs e)
        {
            var button = (Control)sender;
            this.menu.Show(button, new Point(0, button.Height));
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the bottom strip under the image whenever the control is resized.
            PositionBottomPanel();
        }

        private void PositionBottomPanel()
        {
            // Puts the strip right at the image's bottom edge and stretches it across the full
            // control width.
            panelBottom.Top = this.hotspotPanel.ImageRect.Bottom;
            panelBottom.Width = Width;
            panelBottom.Left = 0;

            PositionButtons();
        }

        private void PositionButtons()
        {
            panelBottom.SuspendLayout();
            try
            {
                // A rectangle spanning the image horizontally in strip coordinates, on the delete
                // button's row. Example: image left 10, panel left 5, image width 300 gives x 15
                // to 315; a delete button 80 wide then gets Left 235.
                var imageRect = new Rectangle(hotspotPanel.ImageRect.Left + hotspotPanel.Left, buttonDelete.Top, hotspotPanel.ImageRect.Width, buttonDelete.Height);
                buttonDelete.Left = imageRect.Right - buttonDelete.Width;
                // In cultures outside the list, the image button is aligned with the image's left
                // edge and the hotspot button follows 17 pixels to its right.
                if (!MultilineBottomPanelCultures.Contains(Zaldaren.Design.Workspace.ZaldarenCulture))
                {
                    buttonImage.Left = imageRect.Left;
                    buttonHotspot.Left = buttonImage.Right+17;
                }
            }
            finally
            {
                // Resuming in finally keeps the strip's layout from staying suspended if
                // positioning throws.
                panelBottom.ResumeLayout();
            }
        }

        /// <summary>
        /// Gets the desired width.
        /// </summary>
        /// <value>
        /// The width of the desired.
        /// </value>
        public int DesiredWidth
        {
            get
            {
                // Width needed to show the image: the computed image rectangle width plus
                // panelMain's left and right padding, e.g. 400 + 8 + 8 = 416.
                return this.hotspotPanel.CalculateImageRect().Width + panelMain.Padding.Left +
                       panelMain.Padding.Right;
            }
        }

        /// <summary>
        /// Begins the create mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void BeginCreateMode(HotspotCreateMode mode)
        {
            // Passes the shape creation mode straight to the panel, which does the drawing work.
            hotspotPanel.BeginCreateMode(mode);
        }

        /// <summary>
        /// Creates the hotspot.
        /// </summary>
        /// <param name="type">The type.</param>
        public void CreateHotspot(HotspotType type)
        {
            hotspotPanel.CreateHotspot(type);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Along with the designer components, the two menus are disposed, and Instance is
            // cleared only when it still refers to this control, so a newer instance is left in
            // place.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (Instance == this)
                {
                    Instance = null;
                }
                menu?.Dispose();
                menu = null;
                imageMenu?.Dispose();
                imageMenu = null;
            }
            base.Dispose(disposing);
        }
    }
}
