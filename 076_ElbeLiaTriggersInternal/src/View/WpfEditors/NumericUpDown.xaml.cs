/*
 * Numeric entry box that keeps its text and a double value in step, clamped between a minimum and
 * a maximum and rounded to a number of decimal places. Typed text flows through a two-way binding
 * into InternalText, which is parsed and normalized into Value. A change to Value writes text back
 * only when the text no longer parses to it, so partial input survives. Increment and decrement
 * step by Change by writing text, which then flows into Value. Changing DecimalPlaces re-coerces
 * Change, Minimum, Maximum and Value and rebinds the text box, and keystrokes that would leave
 * unparsable text are rejected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf;
using System;
using System.Threading;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

internal sealed partial class NumericUpDown
{
    private const double DefaultMinValue = double.MinValue;
    /// <summary>
    /// Value starts at double.MinValue, and coercion then moves it inside the current Minimum and
    /// Maximum.
    /// </summary>
    private const double DefaultValue = double.MinValue;
    private const double DefaultMaxValue = double.MaxValue;
    private const double DefaultChange = 1.0;
    /// <summary>
    /// Also the upper bound checked by ValidateDecimalPlaces, matching the largest digit count
    /// Math.Round accepts.
    /// </summary>
    private const int DefaultDecimalPlaces = 15;

    public static readonly DependencyProperty InternalTextProperty = DependencyProperty.Register(
        nameof(InternalText), typeof(string), typeof(NumericUpDown),
        new PropertyMetadata(null, InternalTextPropertyChanged));

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(double), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(DefaultValue, ValuePropertyChanged, CoerceValueProperty)
        { BindsTwoWayByDefault = true });

    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
        nameof(Minimum), typeof(double), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(DefaultMinValue, OnMinimumChanged, CoerceMinimum));

    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
        nameof(Maximum), typeof(double), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(DefaultMaxValue, OnMaximumChanged, CoerceMaximum));

    public static readonly DependencyProperty ChangeProperty = DependencyProperty.Register(
        nameof(Change), typeof(double), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(DefaultChange, (_, __) => { }, CoerceChange), ValidateChange);

    public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register(
        nameof(DecimalPlaces), typeof(int), typeof(NumericUpDown),
        new FrameworkPropertyMetadata(DefaultDecimalPlaces, OnDecimalPlacesChanged), ValidateDecimalPlaces);

    public string InternalText
    {
        get => (string)GetValue(InternalTextProperty);
        set => SetValue(InternalTextProperty, value);
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public double Change
    {
        get => (double)GetValue(ChangeProperty);
        set => SetValue(ChangeProperty, value);
    }

    public int DecimalPlaces
    {
        get => (int)GetValue(DecimalPlacesProperty);
        set => SetValue(DecimalPlacesProperty, value);
    }

    public ICommand IncrementValueCommand { get; }
    public ICommand DecrementValueCommand { get; }

    public NumericUpDown()
    {
        // Both commands write the stepped, normalized value as current-culture text, and
        // InternalTextPropertyChanged then sets Value from it; with Value 2, Change 0.5 and one
        // decimal place, increment writes 2.5.
        IncrementValueCommand = new Command(() => { InternalText = NormalizeValue(this, Value + Change).ToString(System.Globalization.CultureInfo.CurrentCulture); });
        DecrementValueCommand = new Command(() => { InternalText = NormalizeValue(this, Value - Change).ToString(System.Globalization.CultureInfo.CurrentCulture); });
        InitializeComponent();
        TextBox.IsHitTestVisibleChanged += HitTestVisibilityChanged;
        // The text box's Text is bound in code to InternalText on this control, not to the
        // DataContext.
        SetTextBinding(this);
        // Deferred to ContextIdle priority so focus and selection happen after loading and layout
        // work queued ahead of it.
        SetFocus();
    }

    private void HitTestVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Focuses and selects all text each time the text box becomes hit-testable while visible.
        if ((bool)e.NewValue && ((sender as FrameworkElement)?.IsVisible ?? false))
        {
            TextBox.Focus();
            TextBox.SelectAll();
        }
    }

    private void SetFocus()
    {
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
        {
            TextBox.Focus();
            TextBox.SelectAll();
        }));
    }

    private void TextBox_OnLostFocus(object sender, RoutedEventArgs e)
    {
        (DataContext as NumericValueBlockEditorViewModel)?.OnLostFocus();
    }

    private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        var control = (TextBox)sender;
        string proposedText;
        // Builds the text as it would read after this input, inserted at the caret or replacing
        // the selection. A 0 is then appended so unfinished input still parses, for example -
        // becomes -0 and 1e becomes 1e0; the keystroke is swallowed only if even that fails.
        if (control.SelectionLength == 0)
        {
            // this inserts the currently typed char at the caret position
            proposedText = control.Text.Insert(control.CaretIndex, e.Text);
        }
        else
        {
            var end = control.SelectionStart + control.SelectionLength;
            proposedText = control.Text[..control.SelectionStart] + e.Text + control.Text[end..];
        }

        // simulate the next key for the TryParse to succeed
        proposedText += 0;
        // Parsing uses the current culture, as ConvertAndNormalizeText does.
        e.Handled = !double.TryParse(proposedText, System.Globalization.NumberStyles.Float, Thread.CurrentThread.CurrentCulture, out _);
    }

    private static void InternalTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        var control = (NumericUpDown)sender;
        // Every text change re-derives Value; text that fails to parse keeps the current Value,
        // which is still re-normalized.
        control.SetValue(ValueProperty, ConvertAndNormalizeText(args.NewValue as string, control));
    }

    private static double ConvertAndNormalizeText(string text, NumericUpDown control)
    {
        if (!double.TryParse(text, out var newValue))
        {
            newValue = control.Value;
        }

        return NormalizeValue(control, newValue);
    }

    private static double NormalizeValue(NumericUpDown control, double value)
    {
        // Clamps before rounding: with Minimum 0, Maximum 10 and one decimal place, 12.34 becomes
        // 10 and 3.46 becomes 3.5.
        value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        value = Math.Round(value, control.DecimalPlaces);
        return value;
    }

    private static void ValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        var control = (NumericUpDown)sender;
        // Empty text is always replaced; otherwise the text is rewritten only when it normalizes
        // to a different number, so in a culture with a point separator, typing 1. (already equal
        // to 1) is not overwritten mid-entry.
        if (string.IsNullOrWhiteSpace(control.InternalText))
        {
            control.InternalText = args.NewValue.ToString();
        }
        else if (Math.Abs(ConvertAndNormalizeText(control.InternalText, control) - (double)args.NewValue) > double.Epsilon)
        {
            control.InternalText = args.NewValue.ToString();
        }
    }

    private static object CoerceValueProperty(DependencyObject d, object basevalue)
    {
        var control = (NumericUpDown)d;
        // Runs on every set and on each re-coercion, which keeps Value within Minimum and Maximum
        // and rounded to DecimalPlaces.
        return NormalizeValue(control, Convert.ToDouble(basevalue));
    }

    private static void OnMinimumChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
        // Maximum is re-coerced first because its coercion raises it to at least Minimum; Value is
        // then clamped against both new bounds.
        element.CoerceValue(MaximumProperty);
        element.CoerceValue(ValueProperty);
    }

    private static object CoerceMinimum(DependencyObject element, object value)
    {
        var val = (double)value;
        var control = (NumericUpDown)element;
        // Minimum is only rounded; keeping the range ordered is left to CoerceMaximum.
        return Math.Round(val, control.DecimalPlaces);
    }

    private static void OnMaximumChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
        element.CoerceValue(ValueProperty);
    }

    private static object CoerceMaximum(DependencyObject element, object value)
    {
        var control = (NumericUpDown)element;
        // With Minimum 5, a requested Maximum of 3 becomes 5.
        return Math.Round(Math.Max((double)value, control.Minimum), control.DecimalPlaces);
    }

    private static object CoerceChange(DependencyObject element, object value)
    {
        var val = (double)value;
        var control = (NumericUpDown)element;
        // ValidateChange has already rejected zero and negative steps, so only this rounding can
        // bring the step down to zero.
        var rounded = Math.Round(val, control.DecimalPlaces);
        // A step that would round to zero becomes the smallest step shown. For
        // example, 0.004 at 2 places becomes 0.01.
        if (rounded <= 0)
        {
            rounded = SmallestForDecimalPlaces(control.DecimalPlaces);
        }

        return rounded;
    }

    /// <summary>
    /// Returns ten to the power of minus decimalPlaces by repeated division: 3 gives 0.001 and 0
    /// gives 1.
    /// </summary>
    private static double SmallestForDecimalPlaces(int decimalPlaces)
    {
        var result = 1.0;
        for (var i = 0; i < decimalPlaces; i++)
        {
            result /= 10;
        }

        return result;
    }

    private static void OnDecimalPlacesChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
        var control = (NumericUpDown)element;
        // Order matters: Maximum reads Minimum and Value reads both bounds, so each is re-coerced
        // after the values it depends on.
        element.CoerceValue(ChangeProperty);
        element.CoerceValue(MinimumProperty);
        element.CoerceValue(MaximumProperty);
        element.CoerceValue(ValueProperty);
        // Rebinding makes the text box read its text from InternalText again.
        SetTextBinding(control);
    }

    private static void SetTextBinding(NumericUpDown control)
    {
        var binding = new Binding
        {
            Path = new PropertyPath(nameof(InternalText)),
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            Source = control
        };

        // UpdateSourceTrigger.PropertyChanged pushes every keystroke into InternalText and from
        // there into Value.
        control.TextBox.SetBinding(TextBox.TextProperty, binding);
    }

    private static bool ValidateChange(object value)
    {
        // Rejects zero and negative steps before coercion runs; a rejected value makes the set
        // throw.
        return (double)value > 0;
    }

    private static bool ValidateDecimalPlaces(object value)
    {
        return (int)value >= 0 && (int)value <= DefaultDecimalPlaces;
    }
}
