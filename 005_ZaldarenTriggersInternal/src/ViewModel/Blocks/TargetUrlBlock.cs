/*
 * Edits a trigger's target URL or file path as a string, in a Url-type editor. Value reads the
 * string through the trigger unit. Setting Value builds the base class's unit change action and
 * invokes it at once, with no separate commit step. A null or empty string counts as unassigned
 * and shows the Unassigned text. Two line actions sit beside the value: one opens the link to
 * check it, and one shows the browser options for the trigger's data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using ICommand = System.Windows.Input.ICommand;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetUrlBlock : EditableBlock, IValueBlock<string>
    {
        #region Fields

        private readonly ITriggerUnit<string> triggerUnit;

        #endregion

        public TargetUrlBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;

            // The actions are built once. VerifyLinkAction takes a delegate, so it reads the value
            // current when the command runs, not the value at construction.
            Actions = new ILineAction[]
            {
                new VerifyLinkAction(() => triggerUnit.GetCurrent(trigger)),
                new BrowserOptionsAction(trigger)
            };
        }

        public override string DisplayText => IsAssigned ? Value : Design.Properties.Resources.Unassigned;

        public override EditorType EditorType => EditorType.Url;

        public string Value
        {
            get => triggerUnit.GetCurrent(Trigger);
            set => CreateUnitChangeAction(triggerUnit, value).Invoke();
        }

        public override bool IsAssigned => !string.IsNullOrEmpty(Value);

        public override IEnumerable<ILineAction> Actions { get; }

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        #region Nested Types

        /// <summary>
        /// A command that tries the current link and reports failure with a message box.
        /// </summary>
        private sealed class VerifyLinkAction : ILineAction
        {
            public VerifyLinkAction(Func<string> getCurrentValue)
            {
                Command = new Command(() =>
                {
                    var link = getCurrentValue();

                    var bSuccess = false;

                    // Only absolute URIs are tried. A string that Uri cannot parse as absolute
                    // leaves bSuccess false. For a non-file URI, success is whatever
                    // CommonUtils.OpenLink returns.
                    if (Uri.TryCreate(link, UriKind.Absolute, out var uri))
                    {
                        if (!uri.IsFile)
                        {
                            bSuccess = CommonUtils.OpenLink(link);
                        }
                        else
                        {
                            // For a file URI, the raw string is checked with File.Exists. When it
                            // exists, Explorer is started with /select and the quoted path.
                            bSuccess = File.Exists(link);
                            if (bSuccess)
                            {
                                // A failure to start Explorer is caught and ignored; bSuccess
                                // stays true, so no message is shown.
                                try
                                {
                                    System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + link + "\"");
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                    }

                    // Every unsuccessful case shows the same information message: an unparsable
                    // link, OpenLink returning false, or a missing file.
                    if (!bSuccess)
                    {
                        MessageBoxEx.ShowInformation(Design.Properties.Resources.InvalidURLOrfileNotFound, MessageBoxButtons.OK);
                    }
                });
            }

            public ICommand Command { get; }
            public string ToolTip { get; } = Design.Properties.Resources.TriggerWizButtonTestURLTooltip;
            public string ResourceKey { get; } = "VerifyLink";
        }

        /// <summary>
        /// A command that shows the browser options for the trigger's OpenOptions, passing null as
        /// the second argument.
        /// </summary>
        private sealed class BrowserOptionsAction : ILineAction
        {
            public BrowserOptionsAction(ITrigger trigger)
            {
                Command = new Command(() => { HyperlinkBrowserOptions.Show(trigger.Data.OpenOptions, null); });
            }

            public ICommand Command { get; }
            public string ToolTip { get; } = Design.Properties.Resources.TriggerWizButtonWindowTooltip;
            public string ResourceKey { get; } = "BrowserOptions";
        }

        #endregion
    }
}
