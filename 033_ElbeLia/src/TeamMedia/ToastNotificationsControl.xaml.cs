/*
 * Code-behind for the toast list control that defines two routed commands and their handlers. Each
 * handler takes the target toast from the command parameter, or, when the parameter is null, from
 * the DataContext of the focused element. It then calls Close or ShowDetails on that toast.
 */
using System.Windows;
using System.Windows.Input;

namespace ElbeLia.TeamMedia
{
    public partial class ToastNotificationsControl
    {
        public static readonly RoutedCommand CloseCommand = new RoutedCommand();
        public static readonly RoutedCommand OpenDetailsCommand = new RoutedCommand();

        public ToastNotificationsControl()
        {
            InitializeComponent();
        }

        private void CloseCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // && binds tighter than ||, so the command is enabled for a toast parameter, or for a
            // null parameter while a toast's element has focus. Any other parameter type disables
            // it.
            e.CanExecute = e.Parameter is ToastNotificationViewModel || e.Parameter is null && Keyboard.FocusedElement is FrameworkElement { DataContext: ToastNotificationViewModel };
        }

        private void CloseCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike CanExecute, this falls back to the focused element whenever the parameter is
            // not a toast. It returns quietly if neither source yields one.
            var toast = e.Parameter as ToastNotificationViewModel ?? (Keyboard.FocusedElement as FrameworkElement)?.DataContext as ToastNotificationViewModel;
            if (toast is null)
            {
                return;
            }
            toast.Close();
        }

        private void OpenDetailsCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter is ToastNotificationViewModel || e.Parameter is null && Keyboard.FocusedElement is FrameworkElement { DataContext: ToastNotificationViewModel };
        }

        private void OpenDetailsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var toast = e.Parameter as ToastNotificationViewModel ?? (Keyboard.FocusedElement as FrameworkElement)?.DataContext as ToastNotificationViewModel;
            if (toast is null)
            {
                return;
            }
            toast.ShowDetails();
        }
    }
}
