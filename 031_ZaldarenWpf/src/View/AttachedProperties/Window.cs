/*
 * Attached properties that let any UIElement drag its window and let a window close on Escape.
 * Turning Enable on hooks MouseDown, which sets the element's own IsDragging flag. It also hooks
 * MouseMove, which calls DragMove on the containing window and then clears the flag, provided the
 * flag is set and the left button is down. CloseOnEscape adds an Escape key binding to the window.
 * Its command asks a DialogWindow to close through RequestClose and closes any other window
 * directly.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.View.AttachedProperties;

/// <summary>
/// This implementation of an ATTACHED PROPERTY makes a window draggable when using a certain UIElement.
/// To use it, specify the namespace in the XAML window tag, by including the following:
/// attachedProperties:Window.Enable="True" placed within a UIElement
/// </summary>
public sealed class Window
{
    /// <summary>
    /// The change callback is OnLoaded, which despite its name runs on every value change, not on
    /// the Loaded event.
    /// </summary>
    public static readonly DependencyProperty EnableProperty =
        DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(Window),
            new PropertyMetadata(false, OnLoaded));

    public static void SetEnableDrag(DependencyObject element, bool value)
    {
        element.SetValue(EnableProperty, value);
    }

    public static bool GetEnableDrag(DependencyObject element)
    {
        return (bool)element.GetValue(EnableProperty);
    }

    public static readonly DependencyProperty CloseOnEscapeProperty =
        DependencyProperty.RegisterAttached("CloseOnEscape", typeof(bool), typeof(Window),
            new PropertyMetadata(false, ChangedCallback));

    public static void SetCloseOnEscape(DependencyObject element, bool value)
    {
        element.SetValue(CloseOnEscapeProperty, value);
    }

    public static bool GetCloseOnEscape(DependencyObject element)
    {
        return (bool)element.GetValue(CloseOnEscapeProperty);
    }

    private static void OnLoaded(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
        // Only UIElements receiving a bool value are wired; anything else is ignored.
        if (dependencyObject is not UIElement element || dependencyPropertyChangedEventArgs.NewValue is not bool)
        {
            return;
        }

        // Switching off removes the same two handlers. Two true values in a row cannot reach here,
        // because the callback runs only on a change.
        if ((bool)dependencyPropertyChangedEventArgs.NewValue)
        {
            element.MouseDown += StartDraggingOnMouseDown;

            element.MouseMove += DragWindowOnMouseMove;
        }
        else
        {
            element.MouseDown -= StartDraggingOnMouseDown;
            element.MouseMove -= DragWindowOnMouseMove;
        }
    }

    public static void SetIsDragging(DependencyObject element, bool value)
    {
        element.SetValue(IsDraggingProperty, value);
    }

    public static bool GetIsDragging(DependencyObject element)
    {
        return (bool)element.GetValue(IsDraggingProperty);
    }

    /// <summary>
    /// Stored per element as an attached property, so several drag handles keep separate flags.
    /// </summary>
    public static readonly DependencyProperty IsDraggingProperty =
        DependencyProperty.RegisterAttached("IsDragging", typeof(bool), typeof(Window),
            new PropertyMetadata(false));

    private static void StartDraggingOnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        // Any mouse button sets the flag; the drag itself waits for a move with the left button
        // down.
        SetIsDragging((DependencyObject)sender, true);
    }

    private static void DragWindowOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
    {
        if (!GetIsDragging((DependencyObject)sender))
        {
            return;
        }

        if (sender is UIElement element && mouseEventArgs.LeftButton == MouseButtonState.Pressed)
        {
            // DragMove returns once the left button is released, so the flag is cleared only after
            // the drag ends.
            System.Windows.Window.GetWindow((DependencyObject)element)
                .DragMove();

            SetIsDragging(element, false);
        }
    }

    private static void ChangedCallback(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs changedEventArgs)
    {
        // The direct cast limits this to Window instances. Setting false adds nothing and leaves
        // an earlier binding in place, and each later change from false to true adds another
        // Escape binding.
        if ((bool)changedEventArgs.NewValue)
        {
            var window = (System.Windows.Window)dependencyObject;
            window.InputBindings.Add(new InputBinding(new CloseWindowCommand(window), new KeyGesture(Key.Escape)));
        }
    }

    private sealed class CloseWindowCommand : ICommand
    {
        private readonly System.Windows.Window window;

        public CloseWindowCommand(System.Windows.Window window)
        {
            this.window = window;
        }

        public bool CanExecute(object parameter)
        {
            // Escape does nothing while the window is hidden.
            return window?.IsVisible ?? false;
        }

        public void Execute(object parameter)
        {
            // A DialogWindow is asked to close through RequestClose instead of Close.
            if (window is DialogWindow d)
            {
                d.RequestClose();
            }
            else
            {
                window!.Close();
            }
        }

        public event EventHandler CanExecuteChanged;

        private void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
