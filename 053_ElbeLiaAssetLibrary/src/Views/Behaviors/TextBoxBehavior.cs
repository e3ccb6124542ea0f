/*
 * Pushes a binding's value back to its source when Enter is pressed. Focus then moves on to the
 * next element. The attached value names the dependency property whose binding should be updated,
 * for example TextBox.Text. While that value is non-null, a PreviewKeyDown handler runs on the
 * element. On Enter, the handler reads the property from the event source, calls UpdateSource on
 * its binding expression and then moves focus forward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ElbeLia.AssetLibrary.Views.Behaviors
{
    public static class TextBoxBehavior
    {
        /// <summary>
        /// The value is a DependencyProperty identifier, not a flag; null means the behavior is
        /// off.
        /// </summary>
        public static readonly DependencyProperty UpdatePropertySourceWhenEnterPressedProperty = 
            DependencyProperty.RegisterAttached("UpdatePropertySourceWhenEnterPressed", typeof(DependencyProperty), 
                typeof(TextBoxBehavior), new PropertyMetadata(null, OnUpdatePropertySourceWhenEnterPressedPropertyChanged));

        public static void SetUpdatePropertySourceWhenEnterPressed(DependencyObject d, DependencyProperty value) { d.SetValue(UpdatePropertySourceWhenEnterPressedProperty, value); }
        public static DependencyProperty GetUpdatePropertySourceWhenEnterPressed(DependencyObject d) => (DependencyProperty)d.GetValue(UpdatePropertySourceWhenEnterPressedProperty);

        private static void OnUpdatePropertySourceWhenEnterPressedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                // Detaching the old handler before attaching the new one keeps a single
                // subscription when the value changes from one non-null property to another.
                if (e.OldValue is not null)
                {
                    element.PreviewKeyDown -= HandlePreviewKeyDown;
                }

                if (e.NewValue is not null)
                {
                    element.PreviewKeyDown += HandlePreviewKeyDown;
                }
            }
        }

        private static void HandlePreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                DoUpdateSource(e.Source);

                // Focus moves and the key is marked handled only for FrameworkElement sources.
                // Other sources get the update but let Enter continue.
                if (e.Source is FrameworkElement frameworkElement)
                {
                    frameworkElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                }
            }
        }

        private static void DoUpdateSource(object source)
        {
            // The property is read from the event source, not the sender, so the source element
            // must carry the attached value itself.
            DependencyProperty property = GetUpdatePropertySourceWhenEnterPressed(source as DependencyObject);
            if (property is not null)
            {
                if (source is UIElement element)
                {
                    BindingExpression binding = BindingOperations.GetBindingExpression(element, property);
                    // If the named property has no binding, nothing is updated, but the Enter key
                    // still moves focus.
                    if (binding is not null)
                    {
                        binding.UpdateSource();
                    }
                }
            }
        }
    }
}
