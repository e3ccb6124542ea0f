/*
 * Hosts the picture-fill editor that reads and writes texture settings on a list of appearances
 * handed in through SetAppearances. SetAppearances loads the shared value of each setting into the
 * controls while the updating flag is raised, so the controls' change handlers do not write back.
 * Once loading is done, each handler passes the control's value to a property setter. That setter
 * writes the value to every appearance's PictureFill inside an undo group. A texture picked from
 * the gallery popup, a file or the clipboard goes through SetTexture. SetTexture assigns one
 * shared asset and then switches between tile and stretch mode, and ShowTileOptions shows the
 * panel that matches the current Tile state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using AR = Zaldaren.Resources.Properties.Resources;
using static Zaldaren.Design.Properties.Resources;
using Color = System.Drawing.Color;

namespace Zaldaren.Design.Toolbox
{
    /// <summary>
    /// Kept out of the designer toolbox by ToolboxItem(false). Sealed, and built entirely in code
    /// by its constructor.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class TextureBase : BaseUserControl
    {

        #region Fields

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
        private MetroCheckBox checkBoxTile;
        private MetroLabel labelOptions;
        private MetroButton buttonClipboard;
        private FormDropDownButton buttonTexture;
        private MetroLabel labelTexture;
        public MetroCheckBox checkBoxRotate;
        private MetroButton buttonFile;
        private MetroLabel labelInsertFrom;
        private Panel panelContainer;
        private Panel panelStretch;
        private MetroNumericUpDown spinButtonBottom;
        private MetroNumericUpDown spinButtonRight;
        private MetroNumericUpDown spinButtonTop;
        private MetroNumericUpDown spinButtonLeft;
        private MetroLabel labelBottom;
        private MetroLabel labelRight;
        private MetroLabel labelTop;
        private MetroLabel labelLeft;
        private MetroLabel labelOffsets;
        private Panel panelTile;
        private MetroComboBox comboBoxMirrorType;
        private MetroComboBox comboBoxAlignment;
        private MetroLabel labelMirrorType;
        private MetroLabel labelAlignment;
        private MetroNumericUpDown spinButtonScaleY;
        private MetroNumericUpDown spinButtonScaleX;
        private MetroNumericUpDown spinButtonOffsetY;
        private MetroNumericUpDown spinButtonOffsetX;
        private MetroLabel labelScaleY;
        private MetroLabel labelOffsetY;
        private MetroLabel labelScaleX;
        private Slider sliderTransparency;
        private MetroLabel labelOffsetX;

        /// <summary>
        /// The appearances currently being edited. Every property getter returns its mixed-value
        /// sentinel when this is null, and every setter does nothing.
        /// </summary>
        private IReadOnlyList<IAppearance> appearances;

        /// <summary>
        /// One undo group per continuous setting. Each setter hands the previous group back to
        /// BeginOrAppendToUndoGrouping and stores whatever comes back. ResetHistory drops them all
        /// when a new selection arrives.
        /// </summary>
        private IUndoGroup offsetXHistory;
        private IUndoGroup offsetYHistory;
        private IUndoGroup scaleXHistory;
        private IUndoGroup scaleYHistory;
        private IUndoGroup alignmentHistory;
        private IUndoGroup mirrorTypeHistory;
        private IUndoGroup offsetLeftHistory;
        private IUndoGroup offsetRightHistory;
        private IUndoGroup offsetTopHistory;
        private IUndoGroup offsetBottomHistory;
        private IUndoGroup transparencyHistory;

        /// <summary>
        /// Raised by SetAppearances while it fills the controls. Each change handler checks it, so
        /// loading values does not write them back to the appearances or create undo entries.
        /// </summary>
        private bool updating;
        #endregion

        #region PropertyButton Members

        /// <summary>
        /// Constructor
        /// </summary>
        public TextureBase()
            : base()
        {
            // The combo boxes are created inside InitializeComponent, so LoadAlignment and
            // LoadMirrorTypes must run after it. Init then overrides designer text with localized
            // resource strings.
            InitializeComponent();
            LoadAlignment();
            LoadMirrorTypes();
            Init();
        }

        /// <summary>
        /// Sets localized captions and units. The X and Y offsets are in pixels, while scale, the
        /// four stretch offsets and transparency use the percentage suffix.
        /// </summary>
        private void Init()
        {
            buttonTexture.Tooltip = Design.Properties.Resources.Texture;
            sliderTransparency.LabelText = Design.Properties.Resources.AndTransparencyColon;
            sliderTransparency.Suffix = Design.Properties.Resources.Percentage;

            spinButtonBottom.PostFix = Design.Properties.Resources.Percentage;
            spinButtonRight.PostFix = Design.Properties.Resources.Percentage;
            spinButtonTop.PostFix = Design.Properties.Resources.Percentage;
            spinButtonLeft.PostFix = Design.Properties.Resources.Percentage;
            spinButtonScaleY.PostFix = Design.Properties.Resources.Percentage;
            spinButtonScaleX.PostFix = Design.Properties.Resources.Percentage;
            spinButtonOffsetY.PostFix = Design.Properties.Resources.PixelsPostFix;
            spinButtonOffsetX.PostFix = Design.Properties.Resources.PixelsPostFix;
            buttonTexture.Image = StockResources.GetSharedImage(StockImages.Mask);
        }

        /// <summary>
        /// Releases the designer container when disposing, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the control tree. The tile panel and stretch panel sit stacked inside
        /// panelContainer. Scale spinners run 0 to 100 with a default of 100. The X and Y offset
        /// spinners run -100 to 100 with one decimal place. The stretch offsets run -100 to 100 as
        /// whole numbers.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TextureBase));
            this.checkBoxTile = new MetroCheckBox();
            this.labelOptions = new MetroLabel();
            this.buttonClipboard = new MetroButton();
            this.buttonFile = new MetroButton();
            this.labelInsertFrom = new MetroLabel();
            this.buttonTexture = new FormDropDownButton();
            this.labelTexture = new MetroLabel();
            this.checkBoxRotate = new MetroCheckBox();
            this.panelContainer = new Panel();
            this.panelTile = new Panel();
            this.comboBoxMirrorType = new MetroComboBox();
            this.comboBoxAlignment = new MetroComboBox();
            this.labelMirrorType = new MetroLabel();
            this.labelAlignment = new MetroLabel();
            this.spinButtonScaleY = new MetroNumericUpDown();
            this.spinButtonScaleX = new MetroNumericUpDown();
            this.spinButtonOffsetY = new MetroNumericUpDown();
            this.spinButtonOffsetX = new MetroNumericUpDown();
            this.labelScaleY = new MetroLabel();
            this.labelScaleX = new MetroLabel();
            this.labelOffsetY = new MetroLabel();
            this.labelOffsetX = new MetroLabel();
            this.panelStretch = new Panel();
            this.spinButtonBottom = new MetroNumericUpDown();
            this.spinButtonRight = new MetroNumericUpDown();
            this.spinButtonTop = new MetroNumericUpDown();
            this.spinButtonLeft = new MetroNumericUpDown();
            this.labelBottom = new MetroLabel();
            this.labelRight = new MetroLabel();
            this.labelTop = new MetroLabel();
            this.labelLeft = new MetroLabel();
            this.labelOffsets = new MetroLabel();
            this.sliderTransparency = new Slider();
            this.panelContainer.SuspendLayout();
            this.panelTile.SuspendLayout();
            ((ISupportInitialize)this.spinButtonScaleY).BeginInit();
            ((ISupportInitialize)this.spinButtonScaleX).BeginInit();
            ((ISupportInitialize)this.spinButtonOffsetY).BeginInit();
            ((ISupportInitialize)this.spinButtonOffsetX).BeginInit();
            this.panelStretch.SuspendLayout();
            ((ISupportInitialize)this.spinButtonBottom).BeginInit();
            ((ISupportInitialize)this.spinButtonRight).BeginInit();
            ((ISupportInitialize)this.spinButtonTop).BeginInit();
            ((ISupportInitialize)this.spinButtonLeft).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxTile
            // 
            resources.ApplyResources(this.checkBoxTile, "checkBoxTile");
            this.checkBoxTile.Name = "checkBoxTile";
            this.checkBoxTile.WordWrap = false;
            this.checkBoxTile.CheckStateChanged += new EventHandler(this.checkBoxTile_CheckStateChanged);
            // 
            // labelOptions
            // 
            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.LabelType = MetroLabelType.Header;
            this.labelOptions.Name = "labelOptions";
            // 
            // buttonClipboard
            // 
            resources.ApplyResources(this.buttonClipboard, "buttonClipboard");
            this.buttonClipboard.Name = "buttonClipboard";
            this.buttonClipboard.Click += new EventHandler(this.buttonClipboard_Click);
            // 
            // buttonFile
            // 
            resources.ApplyResources(this.buttonFile, "buttonFile");
            this.buttonFile.Name = "buttonFile";
            this.buttonFile.Click += new EventHandler(this.buttonFile_Click);
            // 
            // labelInsertFrom
            // 
            resources.ApplyResources(this.labelInsertFrom, "labelInsertFrom");
            this.labelInsertFrom.Name = "labelInsertFrom";
            // 
            // buttonTexture
            // 
            resources.ApplyResources(this.buttonTexture, "buttonTexture");
            this.buttonTexture.AllowDown = true;
            this.buttonTexture.DrawBlock = false;
            this.buttonTexture.Name = "buttonTexture";
            this.buttonTexture.PopUpHeight = 138;
            this.buttonTexture.PopUpWidth = 184;
            this.buttonTexture.ShowDropArrow = true;
            this.buttonTexture.SelectionChange += new EventHandler(this.buttonTexture_SelectionChange);
            this.buttonTexture.BeforePopup += new EventHandler(this.buttonTexture_BeforePopup);
            // 
            // labelTexture
            // 
            resources.ApplyResources(this.labelTexture, "labelTexture");
            this.labelTexture.Name = "labelTexture";
            // 
            // checkBoxRotate
            // 
            resources.ApplyResources(this.checkBoxRotate, "checkBoxRotate");
            this.checkBoxRotate.Name = "checkBoxRotate";
            this.checkBoxRotate.WordWrap = false;
            this.checkBoxRotate.CheckStateChanged += new EventHandler(this.checkBoxRotate_CheckStateChanged);
            // 
            // panelContainer
            // 
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Controls.Add(this.panelTile);
            this.panelContainer.Controls.Add(this.panelStretch);
            this.panelContainer.Name = "panelContainer";
            // 
            // panelTile
            // 
            resources.ApplyResources(this.panelTile, "panelTile");
            this.panelTile.Controls.Add(this.comboBoxMirrorType);
            this.panelTile.Controls.Add(this.comboBoxAlignment);
            this.panelTile.Controls.Add(this.labelMirrorType);
            this.panelTile.Controls.Add(this.labelAlignment);
            this.panelTile.Controls.Add(this.spinButtonScaleY);
            this.panelTile.Controls.Add(this.spinButtonScaleX);
            this.panelTile.Controls.Add(this.spinButtonOffsetY);
            this.panelTile.Controls.Add(this.spinButtonOffsetX);
            this.panelTile.Controls.Add(this.labelScaleY);
            this.panelTile.Controls.Add(this.labelScaleX);
            this.panelTile.Controls.Add(this.labelOffsetY);
            this.panelTile.Controls.Add(this.labelOffsetX);
            this.panelTile.Name = "panelTile";
            // 
            // comboBoxMirrorType
            // 
            resources.ApplyResources(this.comboBoxMirrorType, "comboBoxMirrorType");
            this.comboBoxMirrorType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMirrorType.Name = "comboBoxMirrorType";
            this.comboBoxMirrorType.SelectedIndexChanged += new EventHandler(this.comboBoxMirrorType_SelectedIndexChanged);
            // 
            // comboBoxAlignment
            // 
            resources.ApplyResources(this.comboBoxAlignment, "comboBoxAlignment");
            this.comboBoxAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAlignment.Name = "comboBoxAlignment";
            this.comboBoxAlignment.SelectedIndexChanged += new EventHandler(this.comboBoxAlignment_SelectedIndexChanged);
            // 
            // labelMirrorType
            // 
            resources.ApplyResources(this.labelMirrorType, "labelMirrorType");
            this.labelMirrorType.Name = "labelMirrorType";
            // 
            // labelAlignment
            // 
            resources.ApplyResources(this.labelAlignment, "labelAlignment");
            this.labelAlignment.Name = "labelAlignment";
            // 
            // spinButtonScaleY
            // 
            resources.ApplyResources(this.spinButtonScaleY, "spinButtonScaleY");
            this.spinButtonScaleY.AlwaysShowDecimals = false;
            this.spinButtonScaleY.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonScaleY.DecimalPlaces = 0;
            this.spinButtonScaleY.Increment = 1d;
            this.spinButtonScaleY.Indeterminate = false;
            this.spinButtonScaleY.Maximum = 100d;
            this.spinButtonScaleY.Minimum = 0d;
            this.spinButtonScaleY.Name = "spinButtonScaleY";
            this.spinButtonScaleY.TabStop = false;
            this.spinButtonScaleY.Value = 100d;
            this.spinButtonScaleY.ValueAsFloat = 100f;
            this.spinButtonScaleY.ValueChanged += new EventHandler(this.spinButtonScaleY_ValueChanged);
            // 
            // spinButtonScaleX
            // 
            resources.ApplyResources(this.spinButtonScaleX, "spinButtonScaleX");
            this.spinButtonScaleX.AlwaysShowDecimals = false;
            this.spinButtonScaleX.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonScaleX.DecimalPlaces = 0;
            this.spinButtonScaleX.Increment = 1d;
            this.spinButtonScaleX.Indeterminate = false;
            this.spinButtonScaleX.Maximum = 100d;
            this.spinButtonScaleX.Minimum = 0d;
            this.spinButtonScaleX.Name = "spinButtonScaleX";
            this.spinButtonScaleX.TabStop = false;
            this.spinButtonScaleX.Value = 100d;
            this.spinButtonScaleX.ValueAsFloat = 100f;
            this.spinButtonScaleX.ValueChanged += new EventHandler(this.spinButtonScaleX_ValueChanged);
            // 
            // spinButtonOffsetY
            // 
            resources.ApplyResources(this.spinButtonOffsetY, "spinButtonOffsetY");
            this.spinButtonOffsetY.AlwaysShowDecimals = false;
            this.spinButtonOffsetY.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonOffsetY.DecimalPlaces = 1;
            this.spinButtonOffsetY.Increment = 1d;
            this.spinButtonOffsetY.Indeterminate = false;
            this.spinButtonOffsetY.Maximum = 100d;
            this.spinButtonOffsetY.Minimum = -100d;
            this.spinButtonOffsetY.Name = "spinButtonOffsetY";
            this.spinButtonOffsetY.TabStop = false;
            this.spinButtonOffsetY.Value = 0d;
            this.spinButtonOffsetY.ValueAsFloat = 0f;
            this.spinButtonOffsetY.ValueChanged += new EventHandler(this.spinButtonOffsetY_ValueChanged);
            // 
            // spinButtonOffsetX
            // 
            resources.ApplyResources(this.spinButtonOffsetX, "spinButtonOffsetX");
            this.spinButtonOffsetX.AlwaysShowDecimals = false;
            this.spinButtonOffsetX.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonOffsetX.DecimalPlaces = 1;
            this.spinButtonOffsetX.Increment = 1d;
            this.spinButtonOffsetX.Indeterminate = false;
            this.spinButtonOffsetX.Maximum = 100d;
            this.spinButtonOffsetX.Minimum = -100d;
            this.spinButtonOffsetX.Name = "spinButtonOffsetX";
            this.spinButtonOffsetX.TabStop = false;
            this.spinButtonOffsetX.Value = 0d;
            this.spinButtonOffsetX.ValueAsFloat = 0f;
            this.spinButtonOffsetX.ValueChanged += new EventHandler(this.spinButtonOffsetX_ValueChanged);
            // 
            // labelScaleY
            // 
            resources.ApplyResources(this.labelScaleY, "labelScaleY");
            this.labelScaleY.Name = "labelScaleY";
            // 
            // labelScaleX
            // 
            resources.ApplyResources(this.labelScaleX, "labelScaleX");
            this.labelScaleX.Name = "labelScaleX";
            // 
            // labelOffsetY
            // 
            resources.ApplyResources(this.labelOffsetY, "labelOffsetY");
            this.labelOffsetY.Name = "labelOffsetY";
            // 
            // labelOffsetX
            // 
            resources.ApplyResources(this.labelOffsetX, "labelOffsetX");
            this.labelOffsetX.Name = "labelOffsetX";
            // 
            // panelStretch
            // 
            resources.ApplyResources(this.panelStretch, "panelStretch");
            this.panelStretch.Controls.Add(this.spinButtonBottom);
            this.panelStretch.Controls.Add(this.spinButtonRight);
            this.panelStretch.Controls.Add(this.spinButtonTop);
            this.panelStretch.Controls.Add(this.spinButtonLeft);
            this.panelStretch.Controls.Add(this.labelBottom);
            this.panelStretch.Controls.Add(this.labelRight);
            this.panelStretch.Controls.Add(this.labelTop);
            this.panelStretch.Controls.Add(this.labelLeft);
            this.panelStretch.Controls.Add(this.labelOffsets);
            this.panelStretch.Name = "panelStretch";
            // 
            // spinButtonBottom
            // 
            resources.ApplyResources(this.spinButtonBottom, "spinButtonBottom");
            this.spinButtonBottom.AlwaysShowDecimals = false;
            this.spinButtonBottom.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonBottom.DecimalPlaces = 0;
            this.spinButtonBottom.Increment = 1d;
            this.spinButtonBottom.Indeterminate = false;
            this.spinButtonBottom.Maximum = 100d;
            this.spinButtonBottom.Minimum = -100d;
            this.spinButtonBottom.Name = "spinButtonBottom";
            this.spinButtonBottom.TabStop = false;
            this.spinButtonBottom.Value = 0d;
            this.spinButtonBottom.ValueAsFloat = 0f;
            this.spinButtonBottom.ValueChanged += new EventHandler(this.spinButtonBottom_ValueChanged);
            // 
            // spinButtonRight
            // 
            resources.ApplyResources(this.spinButtonRight, "spinButtonRight");
            this.spinButtonRight.AlwaysShowDecimals = false;
            this.spinButtonRight.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonRight.DecimalPlaces = 0;
            this.spinButtonRight.Increment = 1d;
            this.spinButtonRight.Indeterminate = false;
            this.spinButtonRight.Maximum = 100d;
            this.spinButtonRight.Minimum = -100d;
            this.spinButtonRight.Name = "spinButtonRight";
            this.spinButtonRight.TabStop = false;
            this.spinButtonRight.Value = 0d;
            this.spinButtonRight.ValueAsFloat = 0f;
            this.spinButtonRight.ValueChanged += new EventHandler(this.spinButtonRight_ValueChanged);
            // 
            // spinButtonTop
            // 
            resources.ApplyResources(this.spinButtonTop, "spinButtonTop");
            this.spinButtonTop.AlwaysShowDecimals = false;
            this.spinButtonTop.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonTop.DecimalPlaces = 0;
            this.spinButtonTop.Increment = 1d;
            this.spinButtonTop.Indeterminate = false;
            this.spinButtonTop.Maximum = 100d;
            this.spinButtonTop.Minimum = -100d;
            this.spinButtonTop.Name = "spinButtonTop";
            this.spinButtonTop.TabStop = false;
            this.spinButtonTop.Value = 0d;
            this.spinButtonTop.ValueAsFloat = 0f;
            this.spinButtonTop.ValueChanged += new EventHandler(this.spinButtonTop_ValueChanged);
            // 
            // spinButtonLeft
            // 
            resources.ApplyResources(this.spinButtonLeft, "spinButtonLeft");
            this.spinButtonLeft.AlwaysShowDecimals = false;
            this.spinButtonLeft.BackColor = Color.FromArgb(232, 234, 236);
            this.spinButtonLeft.DecimalPlaces = 0;
            this.spinButtonLeft.Increment = 1d;
            this.spinButtonLeft.Indeterminate = false;
            this.spinButtonLeft.Maximum = 100d;
            this.spinButtonLeft.Minimum = -100d;
            this.spinButtonLeft.Name = "spinButtonLeft";
            this.spinButtonLeft.TabStop = false;
            this.spinButtonLeft.Value = 0d;
            this.spinButtonLeft.ValueAsFloat = 0f;
            this.spinButtonLeft.ValueChanged += new EventHandler(this.spinButtonLeft_ValueChanged);
            // 
            // labelBottom
            // 
            resources.ApplyResources(this.labelBottom, "labelBottom");
            this.labelBottom.Name = "labelBottom";
            // 
            // labelRight
            // 
            resources.ApplyResources(this.labelRight, "labelRight");
            this.labelRight.Name = "labelRight";
            // 
            // labelTop
            // 
            resources.ApplyResources(this.labelTop, "labelTop");
            this.labelTop.Name = "labelTop";
            // 
            // labelLeft
            // 
            resources.ApplyResources(this.labelLeft, "labelLeft");
            this.labelLeft.Name = "labelLeft";
            // 
            // labelOffsets
            // 
            resources.ApplyResources(this.labelOffsets, "labelOffsets");
            this.labelOffsets.Name = "labelOffsets";
            // 
            // sliderTransparency
            // 
            resources.ApplyResources(this.sliderTransparency, "sliderTransparency");
            this.sliderTransparency.AllowHitTest = true;
            this.sliderTransparency.BackColor = Color.Transparent;
            this.sliderTransparency.DecimalPlaces = 0;
            this.sliderTransparency.ForeColor = Color.Black;
            this.sliderTransparency.LabelText = "&Value:";
            this.sliderTransparency.LargeChange = 1;
            this.sliderTransparency.Name = "sliderTransparency";
            this.sliderTransparency.SmallChange = 1;
            this.sliderTransparency.ValueChanged += new EventHandler(this.sliderTransparency_ValueChanged);
            // 
            // TextureBase
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.sliderTransparency);
            this.Controls.Add(this.checkBoxRotate);
            this.Controls.Add(this.checkBoxTile);
            this.Controls.Add(this.labelOptions);
            this.Controls.Add(this.buttonClipboard);
            this.Controls.Add(this.buttonFile);
            this.Controls.Add(this.labelInsertFrom);
            this.Controls.Add(this.buttonTexture);
            this.Controls.Add(this.labelTexture);
            this.Name = "TextureBase";
            this.panelContainer.ResumeLayout(false);
            this.panelTile.ResumeLayout(false);
            this.panelTile.PerformLayout();
            ((ISupportInitialize)this.spinButtonScaleY).EndInit();
            ((ISupportInitialize)this.spinButtonScaleX).EndInit();
            ((ISupportInitialize)this.spinButtonOffsetY).EndInit();
            ((ISupportInitialize)this.spinButtonOffsetX).EndInit();
            this.panelStretch.ResumeLayout(false);
            this.panelStretch.PerformLayout();
            ((ISupportInitialize)this.spinButtonBottom).EndInit();
            ((ISupportInitialize)this.spinButtonRight).EndInit();
            ((ISupportInitialize)this.spinButtonTop).EndInit();
            ((ISupportInitialize)this.spinButtonLeft).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Delegates to the parent TabDialog, passing the shared undo manager and the group from
        /// the previous edit of the same setting. When the parent form is not a TabDialog, the
        /// null-conditional call yields null.
        /// </summary>
        private IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            return (ParentForm as TabDialog)?.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
        }

        private void ResetHistory()
        {
            // While the undo manager is in the middle of a grouping, the stored groups are kept so
            // the edit in progress can keep appending to them.
            if (UndoManager != null && UndoManager.IsGrouping)
                return;

            offsetXHistory = null;
            offsetYHistory = null;
            scaleXHistory = null;
            scaleYHistory = null;
            alignmentHistory = null;
            mirrorTypeHistory = null;
            offsetLeftHistory = null;
            offsetRightHistory = null;
            offsetTopHistory = null;
            offsetBottomHistory = null;
            transparencyHistory = null;
        }

        /// <summary>
        /// Rebinds the editor to a new selection and copies every setting into its control. A list
        /// that is null or empty disables the controls that are tied to enabled.
        /// </summary>
        public void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            ResetHistory();

            this.appearances = appearances;
            var enabled = appearances != null && appearances.Count > 0;
            // Set before any control is touched and cleared in the finally block. An exception
            // part way through therefore cannot leave the handlers permanently muted.
            updating = true;
            try
            {
                var textureFillEnabled = enabled;
                labelAlignment.Enabled = textureFillEnabled;

                var tile = Tile;
                checkBoxTile.Enabled = textureFillEnabled;

                switch (tile)
                {
                    case BoolState.False:
                        checkBoxTile.CheckState = CheckState.Unchecked;
                        break;
                    case BoolState.True:
                        checkBoxTile.CheckState = CheckState.Checked;
                        break;
                    default:
                        checkBoxTile.CheckState = CheckState.Indeterminate;
                        break;
                }

                // Called while updating is still set, so the panels match the new Tile state
                // before the offset and scale values are loaded into them.
                ShowTileOptions();

                var offsetX = OffsetX;
                // -1 is the getter's mixed-or-missing marker. The spinner shows a neutral 0 and is
                // flagged Indeterminate instead of displaying -1. For example, offsets of 4 and 7
                // give -1, so the control shows 0 as indeterminate.
                if (offsetX == -1.0f)
                {
                    spinButtonOffsetX.Value = 0;
                }
                else
                {
                    spinButtonOffsetX.Value = offsetX;
                }

                spinButtonOffsetX.Indeterminate = offsetX == -1.0f;

                var offsetY = OffsetY;
                if (offsetY == -1.0f)
                {
                    spinButtonOffsetY.Value = 0;
                }
                else
                {
                    spinButtonOffsetY.Value = offsetY;
                }

                spinButtonOffsetY.Indeterminate = offsetY == -1.0f;

                var scaleX = ScaleX;
                // For scale the neutral display value is 100, matching the designer default,
                // rather than 0.
                if (scaleX == -1.0f)
                {
                    spinButtonScaleX.Value = 100;
                }
                else
                {
                    spinButtonScaleX.Value = scaleX;
                }

                spinButtonScaleX.Indeterminate = scaleX == -1.0f;

                var scaleY = ScaleY;
                if (scaleY == -1.0f)
                {
                    spinButtonScaleY.Value = 100;
                }
                else
                {
                    spinButtonScaleY.Value = scaleY;
                }

                spinButtonScaleY.Indeterminate = scaleY == -1.0f;

                labelAlignment.Enabled = enabled;
                comboBoxAlignment.Enabled = enabled;
                var alignment = Alignment;
                // The enum cast of -1 marks mixed alignments. Mapping it to null leaves the combo
                // with no selection, and the handler ignores a null selection.
                comboBoxAlignment.SelectedEnum = alignment == (ContentAlignment)(-1) ? null : alignment;

                var mirrorType = MirrorType;
                comboBoxMirrorType.SelectedEnum = mirrorType == (WrapMode)(-1) ? null : mirrorType;

                var offsetLeft = OffsetLeft;
                if (offsetLeft == -1.0f)
                {
                    spinButtonLeft.Value = 0;
                }
                else
                {
                    spinButtonLeft.Value = offsetLeft;
                }

                spinButtonLeft.Indeterminate = offsetLeft == -1.0f;

                var offsetRight = OffsetRight;
                if (offsetRight == -1.0f)
                {
                    spinButtonRight.Value = 0;
                }
                else
                {
                    spinButtonRight.Value = offsetRight;
                }

                spinButtonRight.Indeterminate = offsetRight == -1.0f;

                var offsetTop = OffsetTop;
                if (offsetTop == -1.0f)
                {
                    spinButtonTop.Value = 0;
                }
                else
                {
                    spinButtonTop.Value = offsetTop;
                }

                spinButtonTop.Indeterminate = offsetTop == -1.0f;

                var offsetBottom = OffsetBottom;
                if (offsetBottom == -1.0f)
                {
                    spinButtonBottom.Value = 0;
                }
                else
                {
                    spinButtonBottom.Value = offsetBottom;
                }

                spinButtonBottom.Indeterminate = offsetBottom == -1.0f;

                var t = Transparency;
                sliderTransparency.Enabled = enabled;
                // When nothing is selected, the slider is disabled and its previous value is left
                // as it was rather than reset.
                if (enabled)
                {
                    sliderTransparency.Value = t == -1 ? 0 : t;
                    sliderTransparency.Indeterminate = t == -1;
                }

                // Handled the same way as Tile: a BoolState becomes the three-state check box, and
                // any value other than False or True shows as Indeterminate.
                var rotateWithShape = RotateWithShape;
                checkBoxRotate.Enabled = textureFillEnabled;

                switch (rotateWithShape)
                {
                    case BoolState.False:
                        checkBoxRotate.CheckState = CheckState.Unchecked;
                        break;
                    case BoolState.True:
                        checkBoxRotate.CheckState = CheckState.Checked;
                        break;
                    default:
                        checkBoxRotate.CheckState = CheckState.Indeterminate;
                        break;
                }
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Resolved on every access from the current project, so it follows project switches. It is
        /// null when no project is open.
        /// </summary>
        private static IUndoManager UndoManager => ProjectFile.Current?.UndoManager;

        /// <summary>
        /// The panels reflect Tile only at the moment ShowTileOptions runs, so they are refreshed
        /// each time the control becomes visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                ShowTileOptions();
            }
        }
        #endregion

        #region Properties

        #region Tile

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoolState Tile
        {
            // Maps each appearance's Tile flag to True or False and passes the sequence to
            // GetConsistentValue with Indeterminate as the fallback. There is no SkipWhile here,
            // because a bool has no -1 marker.
            get => appearances == null ? BoolState.Indeterminate : appearances.Select(appearance => appearance.PictureFill.Tile ? BoolState.True : BoolState.False).GetConsistentValue(BoolState.Indeterminate);
            set
            {
                // Indeterminate is never written. Each accepted change opens a fresh undo group
                // rather than appending to an earlier one.
                if (appearances != null && value != BoolState.Indeterminate)
                {
                    using (var group = UndoManager.BeginUndoGrouping(FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            group.Add(appearance);
                            appearance.PictureFill.Tile = value == BoolState.True;
                        }
                    }
                }
                // Runs even when nothing was written, so the panels always resync with the value
                // the getter now reports.
                ShowTileOptions();
            }
        }

        private void checkBoxTile_CheckStateChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                Tile = checkBoxTile.Checked ? BoolState.True : BoolState.False;
            }
        }

        #endregion Tile

        #region OffsetX

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetX
        {
            // Drops leading -1 values with SkipWhile, then compares the rest by exact float
            // equality, with -1 as the fallback. For example, [-1, 5, 5] reaches
            // GetConsistentValue as [5, 5]. In [5, -1] nothing is skipped, because only leading
            // markers are dropped.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetX).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    // The group from the last OffsetX edit is passed in and the result is stored
                    // back, so a run of spinner changes can share one undo step.
                    using (offsetXHistory = BeginOrAppendToUndoGrouping(offsetXHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            // Each appearance is added to the group before its fill is changed, so
                            // the group holds it before the change is made.
                            offsetXHistory.Add(appearance);
                            appearance.PictureFill.OffsetX = value;
                        }
                    }
                }
            }
        }

        private void spinButtonOffsetX_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // ValueAsFloat keeps the spinner's one decimal place, so 2.5 pixels reaches the
                // fill as 2.5f.
                OffsetX = spinButtonOffsetX.ValueAsFloat;
            }
        }

        #endregion OffsetX

        #region OffsetY

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetY
        {
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetY).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (offsetYHistory = BeginOrAppendToUndoGrouping(offsetYHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            offsetYHistory.Add(appearance);
                            appearance.PictureFill.OffsetY = value;
                        }
                    }
                }
            }
        }

        private void spinButtonOffsetY_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // Same path as OffsetX, feeding the vertical offset from its own spinner.
                OffsetY = spinButtonOffsetY.ValueAsFloat;
            }
        }

        #endregion OffsetY

        #region ScaleX

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ScaleX
        {
            // Same reduction as OffsetX. SetAppearances shows a -1 result as 100 instead of 0.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.ScaleX).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (scaleXHistory = BeginOrAppendToUndoGrouping(scaleXHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            scaleXHistory.Add(appearance);
                            appearance.PictureFill.ScaleX = value;
                        }
                    }
                }
            }
        }

        private void spinButtonScaleX_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // The spinner range limits the value written here to 0 to 100.
                ScaleX = spinButtonScaleX.ValueAsFloat;
            }
        }

        #endregion ScaleX

        #region ScaleY

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ScaleY
        {
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.ScaleY).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (scaleYHistory = BeginOrAppendToUndoGrouping(scaleYHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            scaleYHistory.Add(appearance);
                            appearance.PictureFill.ScaleY = value;
                        }
                    }
                }
            }
        }

        private void spinButtonScaleY_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // Scale Y is stored independently of Scale X, so the two can differ.
                ScaleY = spinButtonScaleY.ValueAsFloat;
            }
        }

        #endregion ScaleY

        #region Alignment

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentAlignment Alignment
        {
            // Uses the unchecked enum cast of -1 as its marker and compares with the enum's
            // default equality.
            get => appearances == null ? unchecked((ContentAlignment)(-1)) : appearances.Select(appearance => appearance.PictureFill.Alignment).SkipWhile(value => value == unchecked((ContentAlignment)(-1))).GetConsistentValue(unchecked((ContentAlignment)(-1)));
            set
            {
                if (appearances != null)
                {
                    using (alignmentHistory = BeginOrAppendToUndoGrouping(alignmentHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            alignmentHistory.Add(appearance);
                            appearance.PictureFill.Alignment = value;
                        }
                    }
                }
            }
        }

        private void comboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null SelectedEnum means the combo has no selection, as when SetAppearances loaded
            // mixed alignments. Nothing is written in that case.
            if (!updating && comboBoxAlignment.SelectedEnum != null)
            {
                var alignment = (ContentAlignment)comboBoxAlignment.SelectedEnum;
                Alignment = alignment;
            }
        }

        /// <summary>
        /// Lists every value that Enum.GetValues returns for ContentAlignment, in that order.
        /// BeginUpdate and EndUpdate wrap the loop, and the finally block ends the update even if
        /// adding an item throws.
        /// </summary>
        private void LoadAlignment()
        {
            comboBoxAlignment.BeginUpdate();
            try
            {
                comboBoxAlignment.Items.Clear();
                foreach (ContentAlignment alignment in Enum.GetValues(typeof(ContentAlignment)))
                {
                    comboBoxAlignment.Items.Add(new EnumItem(alignment, GetAlignmentDescription(alignment), true));
                }
            }
            finally
            {
                comboBoxAlignment.EndUpdate();
            }
        }

        /// <summary>
        /// Maps the centre column and middle row to single-word captions, for example MiddleCenter
        /// to Center and TopCenter to Top. Any value without a case falls back to the enum name.
        /// </summary>
        private string GetAlignmentDescription(ContentAlignment alignmentValue)
        {
            switch (alignmentValue)
            {
                case ContentAlignment.TopLeft:
                    return AR.TopLeft;

                case ContentAlignment.TopCenter:
                    return AR.Top;

                case ContentAlignment.TopRight:
                    return AR.TopRight;

                case ContentAlignment.MiddleLeft:
                    return AR.Left;

                case ContentAlignment.MiddleCenter:
                    return AR.Center;

                case ContentAlignment.MiddleRight:
                    return AR.Right;

                case ContentAlignment.BottomLeft:
                    return AR.BottomLeft;

                case ContentAlignment.BottomCenter:
                    return AR.Bottom;

                case ContentAlignment.BottomRight:
                    return AR.BottomRight;

                default:
                    return alignmentValue.ToString();
            }
        }

        #endregion Alignment

        #region MirrorType

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WrapMode MirrorType
        {
            // Same reduction as Alignment, using the WrapMode cast of -1 as the mixed marker.
            get => appearances == null ? unchecked((WrapMode)(-1)) : appearances.Select(appearance => appearance.PictureFill.MirrorType).SkipWhile(value => value == unchecked((WrapMode)(-1))).GetConsistentValue(unchecked((WrapMode)(-1)));
            set
            {
                if (appearances != null)
                {
                    using (mirrorTypeHistory = BeginOrAppendToUndoGrouping(mirrorTypeHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            mirrorTypeHistory.Add(appearance);
                            appearance.PictureFill.MirrorType = value;
                        }
                    }
                }
            }
        }

        private void comboBoxMirrorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updating && comboBoxMirrorType.SelectedEnum != null)
            {
                var mirrorType = (WrapMode)comboBoxMirrorType.SelectedEnum;
                // Values come only from the four items LoadMirrorTypes adds, so the cast always
                // lands on a tiling wrap mode.
                MirrorType = mirrorType;
            }
        }

        /// <summary>
        /// Offers only the four tiling wrap modes. WrapMode.Clamp is not listed, so it cannot be
        /// chosen here.
        /// </summary>
        private void LoadMirrorTypes()
        {
            comboBoxMirrorType.BeginUpdate();
            try
            {
                comboBoxMirrorType.Items.Clear();
                comboBoxMirrorType.Items.Add(new EnumItem(WrapMode.Tile, GetWrapModeDescription(WrapMode.Tile), true));
                comboBoxMirrorType.Items.Add(new EnumItem(WrapMode.TileFlipX, GetWrapModeDescription(WrapMode.TileFlipX), true));
                comboBoxMirrorType.Items.Add(new EnumItem(WrapMode.TileFlipY, GetWrapModeDescription(WrapMode.TileFlipY), true));
                comboBoxMirrorType.Items.Add(new EnumItem(WrapMode.TileFlipXY, GetWrapModeDescription(WrapMode.TileFlipXY), true));
            }
            finally
            {
                comboBoxMirrorType.EndUpdate();
            }
        }

        private string GetWrapModeDescription(WrapMode wrapModeValue)
        {
            switch (wrapModeValue)
            {
                // Plain Tile repeats without flipping, so it is captioned None. The flip modes are
                // captioned by the axis they flip.
                case WrapMode.Tile:
                    return AR.None;

                case WrapMode.TileFlipX:
                    return AR.Horizontal;

                case WrapMode.TileFlipY:
                    return AR.Vertical;

                case WrapMode.TileFlipXY:
                    return AR.Both;

                default:
                    return wrapModeValue.ToString();
            }
        }

        #endregion MirrorType

        #region OffsetLeft

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetLeft
        {
            // Reads the left stretch inset. The -1 marker and equality rules match OffsetX.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetLeft).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (offsetLeftHistory = BeginOrAppendToUndoGrouping(offsetLeftHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            offsetLeftHistory.Add(appearance);
                            appearance.PictureFill.OffsetLeft = value;
                        }
                    }
                }
            }
        }

        private void spinButtonLeft_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // The stretch spinners have no decimal places, so whole percentages reach the
                // fill.
                OffsetLeft = spinButtonLeft.ValueAsFloat;
            }
        }

        #endregion OffsetLeft

        #region OffsetRight

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetRight
        {
            // Right stretch inset, reduced the same way as OffsetLeft.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetRight).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (offsetRightHistory = BeginOrAppendToUndoGrouping(offsetRightHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            offsetRightHistory.Add(appearance);
                            appearance.PictureFill.OffsetRight = value;
                        }
                    }
                }
            }
        }

        private void spinButtonRight_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                OffsetRight = spinButtonRight.ValueAsFloat;
            }
        }

        #endregion OffsetRight

        #region OffsetTop

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetTop
        {
            // Top stretch inset, reduced the same way as OffsetLeft.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetTop).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (offsetTopHistory = BeginOrAppendToUndoGrouping(offsetTopHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            offsetTopHistory.Add(appearance);
                            appearance.PictureFill.OffsetTop = value;
                        }
                    }
                }
            }
        }

        private void spinButtonTop_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                OffsetTop = spinButtonTop.ValueAsFloat;
            }
        }

        #endregion OffsetTop

        #region OffsetBottom

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float OffsetBottom
        {
            // Bottom stretch inset, reduced the same way as OffsetLeft.
            get => appearances == null ? -1.0f : appearances.Select(appearance => appearance.PictureFill.OffsetBottom).SkipWhile(value => value == -1.0f).GetConsistentValue(-1.0f, (left, right) => left == right);
            set
            {
                if (appearances != null)
                {
                    using (offsetBottomHistory = BeginOrAppendToUndoGrouping(offsetBottomHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            offsetBottomHistory.Add(appearance);
                            appearance.PictureFill.OffsetBottom = value;
                        }
                    }
                }
            }
        }

        private void spinButtonBottom_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                OffsetBottom = spinButtonBottom.ValueAsFloat;
            }
        }

        #endregion OffsetBottom

        #region Transparency

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Transparency
        {
            // Integer version of the same reduction, with -1 as both the skipped value and the
            // fallback.
            get => appearances == null ? -1 : appearances.Select(appearance => appearance.PictureFill.Transparency).SkipWhile(value => value == -1).GetConsistentValue(-1);
            set
            {
                if (appearances != null)
                {
                    // Slider drags can fire many ValueChanged events. Reusing transparencyHistory
                    // lets the dialog fold them into a single undo step.
                    using (transparencyHistory = BeginOrAppendToUndoGrouping(transparencyHistory, FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            transparencyHistory.Add(appearance);
                            appearance.PictureFill.Transparency = value;
                        }
                    }
                }
            }
        }

        private void sliderTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // The slider has zero decimal places, so the cast to int does not lose a visible
                // fraction.
                Transparency = (int)sliderTransparency.Value;
            }
        }

        #endregion Transparency

        #region RotateWithShape

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoolState RotateWithShape
        {
            get => appearances == null ? BoolState.Indeterminate : appearances.Select(appearance => appearance.PictureFill.RotateWithShape ? BoolState.True : BoolState.False).GetConsistentValue(BoolState.Indeterminate);
            set
            {
                // Unlike the float settings, each change opens its own undo group directly on
                // UndoManager.
                if (appearances != null && value != BoolState.Indeterminate)
                {
                    using (var group = UndoManager.BeginUndoGrouping(FillEffects))
                    {
                        foreach (var appearance in appearances)
                        {
                            group.Add(appearance);
                            appearance.PictureFill.RotateWithShape = value == BoolState.True;
                        }
                    }
                }
            }
        }

        private void checkBoxRotate_CheckStateChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                RotateWithShape = checkBoxRotate.Checked ? BoolState.True : BoolState.False;
            }
        }

        #endregion RotateWithShape
        #endregion Properties
        
        /// <summary>
        /// Hides the options entirely when the selection is mixed or empty. Otherwise it enables
        /// one of the two stacked panels and brings it to the front, and sets the header caption.
        /// True selects the tiling panel and False selects the stretch panel.
        /// </summary>
        private void ShowTileOptions()
        {
            var tile = Tile;

            panelContainer.Visible = tile != BoolState.Indeterminate;
            if (panelContainer.Visible)
            {
                panelTile.Enabled = tile == BoolState.True;
                panelStretch.Enabled = tile == BoolState.False;

                if (tile == BoolState.True)
                {
                    panelTile.BringToFront();
                }
                else
                {
                    panelStretch.BringToFront();
                }

                // The tiling caption comes from this assembly's resources through the static
                // using. The stretch caption comes from the shared AR resources.
                labelOptions.Text = tile == BoolState.True ? TilingOptions : AR.StretchOptions;
            }

            labelOptions.Visible = tile != BoolState.Indeterminate;
        }

        /// <summary>
        /// The clipboard contents can change while the control is disabled, so the button state is
        /// recomputed whenever Enabled changes.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Activate();
        }

        private void buttonClipArt_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enables the clipboard button only when the clipboard holds bitmap data. When the control
        /// is disabled the button is left as it was. Any exception from the clipboard calls is
        /// caught and turns the button off.
        /// </summary>
        public void Activate()
        {
            try
            {
                if (Enabled)
                {
                    var data = ClipboardEx.GetDataObject();
                    buttonClipboard.Enabled = data != null && data.GetDataPresent(DataFormats.Bitmap);
                }
            }
            catch
            {
                buttonClipboard.Enabled = false;
            }
        }

        private void buttonClipboard_Click(object sender, EventArgs e)
        {
            // The bitmap check is repeated because the clipboard may have changed since Activate
            // last ran.
            var data = ClipboardEx.GetDataObject();
            if (data != null && data.GetDataPresent(DataFormats.Bitmap))
            {
                // GetDataPresent can succeed while GetData does not yield an Image. In that case
                // the ClipboardEx fallback is tried, and the using block disposes whichever image
                // results.
                using (var image = (data.GetData(DataFormats.Bitmap) as Image) ?? ClipboardEx.GetBitmapFromClipboardFallback())
                {
                    if (image != null)
                    {
                        // SetTexture works from a path, so the clipboard image is first written to
                        // a temp file whose name ends in .bmp. It is then applied with tile set to
                        // false.
                        var fileName = Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.GetTempFileName(".bmp");
                        image.Save(fileName);
                        SetTexture(fileName, false);
                    }
                }
            }
        }

        private void buttonFile_Click(object sender, EventArgs e)
        {
            string fileName;
            var mediaBrowser = new MediaBrowser();
            // Browse returns false when nothing is chosen, and the texture is left unchanged.
            if (mediaBrowser.Browse(out fileName))
            {
                SetTexture(fileName, false);
            }
        }

        private void SetTexture(string fileName, bool tile)
        {
            // Does nothing without a selection or when the path does not exist on disk, which
            // covers both browsed files and the clipboard temp file.
            if (appearances != null && File.Exists(fileName))
            {
                using (var group = UndoManager.BeginUndoGrouping(FillEffects))
                {
                    // One asset is created from the file and shared by every selected appearance,
                    // rather than one asset per appearance.
                    var asset = ProjectFile.Current.Assets.CreateAsset(fileName);
                    foreach (var appearance in appearances)
                    {
                        group.Add(appearance);
                        appearance.PictureFill.Asset = asset;
                    }
                    // Runs inside the open undo group. Changing CheckState raises
                    // checkBoxTile_CheckStateChanged, which goes through the Tile setter, so the
                    // tile state is applied together with the new asset. File and clipboard
                    // textures pass false, which switches to stretch mode; gallery textures pass
                    // true.
                    checkBoxTile.CheckState = tile ? CheckState.Checked : CheckState.Unchecked;
                }
            }
        }

        /// <summary>
        /// Returns the asset Source of the first appearance that has one, or an empty string when
        /// none has an asset or nothing is selected.
        /// </summary>
        private string TextureFileName()
        {
            if (appearances != null)
            {
                foreach (var appearance in appearances)
                {
                    var fill = appearance.PictureFill;

                    if (fill.Asset != null)
                    {
                        return fill.Asset.Source;
                    }
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// Set once the gallery is built, including when the Textures folder is missing. The list
        /// is therefore never rebuilt on later popups.
        /// </summary>
        private bool loadedtextures;
        /// <summary>
        /// Holds the file name of the texture last picked from the gallery.
        /// </summary>
        private string prevSelectedTexture;
        /// <summary>
        /// Builds the gallery on the first popup. It enlarges the popup from its designer size to
        /// fit 88-pixel items and adds each .jpeg file in the Textures folder under the startup
        /// path.
        /// </summary>
        private void LoadTextures()
        {
            if (!loadedtextures)
            {
                buttonTexture.PopUpWidth = 465;
                buttonTexture.PopUpHeight = 448;
                buttonTexture.ItemWidth = 88;
                buttonTexture.ItemHeight = 88;

                var initialTexture = TextureFileName();
                int initSelectedIndex = 0;
                var texturepath = Path.Combine(ZaldarenApplication.StartupPath, @"Textures\");

                // With no current asset, Papyrus.jpeg in the Textures folder is used as the entry
                // to preselect.
                if (string.IsNullOrEmpty(initialTexture))
                {
                    initialTexture = Path.Combine(texturepath, "Papyrus.jpeg");
                }

                if (Directory.Exists(texturepath))
                {
                    var fileList = Directory.GetFiles(texturepath, "*.jpeg");

                    buttonTexture.BeginAddListItems();
                    try
                    {
                        foreach (var file in fileList)
                        {
                            var texture = new Texture(file);
                            var newIndex = buttonTexture.AddListItem(texture);
                            // Compared as whole paths, ignoring case. An asset whose Source is
                            // stored in another form matches nothing, and the first item stays
                            // selected.
                            if (string.Compare(file, initialTexture, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                initSelectedIndex = newIndex;
                            }
                        }
                    }
                    finally
                    {
                        buttonTexture.EndAddListItems();
                    }

                    // Falls back to index 0 when no file matched, and selects only when at least
                    // one item was added.
                    if (buttonTexture.Items.Count > 0)
                    {
                        ((Texture)buttonTexture.Items[initSelectedIndex]).Select();
                    }
                }
                else
                {
                    // A missing Textures folder leaves an empty gallery.
                    buttonTexture.ClearList();
                }

                loadedtextures = true;
            }
        }



        /// <summary>
        /// Runs before each popup. LoadTextures returns at once after the first call.
        /// </summary>
        private void buttonTexture_BeforePopup(object sender, EventArgs e)
        {
            LoadTextures();
        }

        private void buttonTexture_SelectionChange(object sender, EventArgs e)
        {
            // The event arrives with the chosen Texture item as its sender. Any other sender is
            // ignored. Gallery textures are applied with tile set to true, so choosing one
            // switches the fill to tiling.
            var curTexture = sender as Texture;
            if (curTexture != null)
            {
                prevSelectedTexture = curTexture.Filename;
                SetTexture(curTexture.Filename, true);
            }
        }

    }
}
