/*
 * Code-behind for a WPF tracking panel that handles keyboard input for a quiz combo box with
 * checkable items, selects all text when a text box gets focus, and moves focus elsewhere when the
 * combo box is disabled. Closing the combo box passes pending check changes to the
 * WpfTrackingBlockViewModel in DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.Publish
{
    public partial class WpfTrackingBlock : UserControl
    {
        public WpfTrackingBlock()
        {
            InitializeComponent();
        }

        void SelectTextOnKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When the focus event came from a TextBox, its binding is re-read into the box before
            // SelectAll, so the selection covers the current bound value; Handled stops further
            // routing.
            var textBox = e.Source as TextBox;
            if (textBox != null)
            {
                textBox.Focus();
                textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                textBox.SelectAll();
                e.Handled = true;
            }
        }

        void AddTrackedQuizComboBoxClosed(object sender, EventArgs e)
        {
            var vm = DataContext as WpfTrackingBlockViewModel;
            vm?.ProcessCheckmarkChanges();
        }

        void AddTrackedQuizComboBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ComboBox cbo)
            {
                // Space toggles IsSelectedForEnabling on the focused item and is always marked
                // handled. Enter closes the drop-down. Down opens the drop-down only while it is
                // closed, so Down inside an open list keeps its normal movement.
                if (e.Key == Key.Space)
                {
                    var cboi = Keyboard.FocusedElement as ComboBoxItem;
                    if (cboi?.DataContext is QuizSubmissionViewModel quizSub)
                    {
                        quizSub.IsSelectedForEnabling = !quizSub.IsSelectedForEnabling;
                    }
                    e.Handled = true;
                }
                
                if (e.Key == Key.Enter)
                {
                    cbo.IsDropDownOpen = false;
                    e.Handled = true;
                }

                if (e.Key == Key.Down && !cbo.IsDropDownOpen)
                {
                    cbo.IsDropDownOpen = true;
                    e.Handled = true;
                }
            }
        }

        void MoveFocusToCompleteCourseCheckBoxWhenComboBoxIsDisabled(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when a loaded combo box becomes disabled. Focus goes to the
            // complete-course check box or, when that is also disabled, to the parent dialog's
            // LearnMoreLabel.
            if (sender is ComboBox cboQuizzes && !cboQuizzes.IsEnabled && cboQuizzes.IsLoaded)
            {
                if (CompleteCourseCheckBox.IsEnabled)
                {
                    CompleteCourseCheckBox.Focus();
                }
                else
                {
                    cboQuizzes.FindParent<WpfLmsLrsReportingTrackingDialog>().LearnMoreLabel.Focus();
                }
            }
        }
    }
}
