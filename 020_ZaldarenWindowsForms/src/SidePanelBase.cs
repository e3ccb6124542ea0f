using System;
using System.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Base of the panels that a <see cref="CollapsibleControl"/> docks at the side of the main window
    /// or floats in a window of their own. The panel's command gives its title and visibility; the
    /// host reads the header heights, the sizes and the saved floating state from here.
    /// </summary>
    public class SidePanelBase : BaseUserControl, ISidePanelBase
    {
        private ICommand command;
        private bool listen = true;

        /// <summary>
        /// The command that shows and hides the panel. While <see cref="Listen"/> is set, the panel
        /// takes the command's text and visibility whenever the command updates.
        /// </summary>
        public ICommand Command
        {
            get => command;
            set
            {
                if (command == value)
                {
                    return;
                }

                Unsubscribe();
                command = value;
                Subscribe();
                Update(command);
            }
        }

        /// <summary>
        /// False once a host has taken over following the command, so the panel stops listening.
        /// </summary>
        public bool Listen
        {
            get => listen;
            set
            {
                if (listen == value)
                {
                    return;
                }

                Unsubscribe();
                listen = value;
                Subscribe();
            }
        }

        private ICallout callout;

        /// <summary>The panel's own callout when one is set, else that of the panel's command, if any.</summary>
        public ICallout Callout
        {
            get => callout ?? command?.Callout;
            set => callout = value;
        }

        public virtual int HeaderTitleHeight => 42;

        public virtual int HeaderTotalHeight => HeaderTitleHeight;

        public virtual bool HasBottomButtonPanel => false;

        /// <summary>True when the panel's height cannot be changed by the user.</summary>
        public virtual bool FixedSize => false;

        /// <summary>False when the panel must stay expanded.</summary>
        public virtual bool CanCollapse => true;

        /// <summary>The smallest height the panel is docked at.</summary>
        public virtual int MinSize => 0;

        /// <summary>The smallest docked height for the given width, or null for no minimum.</summary>
        public virtual int? MinimumDockHeight(int forWidth) => null;

        /// <summary>The size of the floating window when the panel is first undocked.</summary>
        public virtual Size UndockedStartingSize => Size;

        public virtual bool ShowThumbnail { get; set; } = true;

        public virtual void SaveFloatingState(FloatingState state)
        {
        }

        /// <summary>The floating state saved last; the base saves none and returns a docked state.</summary>
        public virtual FloatingState LoadFloatingState() => new FloatingState();

        public virtual void ResetFloatingState()
        {
        }

        /// <summary>Called when the floating window that holds the panel is deactivated.</summary>
        public virtual void OnParentDeactivate(object sender, EventArgs e)
        {
        }

        public virtual void UpdateControls()
        {
        }

        public virtual void NotifyViewUpdated(int view)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unsubscribe();
            }

            base.Dispose(disposing);
        }

        private void Subscribe()
        {
            if (command != null && listen)
            {
                command.Updated += Command_Updated;
            }
        }

        private void Unsubscribe()
        {
            if (command != null)
            {
                command.Updated -= Command_Updated;
            }
        }

        private void Command_Updated(object sender, CommandEventArgs e)
        {
            Update(command);
        }

        /// <summary>Takes the command's text and visibility; panels override it to read more of their command.</summary>
        protected virtual void Update(ICommand command)
        {
            if (command == null)
            {
                return;
            }

            Text = command.Text;
            Visible = command.Visible;
        }
    }
}
