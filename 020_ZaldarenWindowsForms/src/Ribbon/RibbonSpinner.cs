/*
 * A ribbon item that hosts a RibbonSpinButtonEx control and exposes its value, range, step,
 * formatting and indeterminate state as forwarding properties. The Value and Indeterminate setters
 * marshal to the control's UI thread when needed, and the other setters write directly. An
 * optional ICommand drives enabled state, visibility, quick access key and tooltip text. The inner
 * control's ValueChanged is relayed as this item's own ValueChanged event.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.ToolTips;

using Zaldaren.Ribbon.Rendering;


using Zaldaren.Ribbon.Items;
using System.ComponentModel;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonSpinner : ControlContainerBase,ICommandControl
    {
        #region Events

        public event EventHandler ValueChanged;

        #endregion

        ICommand _command;

        [Browsable(false)]
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                // Moves the Updated subscription to the new command and applies its state at once.
                // Assigning the same command again is ignored.
                if (_command != value)
                {
                    if (_command != null)
                    {
                        _command.Updated -= command_Updated;
                    }

                    _command = value;

                    if (_command != null)
                    {
                        _command.Updated += command_Updated;

                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }

        #region Properties

        public RibbonSpinButtonEx SpinButtonEx
        {
            get
            {
                // Returns the hosted control cast to RibbonSpinButtonEx, or null if it is another
                // type. The forwarding properties below assume it is present.
                return Control as RibbonSpinButtonEx;
            }
        }

        public override SuperToolTip ToolTip
        {
            get
            {
                var tooltip = base.ToolTip;
                // An empty tooltip is created only when none exists and the command has tooltip
                // text. It is then refilled from the command on every read.
                if (tooltip == null && _command is not null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    tooltip = new SuperToolTip(string.Empty);
                    base.ToolTip = tooltip;
                }

                if (tooltip != null && _command is not null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    string tip = _command.GetTooltip(this);

                    // Splitting at most once on the first '|' gives the feature name and the
                    // description: "Width|Sets width" yields "Width" and "Sets width", and "a|b|c"
                    // yields "a" and "b|c".
                    string[] sa = tip.Split(new char[] { '|' }, 2);

                    if (sa.Length > 1)
                    {
                        tooltip.FeatureName = SuperToolTipHelper.IndentFeatureName(sa[0]);
                        tooltip.Description = sa[1];

                    }
                    else
                    {
                        // Text without a separator becomes the feature name alone, with an empty
                        // description.
                        tooltip.FeatureName = SuperToolTipHelper.IndentFeatureName(tip);
                        tooltip.Description = string.Empty;
                    }

                    tooltip.ShowHelp = _command.ShowF1;
                }

                return tooltip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        

        #region Value

        public double Value
        {
            get
            {
                return SpinButtonEx.Value;
            }
            set
            {
                // Invoke runs SetValue synchronously on the control's thread. SetValue then
                // re-enters this setter there, where InvokeRequired is false.
                if (SpinButtonEx.InvokeRequired)
                {
                    SpinButtonEx.Invoke(new SetValueDelegate(SetValue), new object[] { value });
                }
                else
                {
                    SpinButtonEx.Value = value;
                }
            }
        }

        void SetValue(double value)
        {

            // Looks up the public Value property by name and sets it through reflection, which
            // runs the Value setter on the UI thread.
            this.GetType().GetProperty("Value").SetValue(this, value, null);
        }

        #endregion

        #region Indeterminate
        public bool Indeterminate
        {
            get
            {
                return SpinButtonEx.Indeterminate;
            }
            set
            {
                if (SpinButtonEx.InvokeRequired)
                {
                    // Same marshalling as Value: SetIndeterminate re-enters this setter on the
                    // control's thread.
                    SpinButtonEx.Invoke(new SetIndeterminateDelegate(SetIndeterminate), new object[] { value });
                }
                else
                {
                    SpinButtonEx.Indeterminate = value;
                }
            }
        }

        public float ValueAsFloat
        {
            get
            {
                // Converting the double to float can lose precision for large or finely divided
                // values.
                return Convert.ToSingle(Value);
            }
            set
            {
                Value = Convert.ToDouble(value);
            }
        }

        void SetIndeterminate(bool value)
        {

            this.GetType().GetProperty("Indeterminate").SetValue(this, value, null);
        }
        #endregion

        public double Minimum
        {
            get
            {
                return SpinButtonEx.Minimum;
            }
            set
            {
                // Unlike Value and Indeterminate, the range, step and formatting setters write to
                // the control without marshalling.
                SpinButtonEx.Minimum = value;
            }
        }
        public double Maximum
        {
            get
            {
                return SpinButtonEx.Maximum;
            }
            set
            {
                SpinButtonEx.Maximum = value;
            }
        }
        public double Increment
        {
            get
            {
                return SpinButtonEx.Increment;
            }
            set
            {
                SpinButtonEx.Increment = value;
            }
        }
        public int DecimalPlaces
        {
            get
            {
                return SpinButtonEx.DecimalPlaces;
            }
            set
            {
                SpinButtonEx.DecimalPlaces = value;
            }
        }
        /// <summary>
        /// Suffix is stored in the control's PostFix property.
        /// </summary>
        public string Suffix
        {
            get
            {
                return SpinButtonEx.PostFix;
            }
            set
            {
                SpinButtonEx.PostFix = value;
            }
        }

        public string DisplayFormat
        {
            get
            {
                return SpinButtonEx.DisplayFormat;
            }
            set
            {
                SpinButtonEx.DisplayFormat = value;
            }
        }

        #endregion

        public RibbonSpinner()
          : base(new RibbonSpinButtonEx())
        {
            // Relays the inner control's value changes through this item's ValueChanged event.
            SpinButtonEx.ValueChanged += SpinButtonEx_ValueChanged;
        }


        public RibbonSpinner(RibbonSpinButtonEx spinButtonEx)
         : base(spinButtonEx)
        {
            SpinButtonEx.ValueChanged += SpinButtonEx_ValueChanged;
        }

        private void SpinButtonEx_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }


        #region Methods

        /// <summary>
        /// The inner button mirrors the item's Enabled after that is set from the command. An empty
        /// QuickAccessKey leaves the previous key in place.
        /// </summary>
        protected virtual void Update(ICommand command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));

            this.Enabled = command.Enabled;
            this.Visible = command.Visible;

            var button = this.SpinButtonEx;

            if (button != null)
            {
                button.Enabled = this.Enabled;
            }

            string keyString = command.QuickAccessKey;
            if (!string.IsNullOrEmpty(keyString))
            {
                QuickAccessKey = keyString;
            }
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Assigning null unsubscribes from the command's Updated event once the base has
            // disposed.
            Command = null;
        }

        #endregion


        protected virtual void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }



        #region Nested Types

        /// <summary>
        /// Delegate types used to marshal the Value and Indeterminate setters through Invoke.
        /// </summary>
        delegate void SetIndeterminateDelegate(bool value);
        delegate void SetValueDelegate(double value);

        #endregion
    }
}
