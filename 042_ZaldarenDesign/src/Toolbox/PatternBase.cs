namespace Zaldaren.Design.Toolbox
{
    using System;
    using Zaldaren.Configuration;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    using Zaldaren.Collections.Generic;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Drawing2D;
    using Zaldaren.Enums;
    using Zaldaren.Undo;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;

    /// <summary>
    /// Control for editing a pattern.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class PatternBase : BaseUserControl
    {
        /// <summary>
        /// Edits the pattern type and the two pattern colors of every appearance in the current
        /// selection at once.
        /// </summary>
        private MetroLabel labelForegroundColor;
        private MetroLabel labelBackgroundColor;
        private Panel panelPatterns;
        private MetroListBox listBoxPatterns;
        private Controls.MetroColorPickerButton colorPickerForegroundColor;
        private Controls.MetroColorPickerButton colorPickerBackgroundColor;
        private ToolTipEx _tooltip;
        private bool updating;
        private IReadOnlyList<IAppearance> appearances;
        private IUndoGroup foreColorHistory;
        private IUndoGroup backColorHistory;
        private IUndoGroup patternTypeHistory;
        /// <summary>
        /// Name given to the undo groups this control opens; defaults to the fill effects resource
        /// string.
        /// </summary>
        private string transactionname = Properties.Resources.FillEffects;
        /// <summary>
        /// Index of the list item under the mouse, or -1 when there is none.
        /// </summary>
        private int _hoverindex = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="PatternBase"/> class.
        /// </summary>
        public PatternBase()
        {
            InitializeComponent();
            _tooltip = new ToolTipEx();

            // assign the tooltip texts
            colorPickerForegroundColor.Tooltip = Properties.Resources.ForegroundColor;
            colorPickerBackgroundColor.Tooltip = Properties.Resources.BackgroundColor;

            // add all the patterns
            listBoxPatterns.BeginUpdate();
            try
            {
                listBoxPatterns.Items.Clear();
                // Fills the list in enum order, so the list indexes follow the PatternType
                // declaration order minus None.
                foreach (PatternType pattern in Enum.GetValues(typeof(PatternType)))
                {
                    // there is not point in showing the none type
                    if (pattern != PatternType.Default)
                    {
                        listBoxPatterns.Items.Add(pattern);
                    }
                }
            }
            finally
            {
                listBoxPatterns.EndUpdate();
            }
        }

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PatternBase));
            labelForegroundColor = new MetroLabel();
            labelBackgroundColor = new MetroLabel();
            panelPatterns = new Panel();
            listBoxPatterns = new MetroListBox();
            colorPickerBackgroundColor = new Controls.MetroColorPickerButton();
            colorPickerForegroundColor = new Controls.MetroColorPickerButton();
            panelPatterns.SuspendLayout();
            SuspendLayout();

            // labelForegroundColor
            resources.ApplyResources(labelForegroundColor, "labelForegroundColor");
            labelForegroundColor.Name = "labelForegroundColor";

            // labelBackgroundColor
            resources.ApplyResources(labelBackgroundColor, "labelBackgroundColor");
            labelBackgroundColor.Name = "labelBackgroundColor";

            // panelPatterns
            resources.ApplyResources(panelPatterns, "panelPatterns");
            panelPatterns.Controls.Add(listBoxPatterns);
            panelPatterns.Name = "panelPatterns";
            panelPatterns.Paint += new PaintEventHandler(panelPatterns_Paint);

            // listBoxPatterns
            resources.ApplyResources(listBoxPatterns, "listBoxPatterns");
            listBoxPatterns.FormattingEnabled = true;
            listBoxPatterns.MultiColumn = true;
            listBoxPatterns.Name = "listBoxPatterns";
            listBoxPatterns.DrawItem += new DrawItemEventHandler(listBoxPatterns_DrawItem);
            listBoxPatterns.SelectedIndexChanged += new EventHandler(listBoxPatterns_SelectedIndexChanged);
            listBoxPatterns.MouseLeave += new EventHandler(listBoxPatterns_MouseLeave);
            listBoxPatterns.MouseMove += new MouseEventHandler(listBoxPatterns_MouseMove);

            // colorPickerBackgroundColor
            resources.ApplyResources(colorPickerBackgroundColor, "colorPickerBackgroundColor");
            colorPickerBackgroundColor.Name = "colorPickerBackgroundColor";
            colorPickerBackgroundColor.ShowDropArrow = true;
            colorPickerBackgroundColor.ThemeColorSelected += new ThemeColorEventHandler(colorPickerBackgroundColor_ThemeColorSelected);

            // colorPickerForegroundColor
            resources.ApplyResources(colorPickerForegroundColor, "colorPickerForegroundColor");
            colorPickerForegroundColor.Name = "colorPickerForegroundColor";
            colorPickerForegroundColor.ShowDropArrow = true;
            colorPickerForegroundColor.ThemeColorSelected += new ThemeColorEventHandler(colorPickerForeColor_ThemeColorSelected);

            // PatternBase
            resources.ApplyResources(this, "$this");
            BackColor = Color.Transparent;
            Controls.Add(panelPatterns);
            Controls.Add(colorPickerBackgroundColor);
            Controls.Add(labelBackgroundColor);
            Controls.Add(colorPickerForegroundColor);
            Controls.Add(labelForegroundColor);
            Name = "PatternBase";
            panelPatterns.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Gets or sets the name of the transaction.
        /// </summary>
        /// <value>
        /// The name of the transaction.
        /// </value>
        public string TransactionName
        {
            get
            {
                return transactionname;
            }
            set
            {
                transactionname = value;
            }
        }

        /// <summary>
        /// Begins the or append to undo grouping.
        /// </summary>
        /// <param name="appendToUndoGroup">The append to undo group.</param>
        /// <param name="actionName">Name of the action.</param>
        private IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            // Undo grouping exists only inside a tab dialog; anywhere else this returns null.
            if (ParentForm is TabDialog tabDialog)
            {
                return tabDialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
            }

            return null;
        }

        /// <summary>
        /// Resets the history.
        /// </summary>
        private void ResetHistory()
        {
            // While the undo manager is grouping, the stored groups are kept so further edits go
            // into the same undo step.
            if (UndoManager?.IsGrouping == true)
            {
                return;
            }

            foreColorHistory = null;
            backColorHistory = null;
            patternTypeHistory = null;
        }

        /// <summary>
        /// Sets the appearances.
        /// </summary>
        /// <param name="appearances">The appearances.</param>
        public void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            // A new selection starts new undo groups unless a grouping is still open.
            ResetHistory();

            this.appearances = appearances;

            // A null or empty list disables every child control.
            bool isenabled = appearances is { Count: > 0 };

            // The flag keeps the control updates below from writing back to the appearances
            // through their change handlers.
            updating = true;
            try
            {
                labelForegroundColor.Enabled = isenabled;
                labelBackgroundColor.Enabled = isenabled;

                // Read before the controls change; each value is Empty or None when the selection
                // disagrees.
                PatternType pattern = PatternType;
                ThemeColor foreColor = PatternForeColor;
                ThemeColor backColor = PatternBackColor;
                IPatternFill effect = null;
                if (isenabled)
                {
                    effect = appearances[0].PatternFill;
                }

                listBoxPatterns.Enabled = isenabled;
                if (isenabled)
                {
                    listBoxPatterns.SelectedIndex = listBoxPatterns.Items.IndexOf(pattern);
                }

                colorPickerForegroundColor.Enabled = isenabled;
                if (isenabled)
                {
                    // With mixed colors the picker shows the first appearance's color but is
                    // marked indeterminate.
                    colorPickerForegroundColor.Color = foreColor == ThemeColor.Empty ? effect.ForeColor : foreColor;
                    colorPickerForegroundColor.Indeterminate = foreColor == ThemeColor.Empty;
                }

                colorPickerBackgroundColor.Enabled = isenabled;
                if (isenabled)
                {
                    colorPickerBackgroundColor.Color = backColor == ThemeColor.Empty ? effect.BackColor : backColor;
                    colorPickerBackgroundColor.Indeterminate = backColor == ThemeColor.Empty;
                }
            }
            finally
            {
                updating = false;
            }

            listBoxPatterns.Invalidate();
        }

        /// <summary>
        /// Gets the undo manager.
        /// </summary>
        /// <value>
        /// The undo manager.
        /// </value>
        private static IUndoManager UndoManager => ProjectFile.Current?.UndoManager;
        /// <summary>
        /// Gets or sets the color of the fore.
        /// </summary>
        /// <value>
        /// The color of the fore.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor PatternForeColor
        {
            get
            {
                IReadOnlyList<IAppearance> appearancesLocal = appearances;
                // Alpha 100000 in the read value is used for every appearance, so only the color
                // itself decides agreement; Empty means no common value.
                return appearancesLocal == null ? ThemeColor.Empty : appearancesLocal.Select(appearance => ThemeColor.FromColor(appearance.PatternFill.ForeColor, 100000)).SkipWhile(color => color == ThemeColor.Empty).GetConsistentValue(ThemeColor.Empty);
            }

            set
            {
                if (appearances != null)
                {
                    // The group is stored in the field so repeated changes while grouping join one
                    // undo step.
                    using (IUndoGroup actionGrouping = foreColorHistory = BeginOrAppendToUndoGrouping(foreColorHistory, TransactionName))
                    {
                        foreach (IAppearance effect in appearances)
                        {
                            // Each appearance is added to the undo group before it is changed, so
                            // undo can restore it.
                            foreColorHistory?.Add(effect);
                            ISolid fill = effect.SolidFill;
                            // The new fore color takes its alpha from the appearance's solid fill
                            // color, not from the picked color.
                            effect.PatternFill.ForeColor = ThemeColor.FromColor(value, fill.Color.A);
                        }
                    }

                    listBoxPatterns.Invalidate();
                }
            }
        }

        /// <summary>
        /// Handles the ThemeColorSelected event of the colorPickerForeColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ThemeColorEventArgs"/> instance containing the event data.</param>
        private void colorPickerForeColor_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            // Changes made by SetAppearances are ignored so loading a selection does not create
            // undo entries.
            if (!updating)
            {
                PatternForeColor = e.Color;
            }
        }

        /// <summary>
        /// Gets or sets the color of the transparent.
        /// </summary>
        /// <value>
        /// The color of the transparent.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor PatternBackColor
        {
            get
            {
                IReadOnlyList<IAppearance> appearancesLocal = appearances;
                return appearancesLocal == null ? ThemeColor.Empty : appearancesLocal.Select(appearance => ThemeColor.FromColor(appearance.PatternFill.BackColor, 100000)).SkipWhile(color => color == ThemeColor.Empty).GetConsistentValue(ThemeColor.Empty);
            }

            set
            {
                if (appearances != null)
                {
                    using (IUndoGroup actionGrouping = backColorHistory = BeginOrAppendToUndoGrouping(backColorHistory, TransactionName))
                    {
                        foreach (IAppearance effect in appearances)
                        {
                            backColorHistory?.Add(effect);
                            ISolid fill = effect.SolidFill;
                            // As with the fore color, the alpha comes from the solid fill.
                            effect.PatternFill.BackColor = ThemeColor.FromColor(value, fill.Color.A);
                        }
                    }
                }

                // The list is redrawn even with no appearances, so the swatches show the current
                // colors.
                listBoxPatterns.Invalidate();
            }
        }

        /// <summary>
        /// Handles the ThemeColorSelected event of the colorPickerBackgroundColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ThemeColorEventArgs"/> instance containing the event data.</param>
        private void colorPickerBackgroundColor_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            if (!updating)
            {
                PatternBackColor = e.Color;
            }
        }

        /// <summary>
        /// Gets or sets the type of the pattern.
        /// </summary>
        /// <value>
        /// The type of the pattern.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PatternType PatternType
        {
            get
            {
                IReadOnlyList<IAppearance> appearancesLocal = appearances;
                // Mixed pattern types read back as None, which matches no list item.
                return appearancesLocal?.Select(appearance => appearance.PatternFill.PatternType).SkipWhile(pattern => pattern == PatternType.Default).GetConsistentValue(PatternType.Default) ?? PatternType.Default;
            }

            set
            {
                if (appearances != null)
                {
                    using (IUndoGroup actionGrouping = patternTypeHistory = BeginOrAppendToUndoGrouping(patternTypeHistory, TransactionName))
                    {
                        foreach (IAppearance effect in appearances)
                        {
                            patternTypeHistory?.Add(effect);
                            effect.PatternFill.PatternType = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the listBoxPatterns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void listBoxPatterns_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!updating)
            {
                object selected = listBoxPatterns.SelectedItem;
                // With nothing selected the pattern is set to None.
                PatternType = selected == null ? PatternType.Default : (PatternType)selected;
            }
        }

        /// <summary>
        /// Draws the item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DrawItemEventArgs"/> instance containing the event data.</param>
        private void listBoxPatterns_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (IDE.DesignMode)
            {
                e.Graphics.Clear(Color.White);
                return;
            }

            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            DrawItemState i = e.State;
            // The hovered item is drawn hot even though the list itself does not track hover.
            if (HoverIndex == e.Index)
            {
                i |= DrawItemState.HotLight;
            }

            DrawingHelper.DrawLayerBackground(e.Graphics, e.Bounds, i, true);
            if (e.Index >= 0)
            {
                Rectangle bounds = e.Bounds;
                bounds.Inflate(-3, -3);
                ThemeColor foreColor = PatternForeColor;
                // If the selection disagrees on a color, the first appearance's color is used, and
                // a theme color when there are none.
                if (foreColor.IsEmpty)
                {
                    foreColor = appearances != null && appearances.Count > 0 ? appearances[0].PatternFill.ForeColor : ThemeColor.FromTheme(ThemeColorType.Dark1);
                }

                ThemeColor backTransparentColor = PatternBackColor;
                if (backTransparentColor.IsEmpty)
                {
                    backTransparentColor = appearances != null && appearances.Count > 0 ? appearances[0].PatternFill.BackColor : ThemeColor.FromTheme(ThemeColorType.Light1);
                }
                
                // Each swatch is drawn with the current colors, so color changes must invalidate
                // the list to update it.
                using (Bitmap bitmap = PatternFill.GetBitmapFromPattern((PatternType)listBoxPatterns.Items[e.Index], foreColor, backTransparentColor, ProjectProvider.DrawingTheme))
                {
                    using (TextureBrush texture = new TextureBrush(bitmap))
                    {
                        e.Graphics.FillRectangle(texture, bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Paint event of the panelPatterns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PaintEventArgs"/> instance containing the event data.</param>
        private void panelPatterns_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            // Width and height less one keep the right and bottom border lines inside the panel.
            Rectangle rect = new Rectangle(0, 0, panelPatterns.Width - 1, panelPatterns.Height - 1);
            using (Pen pen = new Pen(Color.FromArgb(130, 135, 144)))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Gets or sets the hover index.
        /// </summary>
        /// <value>
        /// The hover index.
        /// </value>
        public int HoverIndex
        {
            get { return _hoverindex; }
            set
            {
                // Only the item that lost the hover and the one that gained it are redrawn, not
                // the whole list.
                if (_hoverindex != value)
                {
                    string text;
                    if (_hoverindex != -1)
                    {
                        Rectangle rectangleItem = listBoxPatterns.GetItemRectangle(_hoverindex);
                        listBoxPatterns.Invalidate(rectangleItem);
                    }

                    _hoverindex = value;
                    if (_hoverindex != -1)
                    {
                        Rectangle rectangleItem = listBoxPatterns.GetItemRectangle(_hoverindex);
                        listBoxPatterns.Invalidate(rectangleItem);
                    }

                    text = _hoverindex == -1 ? string.Empty : HoverPatternType.GetDescription();
                    // Hiding first makes the tooltip text refresh when the mouse moves between
                    // items.
                    _tooltip.Hide();
                    _tooltip.SetToolTip(listBoxPatterns, text);
                }
            }
        }

        /// <summary>
        /// Gets the hover pattern.
        /// </summary>
        /// <value>
        /// The hover pattern.
        /// </value>
        public PatternType HoverPatternType
        {
            get { return _hoverindex == -1 ? PatternType.Default : (PatternType)listBoxPatterns.Items[_hoverindex]; }
        }

        /// <summary>
        /// Handles the MouseMove event of the listBoxPatterns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void listBoxPatterns_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // IndexFromPoint gives -1 over empty space, which clears the hover.
            HoverIndex = listBoxPatterns.IndexFromPoint(e.Location);
        }

        /// <summary>
        /// Handles the MouseLeave event of the listBoxPatterns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void listBoxPatterns_MouseLeave(object sender, System.EventArgs e)
        {
            HoverIndex = -1;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is created here, not by the designer code, so it is disposed here.
                _tooltip?.Dispose();
                _tooltip = null;
            }

            base.Dispose(disposing);
        }
    }
}
