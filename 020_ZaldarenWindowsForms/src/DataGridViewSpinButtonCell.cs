using System;
using System.Globalization;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// A grid cell holding a number, edited with up and down buttons (a NumericUpDown).
/// </summary>
public class DataGridViewSpinButtonCell : DataGridViewTextBoxCell
{
    public override Type EditType => typeof(SpinButtonEditingControl);

    public override Type ValueType => typeof(double);

    public override object DefaultNewRowValue => 0d;

    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
        base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        if (DataGridView.EditingControl is SpinButtonEditingControl control)
        {
            var value = GetValue(rowIndex);
            control.Value = (decimal)(value is double number ? number : Convert.ToDouble(value ?? 0d, CultureInfo.CurrentCulture));
        }
    }

    /// <summary>
    /// The NumericUpDown that edits a spin button cell.
    /// </summary>
    private sealed class SpinButtonEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public SpinButtonEditingControl()
        {
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            DecimalPlaces = 2;
        }

        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get => Value.ToString(CultureInfo.CurrentCulture);
            set
            {
                if (value is string text && decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
                {
                    Value = number;
                }
            }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor => Cursors.Default;

        public bool RepositionEditingControlOnValueChange => false;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => EditingControlFormattedValue;

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                Select(0, Text.Length);
            }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }
    }
}
