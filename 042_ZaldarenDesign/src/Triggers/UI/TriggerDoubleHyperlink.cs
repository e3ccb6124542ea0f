/*
 * Edits a numeric trigger property shown as a time or a value. The displayed text, minus the
 * seconds symbol, is parsed into Time, and Edit loads that single value into a TriggerNumericEdit
 * and shows it. Save reads the chosen value back as a double and writes it inside a transaction,
 * either as an integer rounded to a quarter and scaled by 1000, or as the raw double.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Design.Commands;
namespace Zaldaren.Design.Triggers.UI;

using Zaldaren.Design.Properties;

public sealed class TriggerDoubleHyperlink : TriggerHyperlink
{
    #region INSTANCE INITIALIZATION

    public TriggerDoubleHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string time) : base(
        trigger, propertyname, rect, time)
    {
        double d = 0;
        // Parsed with the current culture; when parsing fails TryParse sets d to 0, so Time
        // becomes 0.
        double.TryParse(time.Replace(Resources.SecondsSymbol, "", StringComparison.Ordinal), out d);
        Time = d;
    }

    public TriggerDoubleHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname,
        Rectangle rect,
        string time) : base(trigger, propertyname, rect, time)
    {
        ConditionItem = item;
        double d = 0;
        double.TryParse(time.Replace(Resources.SecondsSymbol, "", StringComparison.Ordinal),
            out d);
        Time = d;
    }

    #endregion

    #region PUBLIC PROPERTIES

    public Guid VariableGuid { get; set; }
    public double Time { get; set; }

    #endregion

    #region PUBLIC OVERRIDES

    public override Type TriggerControlType => typeof(TriggerNumericEdit);

    public override void Edit(ITriggerControl control)
    {
        control.Clear();
        // The single item carries the raw double as Object and two-decimal text, for example 1.5
        // shows as "1.50".
        control.Add(new TriggerComboItem(this, Time, Time.ToString("F2")));
        control.Show(this);
    }

    private int ToNearestPoint25(double value)
    {
        // Rounds to the nearest 0.25 and scales by 1000: 1.3 gives 5.2, rounded to 5, then 1.25
        // and 1250. Decimal Math.Round rounds halves to even, so 0.625 gives 2.5, rounded to 2,
        // then 500.
        return (int)(Math.Round((decimal)value * 4) / 4 * 1000);
    }

    public override bool Save(ITriggerControl control)
    {
        // The base save runs first; a missing selection then reports failure.
        base.Save(control);
        if (control.SelectedItem == null)
            return false;
        var o = control.SelectedItem;
        if (o != null)
        {
            var p = GetPropertyToEdit();
            if (p != null)
            {
                // Integer properties get the generic value label for undo, and double properties
                // get the go-to-time label.
                var intValue = p.PropertyType == typeof(int);
                StartTransaction(string.Format(CultureInfo.CurrentCulture,
                    Resources.ChangeTriggerX, intValue ? Resources.ValueSimple : Resources.GoToTime));
                try
                {
                    if (intValue)
                    {
                        var v = 0;
                        // Object must hold a boxed double for this unboxing.
                        var value = (double)o.Object;
                        try
                        {
                            v = ToNearestPoint25(value);
                            p.SetValue(DataObject, v, null);
                        }
                        catch
                        {
                            // A failed conversion or write returns false, but the finally block
                            // still ends the transaction.
                            return false;
                        }
                    }
                    else
                    {
                        p.SetValue(DataObject, (double)o.Object, null);
                    }
                }
                finally
                {
                    EndTransaction(control.Change);
                }

                return true;
            }
        }

        return false;
    }

    public override TriggerHyperlink Clone()
    {
        // Time is derived again by parsing the current Text rather than copied.
        return new TriggerDoubleHyperlink(Trigger, ConditionItem,
            PropertyName,
            Rectangle,
            Text);
    }

    #endregion
}
