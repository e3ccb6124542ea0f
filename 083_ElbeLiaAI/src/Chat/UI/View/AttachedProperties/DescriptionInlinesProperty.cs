/*
 * An attached string property that, when set on a TextBlock, replaces the block's inlines with the
 * ones DescriptionParser builds from the new value, so color references in the text appear with a
 * swatch.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.AttachedProperties
{
    public static class DescriptionInlinesProperty
    {
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.RegisterAttached(
                "Description",
                typeof(string),
                typeof(DescriptionInlinesProperty),
                new PropertyMetadata(string.Empty, OnDescriptionChanged));

        public static string GetDescription(DependencyObject obj)
        {
            return (string)obj.GetValue(DescriptionProperty);
        }

        public static void SetDescription(DependencyObject obj, string value)
        {
            obj.SetValue(DescriptionProperty, value);
        }

        private static void OnDescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other targets still store the value but nothing changes on screen.
            if (d is TextBlock textBlock)
            {
                // Cleared before the empty check, so setting null or an empty string leaves the
                // TextBlock blank instead of keeping the previous description's inlines.
                textBlock.Inlines.Clear();

                var description = (string)e.NewValue;
                if (string.IsNullOrEmpty(description))
                {
                    return;
                }

                var inlines = DescriptionParser.ParseDescription(description);
                foreach (var inline in inlines)
                {
                    textBlock.Inlines.Add(inline);
                }
            }
        }
    }
}
