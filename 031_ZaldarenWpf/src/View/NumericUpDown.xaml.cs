namespace Zaldaren.Wpf.View
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    
    using Zaldaren.Utility;

    using Binding = System.Windows.Data.Binding;
    using BindingMode = System.Windows.Data.BindingMode;
    using KeyboardFocusChangedEventArgs = System.Windows.Input.KeyboardFocusChangedEventArgs;
    using KeyboardFocusChangedEventHandler = System.Windows.Input.KeyboardFocusChangedEventHandler;
    using TextBox = System.Windows.Controls.TextBox;
    using UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger;

    /// <summary>
    ///     Interaction logic for NumericUpDown.xaml
    /// </summary>
    public sealed partial class NumericUpDown
    {
        #region InternalText (DependencyProperty)

        /// <summary>
        ///     Defines the InternalText dependency property.
        /// </summary>
        public static readonly DependencyProperty InternalTextProperty =
            DependencyProperty.Register("InternalText", typeof(string), typeof(NumericUpDown),
                           new PropertyMetadata(default(string), InternalTextPropertyChanged));

        /// <summary>
        ///     Gets or sets the InternalText property.
        /// </summary>
        public string InternalText
        {
            get
            {
                return (string)this.GetValue(InternalTextProperty);
            }
            set
            {
                this.SetValue(InternalTextProperty, value);
            }
        }

        #endregion

        #region Value (DependencyProperty)

        /// <summary>
        ///     Defines the Value dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(NumericUpDown),
                           new FrameworkPropertyMetadata(DefaultValue, ValuePropertyChanged, CoerceValueProperty) { BindsTwoWayByDefault = true });

        /// <summary>
        ///     Gets or sets the current value of the NumericUpDown, which is shown in the central
        ///     Textbox. This is a dependency property :)
        /// </summary>
        /// <value>
        ///     The Value property.
        /// </value>
        public double Value
        {
            get
            {
                return (double)this.GetValue(ValueProperty);
            }
            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        #endregion

        #region PostFixProperty Property

        /// <summary>
        ///     Defines the PostFix dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty PostFixProperty =
            DependencyProperty.Register("PostFix", typeof(string), typeof(NumericUpDown),
                           new FrameworkPropertyMetadata(DefaultPostFix, OnPostFixChanged));

        /// <summary>
        ///     Gets or sets the postfix.
        /// </summary>
        /// <value>
        ///     The postFix property.
        /// </value>
        public string PostFix
        {
            get
            {
                return (string)this.GetValue(PostFixProperty);
            }
            set
            {
                this.SetValue(PostFixProperty, value);
            }
        }

        #endregion

        #region Minimum Property

        /// <summary>
        ///     Defines the Minimum dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(NumericUpDown),
                           new FrameworkPropertyMetadata(DefaultMinValue, OnMinimumChanged, CoerceMinimum));

        /// <summary>
        ///     Gets or sets the minimum value forvalues of the NumericUpDown. This is a dependency
        ///     property :)
        /// </summary>
        /// <value>
        ///     The minimum value.
        /// </value>
        public double Minimum
        {
            get
            {
                return (double)this.GetValue(MinimumProperty);
            }
            set
            {
                this.SetValue(MinimumProperty, value);
            }
        }

        #endregion

        #region Maximum Property

        /// <summary>
        ///     Defines the Maximum dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(NumericUpDown),
                           new FrameworkPropertyMetadata(DefaultMaxValue, OnMaximumChanged, CoerceMaximum));

        /// <summary>
        ///     Gets or sets the maximum value for values of the Scrollbars. This is a dependency
        ///     property :)
        /// </summary>
        /// <value>
        ///     The maximum value.
        /// </value>
        public double Maximum
        {
            get
            {
                return (double)this.GetValue(MaximumProperty);
            }
            set
            {
                this.SetValue(MaximumProperty, value);
            }
        }

        #endregion

        #region Change Property

        /// <summary>
        ///     Defines the Change dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty ChangeProperty =
            DependencyProperty.Register(
                "Change",
                typeof(double),
                typeof(NumericUpDown),
                new FrameworkPropertyMetadata(
                    DefaultChange,
                    (DependencyObject _, DependencyPropertyChangedEventArgs __) => { },
                    CoerceChange), 
                ValidateChange);

        /// <summary>
        ///     Gets or sets the value which is added with each button click of the
        ///     NumericUpDownUserControl. This is a dependency property :)
        /// </summary>
        /// <value>
        ///     The change value.
        /// </value>
        public double Change
        {
            get
            {
                return (double)this.GetValue(ChangeProperty);
            }
            set
            {
                this.SetValue(ChangeProperty, value);
            }
        }

        #endregion

        #region DecimalPlaces Property

        /// <summary>
        ///     Defines the DecimalPlaces dependency property. (Binds TwoWay)
        /// </summary>
        public static readonly DependencyProperty DecimalPlacesProperty =
            DependencyProperty.Register(
                "DecimalPlaces",
                typeof(int),
                typeof(NumericUpDown),
                new FrameworkPropertyMetadata(DefaultDecimalPlaces, OnDecimalPlacesChanged),
                ValidateDecimalPlaces);

        /// <summary>
        ///     Gets or sets the decimal places. The decimal places indicate the precision of the
        ///     values.
        /// </summary>
        /// <value>
        ///     The decimal places value.
        /// </value>
        public int DecimalPlaces
        {
            get
            {
                return (int)this.GetValue(DecimalPlacesProperty);
            }
            set
            {
                this.SetValue(DecimalPlacesProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// By default there are no bounds, and the default Value sits at the minimum.
        /// </summary>
        private const double DefaultMinValue = double.MinValue;
        private const double DefaultValue = double.MinValue;
        private const string DefaultPostFix = "";
        private const double DefaultMaxValue = double.MaxValue;
        private const double DefaultChange = 1;
        /// <summary>
        /// Math.Round accepts 0 to 15 digits, so 15 is the highest precision that NormalizeValue
        /// and the coerce callbacks can round to.
        /// </summary>
        private const int DefaultDecimalPlaces = 15;
        /// <summary>
        /// Value is treated as "no value" when it lies within 1e-05 of this sentinel. The text box
        /// is then shown empty instead of showing the number.
        /// </summary>
        private const float IndeterminateValue = float.MaxValue;

        /// <summary>
        ///     Initializes a new instance of the <see cref="NumericUpDown" /> class.
        /// </summary>
        public NumericUpDown()
        {
            // The commands are created before InitializeComponent, so they already exist when the
            // XAML binds to them.
            this.IncrementValueCommand = new Command(() => this.SetIncrementalValue(this.Change));
            this.DecrementValueCommand = new Command(() => this.SetIncrementalValue(-this.Change));
            this.InitializeComponent();
            this.TextBox.GotKeyboardFocus += this.TextBox_GotKeyboardFocus;
            this.TextBox.LostKeyboardFocus += this.TextBox_LostKeyboardFocus;
            SetTextBinding(this);
            this.Loaded += this.OnLoaded;
        }

        public ICommand IncrementValueCommand { get; }

        public ICommand DecrementValueCommand { get; }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Automation labels set on this control are copied to the inner TextBox, since the
            // TextBox is what screen readers focus.
            if (e.Property == AutomationProperties.NameProperty
                || e.Property == AutomationProperties.HelpTextProperty
                || e.Property == AutomationProperties.LabeledByProperty)
            {
                this.ForwardLabelToTextBox();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Labels set in XAML before loading raise no change after load, so they are forwarded
            // again here.
            this.ForwardLabelToTextBox();
        }

        internal void ForwardLabelToTextBox()
        {
            // Only non-empty values are copied. Clearing a label on this control leaves the
            // TextBox's earlier label in place.
            UIElement labeledBy = AutomationProperties.GetLabeledBy(this);
            if (labeledBy != null)
            {
                AutomationProperties.SetLabeledBy(this.TextBox, labeledBy);
            }

            string name = AutomationProperties.GetName(this);
            if (!string.IsNullOrEmpty(name))
            {
                AutomationProperties.SetName(this.TextBox, name);
            }

            string helpText = AutomationProperties.GetHelpText(this);
            if (!string.IsNullOrEmpty(helpText))
            {
                AutomationProperties.SetHelpText(this.TextBox, helpText);
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new NumericUpDownAutomationPeer(this);
        }

        private static void RaiseValueAutomationEvent(NumericUpDown control, double oldValue, double newValue)
        {
            // Without a listener no peer is created, which avoids work on every value change.
            if (!AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                return;
            }

            // A peer is created if none exists yet, so the first change is still reported as a
            // RangeValue change.
            AutomationPeer peer = UIElementAutomationPeer.FromElement(control)
                                   ?? UIElementAutomationPeer.CreatePeerForElement(control);
            if (peer == null)
            {
                return;
            }

            peer.RaisePropertyChangedEvent(RangeValuePatternIdentifiers.ValueProperty, oldValue, newValue);
        }

        /// <summary>
        ///     Sets the incremental value.
        /// </summary>
        /// <param name="change">The change.</param>
        private void SetIncrementalValue(double change)
        {
            // An indeterminate value steps from 0, so one increment of 1 gives 1 rather than a
            // huge number. The step goes through InternalText, which clamps, rounds and pushes it
            // into Value.
            double newValue = (IsIndeterminate(this.Value) ? 0 : this.Value) + change;
            this.InternalText = NormalizeValue(this, newValue).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     Handles the <see cref="E:LostKeyboardFocus" /> event.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="KeyboardFocusChangedEventArgs" /> instance containing the event data.
        /// </param>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // On leaving the field, the text is replaced by the committed Value. This drops
            // partial or rejected typing, and shows empty while the value is indeterminate.
            this.TextBox.Text = IsIndeterminate(this.Value) ? string.Empty : this.Value.ToString();
        }

        /// <summary>
        ///     Handles the <see cref="E:GotFocus" /> event.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="KeyboardFocusChangedEventArgs" /> instance containing the event data.
        /// </param>
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.TextBox.Focus();
            this.TextBox.SelectAll();
        }

        /// <summary>
        ///     Handles the PreviewTextInput event of the TextBoxInput control.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="System.Windows.Input.TextCompositionEventArgs" /> instance containing
        ///     the event data.
        /// </param>
        private void UIElement_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;

            // The text is rebuilt as it would look after this keystroke, replacing any selection,
            // so the whole candidate string can be checked.
            string str;
            if (textBox.SelectionLength == 0)
            {
                str = textBox.Text.Insert(textBox.CaretIndex, e.Text);
            }
            else
            {
                int selectionEnd = textBox.SelectionStart + textBox.SelectionLength;
                str = textBox.Text.Substring(0, textBox.SelectionStart) + e.Text
                      + textBox.Text.Substring(selectionEnd, textBox.Text.Length - selectionEnd);
            }

            // A "0" is appended so that incomplete entries such as "-", "1." or "1e" still parse
            // and are not blocked midway.
            str += "0";
            double parsedValue;
            // Handled = true swallows the keystroke. Only input that keeps the text parseable in
            // the current culture reaches the box.
            e.Handled = !double.TryParse(str, NumberStyles.Float, Thread.CurrentThread.CurrentCulture, out parsedValue);
        }

        private static void InternalTextPropertyChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown control = (NumericUpDown)sender;
            // SetCurrentValue changes Value without replacing a binding on it, so the two-way link
            // to the source survives typing.
            control.SetCurrentValue(ValueProperty, ConvertAndNormalizeText(args.NewValue as string, control));
            UpdatePostFix(control);
        }

        private static void UpdatePostFix(NumericUpDown control)
        {
            if (string.IsNullOrEmpty(control.PostFix))
            {
                control.PostFixTextBlock.Visibility = Visibility.Collapsed;
                return;
            }

            // The typed text is measured in the TextBox's font so the postfix can sit just after
            // it.
            FormattedText text = new FormattedText(
                control.InternalText ?? string.Empty,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(control.TextBox.FontFamily, control.TextBox.FontStyle,
                             control.TextBox.FontWeight, control.TextBox.FontStretch),
                control.TextBox.FontSize,
                control.TextBox.Foreground,
                new NumberSubstitution(),
                1);

            control.PostFixTextBlock.Text = control.PostFix;
            // The postfix is shifted right by the text width plus a 6-unit gap. Text 20 units wide
            // with a left padding of 2 puts the postfix at 28.
            control.PostFixTextBlock.Padding = new Thickness(control.TextBox.Padding.Left + text.Width + 6, control.TextBox.Padding.Top,
                                        control.TextBox.Padding.Right, control.TextBox.Padding.Bottom);

            control.PostFixTextBlock.Visibility = Visibility.Visible;
        }

        private static double ConvertAndNormalizeText(string text, NumericUpDown control)
        {
            double value;
            // Text that does not parse, including empty text, keeps the current Value instead of
            // resetting it.
            if (!double.TryParse(text, out value))
            {
                value = control.Value;
            }

            return NormalizeValue(control, value);
        }

        private static double NormalizeValue(NumericUpDown control, double value)
        {
            // The value is clamped first and then rounded. With Minimum 0, Maximum 10 and one
            // decimal place, 12.34 becomes 10 and 3.46 becomes 3.5.
            value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
            value = Math.Round(value, control.DecimalPlaces);
            return value;
        }

        private static void ValuePropertyChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            NumericUpDown control = (NumericUpDown)sender;
            // The automation event carries both values, so assistive tools hear the actual change.
            RaiseValueAutomationEvent(control, (double)args.OldValue, (double)args.NewValue);

            // Blank text is filled directly from the new value, with the indeterminate value shown
            // as empty.
            if (string.IsNullOrWhiteSpace(control.InternalText))
            {
                control.InternalText = IsIndeterminate((double)args.NewValue) ? string.Empty : args.NewValue.ToString();
            }
            else
            {
                SetInternalText(control, (double)args.NewValue);
            }
        }

        private static void SetInternalText(NumericUpDown control, double value)
        {
            if (IsIndeterminate(value))
            {
                control.InternalText = string.Empty;
                return;
            }

            double internalTextValue = ConvertAndNormalizeText(control.InternalText, control);
            // The text is rewritten only when it means a different number. Typing "1.50" is not
            // replaced by "1.5" while the user is still editing.
            if (string.IsNullOrEmpty(control.InternalText) || Math.Abs(internalTextValue - value) > double.Epsilon)
            {
                control.InternalText = value.ToString();
            }
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private static bool IsIndeterminate(double value)
        {
            return FloatingPointHelper.Equal(value, IndeterminateValue, 1e-05);
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="d">
        ///     The d.
        /// </param>
        /// <param name="basevalue">
        ///     The basevalue.
        /// </param>
        /// <returns>
        ///     The System.Object.
        /// </returns>
        private static object CoerceValueProperty(DependencyObject d, object basevalue)
        {
            var numericUpDown = (NumericUpDown)d;
            var value = Convert.ToDouble(basevalue);
            var result = NormalizeValue(numericUpDown, value);
            return result;
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="args">
        ///     The args.
        /// </param>
        private static void OnPostFixChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            UpdatePostFix((NumericUpDown)sender);
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="args">
        ///     The args.
        /// </param>
        private static void OnMinimumChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            // Maximum is re-coerced before Value, so Value is clamped against a Maximum already
            // raised to the new Minimum.
            element.CoerceValue(MaximumProperty);
            element.CoerceValue(ValueProperty);
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <returns>
        ///     The System.Object.
        /// </returns>
        private static object CoerceMinimum(DependencyObject element, object value)
        {
            var newMinimum = (double)value;
            var numericUpDown = (NumericUpDown)element;
            // Minimum is only rounded. Keeping Maximum at or above it is left to CoerceMaximum.
            var result = Math.Round(newMinimum, numericUpDown.DecimalPlaces);

            return result;
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="args">
        ///     The args.
        /// </param>
        private static void OnMaximumChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            element.CoerceValue(ValueProperty);
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <returns>
        ///     The System.Object.
        /// </returns>
        private static object CoerceMaximum(DependencyObject element, object value)
        {
            var newMaximum = (double)value;
            var numericUpDown = (NumericUpDown)element;
            // Maximum can never fall below Minimum. Setting Maximum 3 with Minimum 5 yields 5.
            var result = Math.Round(Math.Max(newMaximum, numericUpDown.Minimum), numericUpDown.DecimalPlaces);
            return result;
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="value">
        ///     The value.
        /// </param>
        /// <returns>
        ///     The System.Object.
        /// </returns>
        private static object CoerceChange(DependencyObject element, object value)
        {
            var newChange = (double)value;
            var numericUpDown = (NumericUpDown)element;
            var newValue = Math.Round(newChange, numericUpDown.DecimalPlaces);

            // When rounding makes the step zero, the smallest step for the precision is used
            // instead. With 2 decimal places a Change of 0.004 would round to 0, so it becomes
            // 0.01.
            if (newValue <= 0)
            {
                newValue = SmallestForDecimalPlaces(numericUpDown.DecimalPlaces);
            }

            return newValue;
        }

        /// <summary>
        ///     Returns the smallest change for the number of decimal places.
        /// </summary>
        /// <param name="decimalPlaces">
        ///     The decimal places.
        /// </param>
        /// <returns>
        ///     The smallest change.
        /// </returns>
        private static double SmallestForDecimalPlaces(int decimalPlaces)
        {
            // One divided by ten once per place, so 3 decimal places gives 0.001 and 0 gives 1.
            double result = 1;
            for (int i = 0; i < decimalPlaces; i++)
            {
                result /= 10;
            }

            return result;
        }

        /// <summary>
        ///     This is used in DependencyProperty declarations.
        /// </summary>
        /// <param name="element">
        ///     The element.
        /// </param>
        /// <param name="args">
        ///     The args.
        /// </param>
        private static void OnDecimalPlacesChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            // We want to update all values when the precision changes, so we
            // coerce each value again
            var numericUpDown = (NumericUpDown)element;

            // Callback on Change coerces it's value too, so
            // coerce it first
            numericUpDown.CoerceValue(ChangeProperty);
            // Minimum is coerced before Maximum, because CoerceMaximum reads Minimum, and both
            // come before Value, which is clamped to them.
            numericUpDown.CoerceValue(MinimumProperty);
            numericUpDown.CoerceValue(MaximumProperty);
            numericUpDown.CoerceValue(ValueProperty);
            // The text binding is rebuilt so the displayed text is refreshed against the new
            // precision.
            SetTextBinding(numericUpDown);
        }

        private static void SetTextBinding(NumericUpDown control)
        {
            Binding valueBinding = new Binding("InternalText")
                                       {
                                           Mode = BindingMode.TwoWay,
                                           UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                                           Source = control
                                       };

            control.TextBox.SetBinding(TextBox.TextProperty, valueBinding);
        }

        private static bool ValidateChange(object value)
        {
            // A step must be positive. Otherwise the increment and decrement commands would not
            // move the value, or would move it the wrong way. WPF rejects a failing value with an
            // exception on set.
            return (double)value > 0;
        }

        private static bool ValidateDecimalPlaces(object value)
        {
            // Negative precision is rejected, as are values above 15, which exceed what
            // Math.Round accepts.
            return (int)value >= 0 && (int)value <= DefaultDecimalPlaces;
        }
    }
}
