using System;
using System.Diagnostics;
using System.IO;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Internal.View;
using Zaldaren.Wpf;
using Serilog;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Helper class that creates <see cref="ILineAction"/> instances with the correct delegates and objects.
    /// <see cref="ILineAction"/> actions on <see cref="ILineItem"/> classes should generally use this class to create actions.
    /// This is also important because it knows how to inject other components needed for <see cref="ILineAction"/> classes like <see cref="EditingCoordinator"/>.
    /// </summary>
    internal sealed class LineActionFactory
    {
        /// <summary>
        /// Shared by the instance factory methods, which notify it after each condition or else
        /// change so the editor refreshes.
        /// </summary>
        private readonly EditingCoordinator editingCoordinator;

        public LineActionFactory(EditingCoordinator editingCoordinator)
        {
            this.editingCoordinator = editingCoordinator;
        }

        /// <summary>
        /// Remove condition and remove else share this icon key.
        /// </summary>
        private const string RemoveConditionResourceKey = "Trash";
        private const string DuplicateConditionResourceKey = "Duplicate Condition";

        /// <summary>
        /// Creates an <see cref="ILineAction"/> to remove the condition from the parent <see cref="IConditionLineItem"/> class given.
        /// </summary>
        public ILineAction CreateRemoveLineAction(IConditionLineItem conditionLineItem) =>
            new LineAction(
                new Command(() =>
                {
                    // The condition is removed before notifying, so listeners see the altered
                    // list.
                    conditionLineItem.RemoveCondition();
                    editingCoordinator.NotifyConditionsAltered();
                }),
                Properties.Resources.RemoveCondition,
                RemoveConditionResourceKey);

        /// <summary>
        /// Creates an <see cref="ILineAction"/> to duplicate the condition from the parent <see cref="IConditionLineItem"/> class given.
        /// </summary>
        public ILineAction CreateDuplicateConditionAction(IConditionLineItem conditionLineItem) =>
            new LineAction(
                new Command(() =>
                {
                    // Duplicate first, then notify, so the new copy is present when the
                    // coordinator reacts.
                    conditionLineItem.Duplicate();
                    editingCoordinator.NotifyConditionsAltered();
                }),
                Properties.Resources.DuplicateCondition,
                DuplicateConditionResourceKey);

        /// <summary>
        /// Creates an <see cref="ILineAction"/> to launch the hyperlink browser options dialog.
        /// </summary>
        public static ILineAction CreateBrowserOptions(ITrigger trigger) =>
            new LineAction(
                new Command(() => Zaldaren.Design.UI.HyperlinkBrowserOptions.Show(trigger.Data.OpenOptions, null)),
                Zaldaren.Design.Properties.Resources.TriggerWizButtonWindowTooltip,
                "BrowserOptions");

        private const string RemoveElseResourceKey = "Trash";

        /// <summary>
        /// Creates an <see cref="ILineAction"/> to remove the else trigger from its trigger parent.
        /// </summary>
        public ILineAction CreateRemoveElseAction(ITrigger trigger) =>
            new LineAction(
                new Command(() =>
                {
                    // Notifies through the condition path even though an else rule, not a
                    // condition, was removed.
                    trigger.Data.RemoveElseTrigger();
                    editingCoordinator.NotifyConditionsAltered();
                }),
                Properties.Resources.RemoveElse,
                RemoveElseResourceKey);

        /// <summary>
        /// Creates an <see cref="ILineAction"/> to convert an xApiStatement to a basic statement.
        /// </summary>
        public static ILineAction CreateConvertXApiStatementToBasic(ITrigger trigger, Func<EditingCoordinator> GetEditingCoordinator) =>
            new LineAction(
                new Command(() =>
                {
                    // Reset to None, then commit; the coordinator getter may return null, and then
                    // nothing is committed.
                    trigger.XApiStatementType = XApiStatementType.Basic;
                    GetEditingCoordinator.Invoke()?.Commit(View.NavigationDirection.None);
                }),
                Properties.Resources.RemoveAdvancedXApiStatement,
                RemoveElseResourceKey);


        /// <summary>
        /// Creates an <see cref="ILineAction"/> to link.
        /// </summary>
        public static ILineAction CreateVerifyLinkAction(Func<string> getCurrentValue)=>
            new LineAction(
                new Command(() =>
                {
                    // The value is read when the command runs, not when the action is built, so it
                    // tests the current text.
                    string url = getCurrentValue.Invoke();

                    bool urlOpenResult = false;


                    // Relative or malformed text fails here and falls through to the not-found
                    // message.
                    if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
                    {
                        // Web and other non-file schemes are opened through the shell; file URIs
                        // are checked on disk instead.
                        if (!uri.IsFile)
                        {
                            //Shell execute link
                            urlOpenResult = Zaldaren.CommonUtils.OpenLink(url);
                        }
                        else
                        {
                            // The local path of the parsed URI is checked, so a file URI written
                            // with a scheme prefix is found.
                            urlOpenResult = File.Exists(uri.LocalPath);

                            //Select file
                            if (urlOpenResult)
                            {
                                // A failure to start Explorer is swallowed; the file still counts
                                // as found, so no message appears.
                                try
                                {
                                    // The Process handle is disposed at once; Explorer keeps
                                    // running on its own.
                                    using (Process.Start("explorer.exe", "/select, \"" + uri.LocalPath + "\""))
                                    {
                                        //Noop
                                    }
                                }
                                catch
                                {
                                }
                            }

                        }
                    }

                    // Shown for a failed parse, a failed shell open, or a missing file.
                    if (!urlOpenResult)
                    {
                        MessageBoxEx.ShowInformation(
                            Zaldaren.Design.Properties.Resources.InvalidURLOrfileNotFound, 
                            System.Windows.Forms.MessageBoxButtons.OK);
                    }

                }),
                Zaldaren.Design.Properties.Resources.TriggerWizButtonTestURLTooltip,
                "VerifyLink");


        // A basic ILineAction implementation.
        internal sealed class LineAction : NotifyPropertyChangedSource, ILineAction
        {
            public System.Windows.Input.ICommand Command { get; }

            public string ToolTip { get; }

            public string ResourceKey { get; }

            public LineAction(System.Windows.Input.ICommand command, string toolTip, string resourceKey)
            {
                Command = command;
                ToolTip = toolTip;
                ResourceKey = resourceKey;
            }
        }
    }
}
