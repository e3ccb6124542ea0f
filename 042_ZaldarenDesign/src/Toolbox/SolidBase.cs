/*
 * Edits the solid fill or solid line of a list of appearances through a color picker and a
 * transparency slider, recording the changes in undo groups. SetAppearances stores the list and
 * effect type, then reads the shared color and transparency back through the two properties to set
 * up the controls. It marks a control indeterminate when the appearances disagree. User edits flow
 * from the control handlers into the property setters, which write the solid of every appearance
 * and add each appearance to an undo group obtained from the parent TabDialog. The updating flag
 * keeps the setup writes from counting as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox
{
    [ToolboxItem(false)]
    public sealed class SolidBase : BaseUserControl
    {
        private readonly System.ComponentModel.Container components;
        private MetroLabel labelSolidColor;
        private Slider sliderSolidTransparency;
        private Controls.MetroColorPickerButton colorPickerSolidColor;
        /// <summary>
        /// True while SetAppearances fills the controls, so the picker and slider handlers do not
        /// write those values back.
        /// </summary>
        private bool updating;
        private IReadOnlyList<IAppearance>? appearances;
        /// <summary>
        /// Selects whether SolidFill or SolidLine of each appearance is read and written.
        /// </summary>
        private EffectType effecttype;
        /// <summary>
        /// Group kept across successive edits so they append to one grouping; ResetHistory clears
        /// it.
        /// </summary>
        private IUndoGroup? undoGroup;
        private string transactionname = Properties.Resources.FillEffects;

        public SolidBase()
        {
            InitializeComponent();
            this.colorPickerSolidColor.Tooltip = Properties.Resources.Color;
            // These localized settings run after InitializeComponent, so they replace the
            // designer's label text.
            this.sliderSolidTransparency.LabelText = Properties.Resources.AndTransparencyColon;
            this.sliderSolidTransparency.Suffix = Properties.Resources.Percentage;

            this.colorPickerSolidColor.Image = StockResources.GetSharedImage(StockImages.PaintPalette);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolidBase));
            this.labelSolidColor = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.colorPickerSolidColor = new Zaldaren.Design.Controls.MetroColorPickerButton();
            this.sliderSolidTransparency = new Zaldaren.Design.Toolbox.Slider();
            this.SuspendLayout();
            // 
            // labelSolidColor
            // 
            resources.ApplyResources(this.labelSolidColor, "labelSolidColor");
            this.labelSolidColor.Name = "labelSolidColor";
            // 
            // colorPickerSolidColor
            // 
            resources.ApplyResources(this.colorPickerSolidColor, "colorPickerSolidColor");
            this.colorPickerSolidColor.Name = "colorPickerSolidColor";
            this.colorPickerSolidColor.ShowDropArrow = true;
            this.colorPickerSolidColor.ThemeColorSelected += new ThemeColorEventHandler(this.colorPickerSolidColor_ThemeColorSelected);
            // 
            // sliderSolidTransparency
            // 
            resources.ApplyResources(this.sliderSolidTransparency, "sliderSolidTransparency");
            this.sliderSolidTransparency.AllowHitTest = true;
            this.sliderSolidTransparency.BackColor = System.Drawing.Color.Transparent;
            this.sliderSolidTransparency.DecimalPlaces = 0;
            this.sliderSolidTransparency.ForeColor = System.Drawing.Color.Black;
            this.sliderSolidTransparency.LabelText = "&Value:";
            this.sliderSolidTransparency.LargeChange = 1;
            this.sliderSolidTransparency.Name = "sliderSolidTransparency";
            this.sliderSolidTransparency.SmallChange = 1;
            this.sliderSolidTransparency.ValueChanged += new System.EventHandler(this.sliderSolidTransparency_ValueChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.colorPickerSolidColor);
            this.Controls.Add(this.sliderSolidTransparency);
            this.Controls.Add(this.labelSolidColor);
            this.Name = "SolidBase";
            this.ResumeLayout(false);
        }

        public string TransactionName
        {
            get => transactionname;
            set => transactionname = value;
        }

        private IUndoGroup? BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            // Only a TabDialog parent supplies undo grouping; on other forms null comes back and
            // the setters change the appearances without recording them.
            if (ParentForm is TabDialog tabDialog)
            {
                return tabDialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
            }

            return null;
        }

        private void ResetHistory()
        {
            // While the undo manager is still grouping, the group is kept so edits after switching
            // appearances join it; otherwise the next edit starts a new group.
            if (UndoManager != null && UndoManager.IsGrouping)
                return;

            this.undoGroup = null;
        }

        public void SetAppearances(EffectType effectType, IReadOnlyList<IAppearance>? appearances)
        {
            ResetHistory();

            this.appearances = appearances;
            this.effecttype = effectType;

            // A null list and an empty list both disable the controls and leave their values
            // unchanged.
            bool validAppearances = appearances != null && appearances.Count > 0;

            updating = true;
            try
            {
                this.labelSolidColor.Enabled = validAppearances;

                // Read after the fields are assigned, so the value comes from the new appearances,
                // not the previous ones.
                var currentColor = this.SolidBaseColor;

                ISolid? firstSolid = null;
                if (validAppearances)
                {
                    firstSolid = this.effecttype == EffectType.Fill
                        ? appearances![0].SolidFill
                        : appearances![0].SolidLine;
                }

                this.colorPickerSolidColor.Enabled = validAppearances;
                if (validAppearances)
                {
                    // When the appearances share no single color, the picker shows the first
                    // appearance's color but is flagged indeterminate.
                    this.colorPickerSolidColor.Color = (currentColor == ThemeColor.Empty)
                        ? firstSolid!.Color
                        : currentColor;
                    this.colorPickerSolidColor.Indeterminate = (currentColor == ThemeColor.Empty);
                }

                var currentTransparency = SolidColorTransparency;

                this.sliderSolidTransparency.Enabled = validAppearances;
                if (validAppearances)
                {
                    // Alpha runs from 0 to 100000; A = 75000 gives 100 - 75 = 25 percent
                    // transparency.
                    var calculatedTransparency = (int)Math.Round(100f - (firstSolid!.Color.A / 100000f * 100f));

                    // base the default values off of the first appearance
                    this.sliderSolidTransparency.Value = currentTransparency == -1
                        ? calculatedTransparency
                        : currentTransparency;
                    this.sliderSolidTransparency.Indeterminate = (currentTransparency == -1);
                }
            }
            finally
            {
                updating = false;
            }
        }

        private static IUndoManager? UndoManager => ProjectFile.Current?.UndoManager;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor SolidBaseColor
        {
            // Every color is taken at full alpha 100000, so appearances that differ only in
            // transparency count as the same color; Empty stands for no shared color.
            get => appearances?.Select(appearance => (effecttype == EffectType.Fill) ? appearance.SolidFill : appearance.SolidLine)
                .Select(solid => ThemeColor.FromColor(solid.Color, 100000))
                .SkipWhile(color => color == ThemeColor.Empty)
                .GetConsistentValue(ThemeColor.Empty) ?? ThemeColor.Empty;

            set
            {
                if (appearances != null)
                {
                    // The group is stored in the field for later appends and also bound to a local
                    // that is disposed when this block ends.
                    using var undoGroup = this.undoGroup = BeginOrAppendToUndoGrouping(this.undoGroup, TransactionName);
                    foreach (var appearance in appearances)
                    {
                        this.undoGroup?.Add(appearance);
                        var solid = (effecttype == EffectType.Fill ? appearance.SolidFill : appearance.SolidLine)!;
                        // Keeps each solid's current alpha, so a color change leaves transparency
                        // as it was.
                        solid.Color = ThemeColor.FromColor(value, solid.Color.A);
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SolidColorTransparency
        {
            // Converts alpha to a rounded percentage as SetAppearances does; -1 means the
            // appearances share no single value or there are none.
            get => appearances?.Select(appearance => (effecttype == EffectType.Fill) ? appearance.SolidFill : appearance.SolidLine)
                .Select(solid => (int)Math.Round(100f - (solid.Color.A / 100000f * 100f)))
                .SkipWhile(transparency => transparency == -1)
                .GetConsistentValue(-1) ?? -1;
                
            set
            {
                if (appearances != null)
                {
                    using var undoGroup = this.undoGroup = BeginOrAppendToUndoGrouping(this.undoGroup, TransactionName);
                    foreach (var appearance in appearances)
                    {
                        this.undoGroup?.Add(appearance);
                        ISolid solid = (effecttype == EffectType.Fill) ? appearance.SolidFill : appearance.SolidLine!;
                        var color = solid.Color;
                        // Inverse of the getter: 25 percent gives 100000 - 25000 = 75000 while the
                        // color itself is kept.
                        var alpha = 100000 - (int)Math.Round(100000f * (value / 100f));
                        solid.Color = ThemeColor.FromColor(color, alpha);
                    }
                }
            }
        }

        private void colorPickerSolidColor_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            if (!updating)
            {
                this.SolidBaseColor = e.Color;
            }
        }

        private void sliderSolidTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // The cast drops any fractional part of the slider value before it is applied.
                this.SolidColorTransparency = (int)this.sliderSolidTransparency.Value;
            }
        }
    }
}
