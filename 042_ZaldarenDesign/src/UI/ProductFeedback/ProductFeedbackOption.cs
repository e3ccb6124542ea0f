/*
 * Holds one selectable answer with its display text and analytics value, and calls back whenever
 * its selected state actually changes.
 */
using System;

namespace Zaldaren.Design.UI.ProductFeedback;

internal sealed class ProductFeedbackOption
{
    public string Text { get; }
    public string AnalyticsValue { get; }

    public bool Selected
    {
        get => selected;
        set
        {
            // Setting the current value again returns early, so the callback fires only on a real
            // change, including a change back to false.
            if (selected == value)
            {
                return;
            }
            selected = value;
            selectedCallback.Invoke();
        }
    }

    public ProductFeedbackOption(string text, string analyticsValue, Action selectedCallback)
    {
        Text = text;
        AnalyticsValue = analyticsValue;
        this.selectedCallback = selectedCallback;
    }

    public override string ToString() => Text;

    private Action selectedCallback;
    private bool selected;
}
