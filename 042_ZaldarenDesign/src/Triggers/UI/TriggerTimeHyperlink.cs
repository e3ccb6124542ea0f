/*
 * Shows a trigger's time value as a hyperlink and edits it with a numeric control. The
 * constructors strip the seconds symbol from the displayed text and parse the rest into Time. On
 * save, the chosen value goes back to the bound property inside a transaction that is ended in a
 * finally block. An int property gets the seconds rounded to the nearest quarter and stored as
 * milliseconds, and any other property gets the double unchanged.
 */
namespace Zaldaren.Design.Triggers.UI;

using Zaldaren.Design.Properties;
using System;
using System.Drawing;

public sealed class TriggerTimeHyperlink : TriggerHyperlink {

    public TriggerTimeHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string time) : base(trigger, propertyname, rect, time) {

        double value = 0;
        // If parsing fails, TryParse sets value to 0, so text that cannot be parsed gives a Time
        // of 0.
        double.TryParse(time.Replace(Resources.SecondsSymbol, ""), out value);
        this.Time = value;
    }

    public TriggerTimeHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, System.Drawing.Rectangle rect, string time) : base(trigger, propertyname, rect, time) {

        this.ConditionItem = item;

        double value = 0;
        double.TryParse(time.Replace(Resources.SecondsSymbol, ""), out value);
        this.Time = value;
    }

    public Guid VariableGuid { get; set; }

    public double Time {
        get; set;
    }

    public override Type TriggerControlType {
        get {
            return typeof(TriggerNumericEdit);
        }
    }

    public override void Edit(ITriggerControl control) {
        control.Clear();
        control.Add(new TriggerComboItem(this, (object)this.Time, this.Time.ToString("F2")));
        control.MinValue = 0;
        control.Show(this);
    }

    /// <summary>
    /// Multiplies by 4, rounds, and divides by 4 to snap to quarters, then scales to milliseconds:
    /// 1.3 becomes 5.2, rounds to 5, then 1.25 and 1250. Decimal Math.Round rounds halves to even,
    /// so 1.125 gives 4.5, then 4, then 1000.
    /// </summary>
    private int ToNearestPoint25(double value) => (int)((Math.Round((decimal)value * 4) / 4) * 1000);

    public override bool Save(ITriggerControl control) {
        base.Save(control);

        if(control.SelectedItem == null) {
            return false;
        }

        var item = control.SelectedItem;

        if(item != null) {

            var property = GetPropertyToEdit();

            if(property != null) {

                bool number = property.PropertyType == typeof(int);

                this.StartTransaction(string.Format(Resources.ChangeTriggerX, number ? Resources.ValueSimple : Resources.GoToTime));

                try {

                    if(number) {

                        int value = 0;
                        double num = (double)item.Object;

                        try {
                            value = ToNearestPoint25(num);

                            property.SetValue(DataObject, value, null);


                        } catch {
                            // Returning here still runs the outer finally, so the transaction is
                            // ended.
                            return false;
                        }

                    } else {
                        property.SetValue(DataObject, (double)item.Object, null);
                    }

                } finally {
                    this.EndTransaction(control.Change);
                }

                return true;
            }
        }

        return false;
    }

    public override TriggerHyperlink Clone() {
        // Passes Text rather than Time, so the clone's Time is parsed again from the displayed
        // text.
        return new TriggerTimeHyperlink(this.Trigger, this.ConditionItem, this.PropertyName, this.Rectangle, this.Text);
    }

}
