using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox.Tools
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Line style tool tab: the width, compound and dash type of the outline and its begin and end
    /// arrows. The values shown are those the selection shares; a value the shapes do not share is
    /// left blank. Each change is one undo step named by the LineStyle resource. The tab is
    /// enabled only while the selection has an outline (its line is solid or gradient).
    /// </summary>
    public sealed class LineStyleTab : ToolTab
    {
        private const float MaximumLineWidth = 100f;

        private readonly TableLayoutPanel table;
        private readonly Slider sliderWidth;
        private readonly ComboBox comboBoxCompound;
        private readonly ComboBox comboBoxDash;
        private readonly ComboBox comboBoxBeginType;
        private readonly ComboBox comboBoxBeginSize;
        private readonly ComboBox comboBoxEndType;
        private readonly ComboBox comboBoxEndSize;

        /// <summary>Set while SetAppearances loads the selection, so the handlers write nothing back.</summary>
        private bool updating;

        public LineStyleTab()
        {
            SuspendLayout();
            labelDescription.Text = Resources.LineStyle;
            labelDescription.LabelType = MetroLabelType.Header;
            labelDescription.Dock = DockStyle.Top;

            sliderWidth = new Slider
            {
                Name = "sliderWidth",
                LabelText = Resources.LineWidth,
                Suffix = Resources.PixelsPostFix,
                Minimum = 0f,
                Maximum = MaximumLineWidth,
                DecimalPlaces = 2,
                Increment = 0.25f,
                Dock = DockStyle.Top,
            };
            sliderWidth.ValueChanged += SliderWidth_ValueChanged;

            comboBoxCompound = CreateCombo("comboBoxCompound", Enum.GetValues(typeof(CompoundType)).Cast<object>().Where(value => (CompoundType)value != CompoundType.Custom));
            comboBoxDash = CreateCombo("comboBoxDash", Enum.GetValues(typeof(DashType)).Cast<object>().Where(value => (DashType)value != DashType.Custom));
            comboBoxBeginType = CreateCombo("comboBoxBeginType", Enum.GetValues(typeof(ArrowType)).Cast<object>().Where(value => (ArrowType)value != ArrowType.Default));
            comboBoxBeginSize = CreateCombo("comboBoxBeginSize", Enum.GetValues(typeof(ArrowSize)).Cast<object>().Where(value => (ArrowSize)value != ArrowSize.Default));
            comboBoxEndType = CreateCombo("comboBoxEndType", Enum.GetValues(typeof(ArrowType)).Cast<object>().Where(value => (ArrowType)value != ArrowType.Default));
            comboBoxEndSize = CreateCombo("comboBoxEndSize", Enum.GetValues(typeof(ArrowSize)).Cast<object>().Where(value => (ArrowSize)value != ArrowSize.Default));

            table = new TableLayoutPanel
            {
                Name = "table",
                ColumnCount = 2,
                AutoSize = true,
                Dock = DockStyle.Top,
                Padding = new Padding(0, 8, 0, 0),
            };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            AddRow(Resources.CompoundType, comboBoxCompound);
            AddRow(Resources.DashType, comboBoxDash);
            AddRow(Resources.BeginType, comboBoxBeginType);
            AddRow(Resources.BeginSize, comboBoxBeginSize);
            AddRow(Resources.EndType, comboBoxEndType);
            AddRow(Resources.EndSize, comboBoxEndSize);

            Controls.Add(table);
            Controls.Add(sliderWidth);
            // Docking goes from the last child to the first: the heading, then the width, then the table.
            Controls.SetChildIndex(labelDescription, Controls.Count - 1);
            Name = "LineStyleTab";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>The line colour tab of the same dialog, which refreshes this tab when the line type changes.</summary>
        public LineColorTab LineColorTab { get; set; }

        public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            base.SetAppearances(appearances);

            var styles = LineStyles;
            bool enabled = styles.Count > 0 && appearances.Any(appearance => appearance.LineType is LineType.Solid or LineType.Gradient);

            updating = true;
            try
            {
                float width = styles.Select(style => style.LineWidth).GetConsistentValue(-1f);
                sliderWidth.Indeterminate = width < 0;
                sliderWidth.Value = width < 0 ? 0 : Math.Min(width, MaximumLineWidth);
                Select(comboBoxCompound, styles.Select(style => style.LineCompoundType).GetConsistentValue(CompoundType.Custom));
                Select(comboBoxDash, styles.Select(style => style.LineDashType).GetConsistentValue(DashType.Custom));
                Select(comboBoxBeginType, styles.Select(style => style.ArrowBeginType).GetConsistentValue(ArrowType.Default));
                Select(comboBoxBeginSize, styles.Select(style => style.ArrowBeginSize).GetConsistentValue(ArrowSize.Default));
                Select(comboBoxEndType, styles.Select(style => style.ArrowEndType).GetConsistentValue(ArrowType.Default));
                Select(comboBoxEndSize, styles.Select(style => style.ArrowEndSize).GetConsistentValue(ArrowSize.Default));
                sliderWidth.Enabled = table.Enabled = enabled;
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>The line styles of the appearances shown, none while there are no appearances.</summary>
        private IReadOnlyList<ILineStyle> LineStyles =>
            appearances?.Select(appearance => appearance.LineStyle).Where(style => style != null).ToList() ?? (IReadOnlyList<ILineStyle>)Array.Empty<ILineStyle>();

        /// <summary>Sets a value on every line style shown, in one undo step.</summary>
        private void Apply(Action<ILineStyle> set)
        {
            if (updating)
            {
                return;
            }

            var styles = LineStyles;
            if (styles.Count == 0)
            {
                return;
            }

            // With no project open there is no undo to record the change in.
            if (UndoManager == null)
            {
                foreach (var style in styles)
                {
                    set(style);
                }

                return;
            }

            using (IUndoGroup group = UndoManager.BeginUndoGrouping(Resources.LineStyle))
            {
                foreach (var style in styles)
                {
                    group.Add(style);
                    set(style);
                }
            }
        }

        private void SliderWidth_ValueChanged(object sender, EventArgs e)
        {
            float width = sliderWidth.Value;
            Apply(style => style.LineWidth = width);
        }

        private void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updating || ((ComboBox)sender).SelectedItem is not ComboItem item)
            {
                return;
            }

            if (sender == comboBoxCompound)
            {
                Apply(style => style.LineCompoundType = (CompoundType)item.Value);
            }
            else if (sender == comboBoxDash)
            {
                Apply(style => style.LineDashType = (DashType)item.Value);
            }
            else if (sender == comboBoxBeginType)
            {
                Apply(style => style.ArrowBeginType = (ArrowType)item.Value);
            }
            else if (sender == comboBoxBeginSize)
            {
                Apply(style => style.ArrowBeginSize = (ArrowSize)item.Value);
            }
            else if (sender == comboBoxEndType)
            {
                Apply(style => style.ArrowEndType = (ArrowType)item.Value);
            }
            else if (sender == comboBoxEndSize)
            {
                Apply(style => style.ArrowEndSize = (ArrowSize)item.Value);
            }
        }

        private ComboBox CreateCombo(string name, IEnumerable<object> values)
        {
            var combo = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            foreach (object value in values)
            {
                combo.Items.Add(new ComboItem(value));
            }

            combo.SelectedIndexChanged += Combo_SelectedIndexChanged;
            return combo;
        }

        private void AddRow(string text, Control control)
        {
            var label = new MetroLabel { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
            table.Controls.Add(label, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
            UnderlineLabel(label);
        }

        /// <summary>Selects the item of <paramref name="value"/>; a value not in the list (a mixed selection) leaves the box blank.</summary>
        private static void Select(ComboBox combo, object value)
        {
            combo.SelectedItem = combo.Items.Cast<ComboItem>().FirstOrDefault(item => Equals(item.Value, value));
        }

        /// <summary>A value of the combo boxes, shown by its name in words.</summary>
        private sealed class ComboItem
        {
            public ComboItem(object value)
            {
                Value = value;
            }

            public object Value { get; }

            public override string ToString() => Zaldaren.Windows.Forms.Common.SpaceText(Value.ToString());
        }
    }
}
