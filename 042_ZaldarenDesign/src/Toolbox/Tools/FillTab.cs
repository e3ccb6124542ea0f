/*
 * Presents the fill choices for the current selection as radio buttons, each paired with an editor
 * panel inside panelContainer. SetAppearances loads a selection: it raises the updating flag,
 * checks and enables the buttons from the appearances' common FillType, and passes the appearances
 * to every editor. When the user checks a button, its CheckedChanged handler writes the new
 * FillType to all appearances in one undo group, hands the appearances to PictureTab and shows the
 * matching editor. While SetAppearances runs, the same handlers only show the editor.
 * AuthoringApplySolidFillColor drives the same path from code.
 */
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;

namespace Zaldaren.Design.Toolbox.Tools
{
    public class FillTab : ToolTab
    {
        #region UI Components (Controls)
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonGradientFill;
        private Zaldaren.Windows.Forms.BufferedPanel panelContainer;
        private Zaldaren.Windows.Forms.BufferedPanel panelNone;
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonSolidFill;
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonNoFill;
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonPictureFill;
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonSlideFill;
        protected GradientBase gradientBase;
        private Zaldaren.Windows.Forms.BufferedPanel panelSolid;
        private SolidBase solidBase;
        private Zaldaren.Windows.Forms.BufferedPanel panelTexture;
        protected TextureBase textureBase;
        protected Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButtonPatternFill;
        private Zaldaren.Windows.Forms.BufferedPanel panelPattern;
        private PatternBase patternBase;
        private System.ComponentModel.IContainer components;// Required designer variable.
        #endregion
        /// <summary>
        /// True only while SetAppearances is copying the selection into the controls. The
        /// CheckedChanged handlers test it, so loading a selection shows the right editor without
        /// writing FillType back to the appearances or opening an undo group.
        /// </summary>
        bool updating;

        /// <summary>
        /// Selects solid fill and then sets its colour, as a user would. It throws
        /// InvalidOperationException when the solid button is disabled. SetAppearances disables it
        /// for a null or empty selection, for a selection made only of line shapes, and for
        /// appearances whose fill or solid fill support is BoolState.False.
        /// </summary>
        internal void AuthoringApplySolidFillColor(ThemeColor color)
        {
            if (!radioButtonSolidFill.Enabled)
            {
                throw new System.InvalidOperationException("Solid fill is not enabled for the current selection.");
            }

            // When this changes the check state, radioButtonSolidFill_CheckedChanged writes
            // FillType.Solid to every appearance and shows panelSolid, so the colour set below
            // lands on a solid fill.
            radioButtonSolidFill.Checked = true;
            solidBase.SolidBaseColor = color;
        }


        /// <summary>
        /// Names the undo group opened by the FillType setter. Changing it through TransactionName
        /// does not change the TransactionName already given to solidBase and patternBase.
        /// </summary>
        private string transactionname = Zaldaren.Design.Properties.Resources.FillEffects;

