/*
 * Shows the feedback view model as a modal dialog in older-version mode and returns its result. If
 * the view model completes at once, it returns that result without creating a window.
 */
using System;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.Wpf.View;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Common;
using Autofac;

namespace Zaldaren.ThreeSixty.Design.Deployment.View
{
    public partial class LegacyFeedbackDialog : DialogWindow
    {
        public LegacyFeedbackDialog()
        {
            InitializeComponent();
        }

        public static bool? ShowDialog(ILegacyFeedbackViewModel legacyFeedbackViewModel, System.Windows.Window parentWindow)
        {
            bool? predeterminedValue = null;
            LegacyFeedbackDialog dialog = null;
            // When the prompt is suppressed, Completed fires inside PromptForFeedback before the
            // window exists, so the value is kept and returned instead of being set on a window.
            void OnCompleted(object sender, EventArgs<bool> args)
            {
                legacyFeedbackViewModel.Completed -= OnCompleted;
                if (dialog == null) predeterminedValue = args.Value;
                else dialog.DialogResult = args.Value;
            }

            legacyFeedbackViewModel.Completed += OnCompleted;

            // The finally also drops the handler when the window closes without Completed ever
            // firing.
            try
            {
                legacyFeedbackViewModel.PromptForFeedback(LegacyFeedbackMode.OlderVersion, true);
                if (predeterminedValue != null) return predeterminedValue;
                dialog = new LegacyFeedbackDialog { DataContext = legacyFeedbackViewModel };
                // Setting DialogResult in OnCompleted ends this modal call with the view model's
                // result.
                return dialog.ShowCenteredDialog(parentWindow);
            }
            finally
            {
                // ReSharper disable once DelegateSubtraction
                legacyFeedbackViewModel.Completed -= OnCompleted;
            }
        }
    }
}
