/*
 * Plain attached properties for combo box templates to read: popup and button widths, a content
 * margin, and a selection-box flag. None has a change callback, so setting one only stores a value
 * for bindings and styles.
 */
using System.Windows;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class ComboBox
    {
        /// <summary>
        /// Both widths are whole numbers whose unset default is 0. Nothing here gives 0 any
        /// meaning.
        /// </summary>
        public static readonly DependencyProperty PopupWidthProperty =
            DependencyProperty.RegisterAttached("PopupWidth", typeof(int), typeof(ComboBox), new PropertyMetadata(0));
        public static readonly DependencyProperty ButtonWidthProperty =
            DependencyProperty.RegisterAttached("ButtonWidth", typeof(int), typeof(ComboBox), new PropertyMetadata(0));
        /// <summary>
        /// The margin is held as a string, not a Thickness, and defaults to empty. Any conversion
        /// is left to whoever reads it.
        /// </summary>
        public static readonly DependencyProperty ContentMarginProperty =
            DependencyProperty.RegisterAttached("ContentMargin", typeof(string), typeof(ComboBox), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Inherits passes the value down the element tree, so elements inside the template read
        /// the value set on an ancestor without a setter of their own.
        /// </summary>
        public static readonly DependencyProperty IsSelectionBoxProperty =
            DependencyProperty.RegisterAttached("IsSelectionBox", typeof(bool), typeof(ComboBox),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static int GetPopupWidth(DependencyObject obj)
        {
            return (int)obj.GetValue(PopupWidthProperty);
        }

        public static void SetPopupWidth(DependencyObject obj, int value)
        {
            obj.SetValue(PopupWidthProperty, value);
        }

        public static int GetButtonWidth(DependencyObject obj)
        {
            return (int)obj.GetValue(ButtonWidthProperty);
        }

        public static void SetButtonWidth(DependencyObject obj, int value)
        {
            obj.SetValue(ButtonWidthProperty, value);
        }

        public static string GetContentMargin(DependencyObject obj)
        {
            return (string)obj.GetValue(ContentMarginProperty);
        }

        public static void SetContentMargin(DependencyObject obj, string value)
        {
            obj.SetValue(ContentMarginProperty, value);
        }

        public static bool GetIsSelectionBox(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelectionBoxProperty);
        }

        public static void SetIsSelectionBox(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectionBoxProperty, value);
        }

    }
}
