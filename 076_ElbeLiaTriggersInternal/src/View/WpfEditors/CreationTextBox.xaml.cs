/*
 * Wraps an auto-complete box so that gaining keyboard focus, or having IsEditing set to true, puts
 * focus on the first focusable element inside it. When focus enters and the DataContext is an
 * EditableBlockViewModel, the view model is told first. Then the inner box's drop-down is opened
 * on a later dispatcher pass, unless OpenOnFocus is false or the left mouse button is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.Triggers.Internal.View.WpfEditors;

public partial class CreationTextBox
{
    public bool OpenOnFocus
    {
        get => (bool)GetValue(OpenOnFocusProperty);
        set => SetValue(OpenOnFocusProperty, value);
    }

    public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
        nameof(IsEditing), typeof(bool), typeof(CreationTextBox), new FrameworkPropertyMetadata(false, (dependencyObject, changedArgs) =>
        {
            // Only a change to true acts; setting IsEditing to false leaves focus where it is.
            if ((bool)changedArgs.NewValue)
            {
                FocusFirstChild((UIElement)dependencyObject);
            }
        }) { BindsTwoWayByDefault = false });

    public bool IsEditing
    {
        get => (bool)GetValue(IsEditingProperty);
        set => SetValue(IsEditingProperty, value);
    }

    public static readonly DependencyProperty OpenOnFocusProperty = DependencyProperty.Register(
        nameof(OpenOnFocus), typeof(bool), typeof(CreationTextBox), new PropertyMetadata(true));

    public CreationTextBox()
    {
        InitializeComponent();
    }

    protected override void OnIsKeyboardFocusWithinChanged(
        DependencyPropertyChangedEventArgs e)
    {
        base.OnIsKeyboardFocusWithinChanged(e);
        // Moving focus from this control to one of its descendants keeps IsKeyboardFocusWithin
        // true, so the FocusFirstChild call below does not re-enter this branch.
        if ((bool)e.NewValue)
        {
            if (DataContext is EditableBlockViewModel vm)
            {
                vm.OnGotFocus();

                // put focus on the textbox of the autoselectbox
                FocusFirstChild(this);

                // if the left button is down we ignore the automatic opening
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    return;
                }

                var box = this.FindChild<AutoCompleteBox>();
                if (box != null
                    && OpenOnFocus)
                {
                    // Deferred through the dispatcher, so the drop-down opens after the current
                    // focus change has finished.
                    Dispatcher.BeginInvoke(() => { box.IsDropDownOpen = true; });
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search in visual-tree order: each child is checked for Focusable before its own
    /// children are searched. It stops and returns true at the first element it calls Focus on;
    /// false means no focusable descendant was found.
    /// </summary>
    private static bool FocusFirstChild(UIElement element)
    {
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
        {
            if (VisualTreeHelper.GetChild(element, i) is UIElement child)
            {
                if (child.Focusable)
                {
                    child.Focus();
                    return true;
                }
                if (FocusFirstChild(child))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