        public FillTab()
        {
            InitializeComponent();
            solidBase.TransactionName = Zaldaren.Design.Properties.Resources.FillEffects;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillTab));
            radioButtonGradientFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            panelContainer = new Zaldaren.Windows.Forms.BufferedPanel();
            panelPattern = new Zaldaren.Windows.Forms.BufferedPanel();
            patternBase = new PatternBase();
            panelTexture = new Zaldaren.Windows.Forms.BufferedPanel();
            textureBase = new TextureBase();
            gradientBase = new GradientBase();
            panelNone = new Zaldaren.Windows.Forms.BufferedPanel();
            panelSolid = new Zaldaren.Windows.Forms.BufferedPanel();
            solidBase = new SolidBase();
            radioButtonSolidFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            radioButtonNoFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            radioButtonPictureFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            radioButtonSlideFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            radioButtonPatternFill = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            panelContainer.SuspendLayout();
            panelPattern.SuspendLayout();
            panelTexture.SuspendLayout();
            panelSolid.SuspendLayout();
            SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            // 
            // radioButtonGradientFill
            // 
            resources.ApplyResources(radioButtonGradientFill, "radioButtonGradientFill");
            radioButtonGradientFill.Name = "radioButtonGradientFill";
            radioButtonGradientFill.TabStop = true;
            radioButtonGradientFill.CheckedChanged += radioButtonGradientFill_CheckedChanged;
            // 
            // panelContainer
            // 
            resources.ApplyResources(panelContainer, "panelContainer");
            panelContainer.AllowHitTest = true;
            panelContainer.Controls.Add(panelPattern);
            panelContainer.Controls.Add(panelTexture);
            panelContainer.Controls.Add(gradientBase);
            panelContainer.Controls.Add(panelNone);
            panelContainer.Controls.Add(panelSolid);
            panelContainer.Name = "panelContainer";
            // 
            // panelPattern
            // 
            resources.ApplyResources(panelPattern, "panelPattern");
            panelPattern.AllowHitTest = true;
            panelPattern.Controls.Add(patternBase);
            panelPattern.Name = "panelPattern";
            // 
            // patternBase
            // 
            resources.ApplyResources(patternBase, "patternBase");
            patternBase.AllowHitTest = true;
            patternBase.BackColor = System.Drawing.Color.Transparent;
            patternBase.ForeColor = System.Drawing.Color.Black;
            patternBase.HoverIndex = -1;
            patternBase.Name = "patternBase";
            patternBase.TransactionName = Zaldaren.Design.Properties.Resources.FillEffects;
            // 
            // panelTexture
            // 
            resources.ApplyResources(panelTexture, "panelTexture");
            panelTexture.AllowHitTest = true;
            panelTexture.Controls.Add(textureBase);
            panelTexture.Name = "panelTexture";
            // 
            // textureBase
            // 
            resources.ApplyResources(textureBase, "textureBase");
            textureBase.AllowHitTest = true;
            textureBase.BackColor = System.Drawing.Color.Transparent;
            textureBase.ForeColor = System.Drawing.Color.Black;
            textureBase.Name = "textureBase";
            // 
            // gradientBase
            // 
            resources.ApplyResources(gradientBase, "gradientBase");
            gradientBase.AllowHitTest = true;
            gradientBase.BackColor = System.Drawing.Color.Transparent;
            gradientBase.ForeColor = System.Drawing.Color.Black;
            gradientBase.Name = "gradientBase";
            // 
            // panelNone
            // 
            resources.ApplyResources(panelNone, "panelNone");
            panelNone.AllowHitTest = true;
            panelNone.Name = "panelNone";
            // 
            // panelSolid
            // 
            resources.ApplyResources(panelSolid, "panelSolid");
            panelSolid.AllowHitTest = true;
            panelSolid.Controls.Add(solidBase);
            panelSolid.Name = "panelSolid";
            // 
            // solidBase
            // 
            resources.ApplyResources(solidBase, "solidBase");
            solidBase.AllowHitTest = true;
            solidBase.BackColor = System.Drawing.Color.Transparent;
            solidBase.ForeColor = System.Drawing.Color.Black;
            solidBase.Name = "solidBase";
            solidBase.TransactionName = Zaldaren.Design.Properties.Resources.FillEffects;
            // 
            // radioButtonSolidFill
            // 
            resources.ApplyResources(radioButtonSolidFill, "radioButtonSolidFill");
            radioButtonSolidFill.Name = "radioButtonSolidFill";
            radioButtonSolidFill.TabStop = true;
            radioButtonSolidFill.CheckedChanged += radioButtonSolidFill_CheckedChanged;
            // 
            // radioButtonNoFill
            // 
            resources.ApplyResources(radioButtonNoFill, "radioButtonNoFill");
            radioButtonNoFill.Name = "radioButtonNoFill";
            radioButtonNoFill.TabStop = true;
            radioButtonNoFill.CheckedChanged += radioButtonNoFill_CheckedChanged;
            // 
            // radioButtonPictureFill
            // 
            resources.ApplyResources(radioButtonPictureFill, "radioButtonPictureFill");
            radioButtonPictureFill.Name = "radioButtonPictureFill";
            radioButtonPictureFill.TabStop = true;
            radioButtonPictureFill.CheckedChanged += radioButtonPictureFill_CheckedChanged;
            // 
            // radioButtonSlideFill
            // 
            resources.ApplyResources(radioButtonSlideFill, "radioButtonSlideFill");
            radioButtonSlideFill.Name = "radioButtonSlideFill";
            radioButtonSlideFill.TabStop = true;
            radioButtonSlideFill.CheckedChanged += radioButtonSlideFill_CheckedChanged;
            // 
            // radioButtonPatternFill
            // 
            resources.ApplyResources(radioButtonPatternFill, "radioButtonPatternFill");
            radioButtonPatternFill.Name = "radioButtonPatternFill";
            radioButtonPatternFill.TabStop = true;
            radioButtonPatternFill.CheckedChanged += radioButtonPatternFill_CheckedChanged;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(radioButtonPatternFill);
            Controls.Add(radioButtonNoFill);
            Controls.Add(radioButtonSolidFill);
            Controls.Add(panelContainer);
            Controls.Add(radioButtonGradientFill);
            Controls.Add(radioButtonPictureFill);
            Controls.Add(radioButtonSlideFill);
            Name = "FillTab";
            Controls.SetChildIndex(labelDescription, 0);
            Controls.SetChildIndex(radioButtonSlideFill, 0);
            Controls.SetChildIndex(radioButtonPictureFill, 0);
            Controls.SetChildIndex(radioButtonGradientFill, 0);
            Controls.SetChildIndex(panelContainer, 0);
            Controls.SetChildIndex(radioButtonSolidFill, 0);
            Controls.SetChildIndex(radioButtonNoFill, 0);
            Controls.SetChildIndex(radioButtonPatternFill, 0);
            panelContainer.ResumeLayout(false);
            panelPattern.ResumeLayout(false);
            panelTexture.ResumeLayout(false);
            panelSolid.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
   
