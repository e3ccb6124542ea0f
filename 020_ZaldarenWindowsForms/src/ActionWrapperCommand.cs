using System;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A menu command made on the spot from a title and an action: shown or hidden as created,
    /// and running the action (if any) when executed.
    /// </summary>
    [SkipAutomaticCommandLoading]
    public sealed class ActionWrapperCommand : CommandBase
    {
        private readonly Action action;

        public override string Text { get; }

        public ActionWrapperCommand(string text, bool visible, Action action = null)
        {
            Text = text;
            Visible = visible;
            this.action = action;
            Ready = true;
        }

        protected override void OnExecute(params object[] values)
        {
            action?.Invoke();
        }
    }
}
