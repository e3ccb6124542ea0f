using Zaldaren;
using Zaldaren.Toast;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System.Timers;
using System.Windows.Input;
using Zaldaren.Configuration;
using Timer = System.Timers.Timer;

namespace ElbeLia.Toast
{
    /// <summary>
    /// Base class for toasters.
    /// </summary>
    public class ToasterBaseViewModel : NotifyPropertyChangedSource
    {
        private IToast toast;
        
        /// <summary>
        /// Gets the services.
        /// </summary>
        protected readonly IToasterService toasterService = ContainerFactoryBase.Container.Resolve<IToasterService>();
        /// <summary>
        /// Gets the timer that hides the toast.
        /// </summary>
        protected readonly Timer timer = new();

        /// <summary>
        /// Gets the joinable task factory.
        /// </summary>
        protected readonly JoinableTaskFactory jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
        
        /// <summary>
        /// Gets the toast model.
        /// </summary>
        public IToast Toast
        {
            get => this.toast;
            set
            {
                this.SetField(ref this.toast, value);
                // IconType is derived from Toast, so a change to Toast has to raise a change for
                // it as well.
                this.OnPropertyChanged("IconType");
            }
        }

        /// <summary>
        /// Gets the command that displays the toast content in the web browser.
        /// </summary>
        public ICommand ClickCommand { get; protected set; }

        /// <summary>
        /// Gets the command that hides the toast.
        /// </summary>
        public ICommand DismissCommand { get; protected set; }

        /// <summary>
        /// Handles a mouse enter event.
        /// </summary>
        public void MouseEnter()
        {
            // Hovering pauses auto-dismiss and leaving resumes it; System.Timers.Timer.Start
            // restarts the full interval rather than continuing from where it stopped.
            GetActiveTimer()?.Stop();
        }

        /// <summary>
        /// Handles a mouse leave event.
        /// </summary>
        public void MouseLeave()
        {
            GetActiveTimer()?.Start();
        }

        /// <summary>
        /// The timer is returned only when a toast is showing and is not an app update; with no
        /// toast the null check yields false, giving null.
        /// </summary>
        private Timer GetActiveTimer() => !this.Toast?.Type.In(ToastType.AppUpdate) ?? false
                    ? this.timer
                    : null;
    }
}