        public string TransactionName
        {
            set { this.transactionname = value; }
            get { return this.transactionname; }
        }


        public Zaldaren.Design.Toolbox.Tools.PictureTab PictureTab { get; set; }

        /// <summary>
        /// Keeps PictureTab showing the same appearances after a fill type change, and does nothing
        /// when no PictureTab has been assigned.
        /// </summary>
        private void UpdatePictureTab()
        {
            if (this.PictureTab != null)
            this.PictureTab.SetAppearances(this.appearances);
        }

        /// <summary>
        /// Example: with two selected line shapes, hasDrawingShape is true, so value is Default and
        /// enabled is false. No button is checked, all six are disabled and panelContainer is
        /// hidden. Each button's Enabled also needs its own effect to be supported, and any result
        /// other than BoolState.False counts as supported.
        /// </summary>
        public override void SetAppearances(System.Collections.Generic.IReadOnlyList<IAppearance> appearances)
        {
            base.SetAppearances(appearances);
            var selectedShapes = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;
            bool hasDrawingShape = selectedShapes.Count > 0 && selectedShapes.All(shape => shape is Zaldaren.Design.Shapes.Simple.ILineShape);
            bool enabled = appearances != null && appearances.Count > 0 && !hasDrawingShape && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.Fill) != BoolState.False;
            // Set before the Checked assignments, because their CheckedChanged handlers would
            // otherwise write FillType back to the appearances. The finally block clears it even
            // if an editor throws, so later clicks still take effect.
            updating = true;
            try
            {
                // The six assignments check at most one radio button. Default and Indeterminate check
                // none of them and also hide the editor panels.
                var value = hasDrawingShape ? FillType.Default : this.FillType;
                this.radioButtonNoFill.Checked = value == FillType.None;
                this.radioButtonSolidFill.Checked = value == FillType.Solid;
                this.radioButtonGradientFill.Checked = value == FillType.Gradient;
                this.radioButtonPictureFill.Checked = value == FillType.Picture;
                this.radioButtonPatternFill.Checked = value == FillType.Pattern;
                this.radioButtonSlideFill.Checked = value == FillType.Slide;
                this.radioButtonNoFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.NoFill) != BoolState.False;
                this.radioButtonSolidFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.SolidFill) != BoolState.False;
                this.radioButtonGradientFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.GradientFill) != BoolState.False;
                this.radioButtonPictureFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.PictureFill) != BoolState.False;
                this.radioButtonPatternFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.PatternFill) != BoolState.False;
                this.radioButtonSlideFill.Enabled = enabled && Zaldaren.Design.UI.Ribbon.FormatterContext.SupportsEffect(appearances, VisualEffect.SlideFill) != BoolState.False;
                this.panelContainer.Visible = value != FillType.Default && value != FillType.Indeterminate;
                // Every editor is refreshed here, whichever button ends up checked.
                this.solidBase.SetAppearances(EffectType.Fill, appearances);
                this.gradientBase.SetAppearances(EffectType.Fill, appearances);
                this.textureBase.SetAppearances(appearances);
                this.patternBase.SetAppearances(appearances);
            }
            finally
            {
                updating = false;
            }
        }

        public FillType FillType
        {
            // Leading Default values are skipped, but later ones are not. For example, [Default, Solid,
            // Solid] yields Solid, while [Solid, Default] gives GetConsistentValue a Default to compare.
            // A null list gives Default.
            get
            {
                var appearances = this.appearances;
                if (appearances == null)
                {
                    return FillType.Default;
                }

                return appearances
                    .Select(appearance => appearance.FillType)
                    .SkipWhile(value => value == FillType.Default)
                    .GetConsistentValue(FillType.Default);
            }
            // Each appearance is added to the undo group before its FillType changes, and the
            // using block closes the group after all of them are written. With a null list nothing
            // is written, but panel visibility and PictureTab are still refreshed.
            set
            {
                if (this.appearances != null)
                {
                    using (var group = UndoManager.BeginUndoGrouping(this.TransactionName))
                    {
                        foreach (var appearance in this.appearances)
                        {
                            group.Add(appearance);
                            appearance.FillType = value;
                        }
                    }
                }

                // The getter is read again rather than using value. With no appearances it returns
                // Default, which hides the panel.
                this.panelContainer.Visible = this.FillType != FillType.Default;
                this.UpdatePictureTab();
            }
        }

        /// <summary>
        /// Every handler follows one pattern. It acts only for the button that became checked,
        /// since the button being unchecked raises CheckedChanged too. It writes FillType only when
        /// not updating, and it shows its editor panel either way.
        /// </summary>
        private void radioButtonNoFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonNoFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.None;
                }

                ShowControl(this.panelNone);
            }
        }

        private void radioButtonSolidFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonSolidFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.Solid;
                }

                ShowControl(this.panelSolid);
            }
        }

        private void radioButtonGradientFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonGradientFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.Gradient;
                    // Refreshes the gradient editor after the write so it reflects the new
                    // gradient fill; the other handlers do not refresh their editor.
                    this.gradientBase.SetAppearances(EffectType.Fill, this.appearances);
                }
                ShowControl(this.gradientBase);
            }
        }

        private void radioButtonPictureFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonPictureFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.Picture;
                }
                ShowControl(this.panelTexture);
            }
        }

        private void radioButtonSlideFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonSlideFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.Slide;
                }
                // Slide fill has no editor of its own, so it shows the same empty panel as no
                // fill.
                ShowControl(this.panelNone);
            }
        }

        public override void Activate()
        {
            // Activation is passed on to textureBase only; the other editors are not activated
            // here.
            base.Activate();
            if (this.textureBase != null)
                this.textureBase.Activate();
        }

        private void radioButtonPatternFill_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.radioButtonPatternFill.Checked)
            {
                if (!updating)
                {
                    this.FillType = FillType.Pattern;
                }
                ShowControl(this.panelPattern);
            }
        }
    }
}
