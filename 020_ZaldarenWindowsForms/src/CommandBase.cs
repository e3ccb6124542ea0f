using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Ribbon;
using Zaldaren.Undo;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the program's commands. A command has a text, tooltip, image and shortcut, is
    /// enabled, visible and checked as its <see cref="OnUpdate"/> says, and runs
    /// <see cref="OnExecute"/> (or <see cref="OnExecuteAsync"/>) when executed while enabled and
    /// not suspended. Executing and Executed are raised around each run, and the number of running
    /// commands is published on <see cref="WhenActiveCommandCountChanged"/>.
    /// </summary>
    public abstract class CommandBase : ICommand, IDisposable
    {
        private static readonly Subject<ActiveCommandCount> whenActiveCommandCountChanged = new Subject<ActiveCommandCount>();
        private static int activeCommandCount;
        private static int updatingCount;

        private bool enabled = true;
        private bool visible = true;
        private bool isChecked;
        private int suspendCount;
        private int ownUpdateCount;
        private int ownRunCount;
        private IToolTipProvider toolTipProvider;

        /// <summary>The undo manager commands group their changes in.</summary>
        public static IUndoManager UndoManager { get; set; }

        /// <summary>The control whose thread commands marshal onto.</summary>
        public static Control MarshalingControl { get; set; }

        public static bool IsCommandRunning => activeCommandCount > 0;

        public static bool IsCommandUpdating => updatingCount > 0;

        /// <summary>Whether this command is working out its state (in its OnUpdate).</summary>
        public bool IsUpdating => ownUpdateCount > 0;

        /// <summary>Whether this command is running (in its OnExecute).</summary>
        public bool IsExecuting => ownRunCount > 0;

        public static IObservable<ActiveCommandCount> WhenActiveCommandCountChanged => whenActiveCommandCountChanged;

        /// <summary>Whether a command got no arguments, or only a null first one.</summary>
        public static bool IsNullOrEmpty(object[] values) => values == null || values.Length == 0 || values[0] == null;

        public virtual string Text => string.Empty;

        public virtual string MenuTitle => Text;

        public virtual string ToolTipTitle => Text;

        public virtual string Tooltip => string.Empty;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                SetAndNotify(ref isChecked, value);
                // A check the command works out in its own OnUpdate follows its state; only
                // another change (its check box's) is acted on.
                if (!IsUpdating)
                    OnCheckChanged(EventArgs.Empty);
            }
        }

        /// <summary>Called after <see cref="Checked"/> has changed, other than in the command's own <see cref="OnUpdate"/>.</summary>
        protected virtual void OnCheckChanged(EventArgs e)
        {
        }

        public virtual bool Enabled
        {
            get => enabled;
            set => SetAndNotify(ref enabled, value);
        }

        public virtual bool Visible
        {
            get => visible;
            set => SetAndNotify(ref visible, value);
        }

        public virtual bool ShowF1 { get; set; }

        public virtual string QuickAccessKey { get; set; }

        public virtual IToolTipProvider ToolTipProvider
        {
            get => toolTipProvider;
            set => toolTipProvider = value;
        }

        public virtual ICallout Callout { get; set; }

        public virtual Image Image { get; set; }

        public virtual Image TooltipImage { get; set; }

        public virtual Shortcut Shortcut { get; set; }

        public virtual Shortcut ShortcutAlias { get; set; }

        public virtual object Context { get; set; }

        public virtual FeatureBadgeType? BadgeType => null;

        public virtual string AccessibleName => Text;

        public virtual InProductContentId? IpcId => null;

        public bool Suspended => suspendCount > 0;

        /// <summary>Set once the command is made and initialized (<see cref="CommandFactory"/>).</summary>
        public bool Ready { get; set; }

        public event CommandEventHandler Updated;

        public event EventHandler Executing;

        public event EventHandler Executed;

        public virtual bool GetVisible(object context) => Visible;

        public virtual bool GetEnabled(object context) => Enabled;

        public virtual string GetText(object context) => Text;

        public virtual Image GetImage(object context) => Image;

        public virtual string GetTooltip(object context) => Tooltip;

        /// <summary>Runs the command for <paramref name="context"/>; false when it may not run there.</summary>
        public virtual bool Call(object context, params object[] values)
        {
            object previous = Context;
            Context = context;
            try
            {
                Update();
                if (!CanRun)
                    return false;
                Execute(values);
                return true;
            }
            finally
            {
                Context = previous;
            }
        }

        public void Execute(params object[] values)
        {
            if (IsAsync)
            {
                // An asynchronous command runs through ExecuteAsync only.
                _ = ExecuteAsync(values);
                return;
            }
            if (!CanRun)
                return;
            BeginRun(values);
            try
            {
                OnExecute(values);
            }
            finally
            {
                EndRun();
            }
        }

        public async Task ExecuteAsync(params object[] values)
        {
            if (!CanRun)
                return;
            BeginRun(values);
            try
            {
                await OnExecuteAsync(values);
            }
            finally
            {
                EndRun();
            }
        }

        /// <summary>Asks the command to work out its state again, then tells its controls.</summary>
        public void Update(object userData = null)
        {
            if (Suspended)
                return;
            updatingCount++;
            ownUpdateCount++;
            try
            {
                OnUpdate();
            }
            finally
            {
                ownUpdateCount--;
                updatingCount--;
            }
            Updated?.Invoke(this, new CommandEventArgs(this));
        }

        private bool updateQueued;

        /// <summary>
        /// Runs <see cref="Update"/> once the application is next idle; the calls made before then
        /// are joined into that one update.
        /// </summary>
        public void UpdateWhenIdle()
        {
            if (updateQueued)
                return;
            updateQueued = true;
            Application.Idle += OnIdleUpdate;
        }

        private void OnIdleUpdate(object sender, EventArgs e)
        {
            Application.Idle -= OnIdleUpdate;
            updateQueued = false;
            Update();
        }

        /// <summary>Tells the command's controls to show its present state again, without working it out anew.</summary>
        public void Refresh()
        {
            Updated?.Invoke(this, new CommandEventArgs(this));
        }

        public void SetToolTip(Control control)
        {
            ToolTipProvider?.SetToolTip(control, string.IsNullOrEmpty(Tooltip) ? ToolTipTitle : Tooltip, ShowF1);
        }

        public void Suspend() => suspendCount++;

        public void Resume()
        {
            if (suspendCount > 0 && --suspendCount == 0)
                Update();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Updated = null;
                Executing = null;
                Executed = null;
            }
        }

        /// <summary>True for a command that runs only through <see cref="OnExecuteAsync"/>; <see cref="Execute"/> then starts it.</summary>
        protected virtual bool IsAsync => false;

        /// <summary>What the command does; by default nothing.</summary>
        protected virtual void OnExecute(params object[] values)
        {
        }

        /// <summary>What the command does when run asynchronously; by default <see cref="OnExecute"/>.</summary>
        protected virtual Task OnExecuteAsync(params object[] values)
        {
            OnExecute(values);
            return Task.CompletedTask;
        }

        /// <summary>Works out the command's state (enabled, visible, checked ...).</summary>
        protected virtual void OnUpdate()
        {
        }

        /// <summary>Called before the command runs; raises Executing.</summary>
        protected virtual void OnExecuting(params object[] values)
        {
            Executing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called after the command ran; raises Executed.</summary>
        protected virtual void OnExecuted(params object[] values)
        {
            Executed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called before the command's popup opens.</summary>
        protected virtual void OnBeforePopup(BeforePopupEventArgs e)
        {
        }

        /// <summary>The properties reported when the command begins.</summary>
        protected virtual IDictionary<string, object> CreateBeginAnalyticsProperties() =>
            new Dictionary<string, object> { { "command", GetType().Name } };

        /// <summary>The properties reported when the command has run.</summary>
        protected virtual IDictionary<string, object> CreateEndAnalyticsProperties() =>
            new Dictionary<string, object> { { "command", GetType().Name } };

        private bool CanRun => Enabled && !Suspended;

        private object[] runValues;

        private void BeginRun(object[] values)
        {
            runValues = values;
            ownRunCount++;
            activeCommandCount++;
            whenActiveCommandCountChanged.OnNext(ActiveCommandCount.Create(activeCommandCount));
            OnExecuting(values);
        }

        private void EndRun()
        {
            ownRunCount--;
            activeCommandCount = Math.Max(0, activeCommandCount - 1);
            whenActiveCommandCountChanged.OnNext(ActiveCommandCount.Create(activeCommandCount));
            OnExecuted(runValues);
            runValues = null;
        }

        private void SetAndNotify(ref bool field, bool value)
        {
            if (field == value)
                return;
            field = value;
            Updated?.Invoke(this, new CommandEventArgs(this));
        }
    }
}
