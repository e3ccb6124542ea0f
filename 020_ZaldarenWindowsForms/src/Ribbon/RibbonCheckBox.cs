/*
 * Binds a ribbon check box to an ICommand in both directions. Command updates push Enabled,
 * Visible, Text, Checked and the quick-access key into the control, and the user's check changes
 * are written back to Command.Checked. The ToolTip getter builds its super tooltip on demand from
 * the command's tooltip text. Text is measured with gdi32.CalcTextSize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonCheckBox : CheckBox, ICommandControl
    {
        private ICommand _command;

        [Browsable(false)]
        public ICommand Command
        {
            get => _command;
            set
            {
                // Assigning the same command does nothing. A different one is unhooked from the
                // old handler, hooked to the new one and applied at once, so the control reflects
                // the command's state without waiting for an Updated event.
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

        public override SuperToolTip ToolTip
        {
            get
            {
                var superToolTip = base.ToolTip;
                // A tooltip is created only when none exists and the command supplies non-empty
                // text. From then on it is refreshed from the command on every read.
                if (superToolTip == null)
                {
                    if (_command != null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
                    {
                        superToolTip = new SuperToolTip(string.Empty);
                        base.ToolTip = superToolTip;
                    }
                }
                if (superToolTip != null)
                {
                    if (_command != null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
                    {
                        string msg = _command.GetTooltip(this);
                        // Splits at the first '|' only. "Wrap|Wraps long lines" gives feature name
                        // "Wrap" and description "Wraps long lines", and "a|b|c" keeps "b|c" as
                        // the description. Without a '|', the whole text becomes the feature name
                        // and the description is cleared.
                        string[] split = msg.Split(new [] {'|'}, 2);
                        if (split.Length > 1)
                        {
                            superToolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(split[0]);
                            superToolTip.Description = split[1];
                        }
                        else
                        {
                            superToolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(msg);
                            superToolTip.Description = string.Empty;
                        }
                        superToolTip.ShowHelp = _command.ShowF1;
                    }
                }
                return superToolTip;
            }
            set => base.ToolTip = value;
        }

        private void Update(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            Enabled = command.Enabled;
            Visible = command.Visible;
            Text = command.Text;
            Checked = command.Checked;
            string quickAccessKey = command.QuickAccessKey;
            // An empty key leaves the current QuickAccessKey as it is rather than clearing it.
            if (!string.IsNullOrEmpty(quickAccessKey))
            {
                QuickAccessKey = quickAccessKey;
            }
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Clearing the command after base disposal detaches the Updated handler, so the
            // command stops calling into this control.
            Command = null;
        }

        protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            // Empty text measures as Size.Empty instead of going to the base measurement.
            if (text.Length > 0)
            {
                return gdi32.CalcTextSize(graphics, text, font);
            }
            return Size.Empty;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (Command != null)
            {
                // Copies the new checked state onto the command after the base has raised its
                // event.
                Command.Checked = Checked;
            }
        }

        private static void SetCheckBoxHeight()
        {
            // On scaled displays, the inherited static metrics get a check box size of 13 and are
            // marked as calculated; this runs once, from the static constructor.
            if (DisplayUnit.IsScaled)
            {
                checkboxSize = 13;
                calculatedMetrics = true;
            }
        }

        static RibbonCheckBox()
        {
            SetCheckBoxHeight();
        }
    }
}
