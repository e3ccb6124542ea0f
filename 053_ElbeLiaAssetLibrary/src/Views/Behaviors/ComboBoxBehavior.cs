/*
 * Lets a ComboBox open or close its drop-down with the Space key through an attached boolean
 * property. Setting the property to true attaches a PreviewKeyDown handler, and setting it to
 * false detaches it. The handler toggles IsDropDownOpen on the event source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.AssetLibrary.Views.Behaviors
{
    public static class ComboBoxBehavior
    {
        public static readonly DependencyProperty DropDownWhenSpacePressedProperty =
            DependencyProperty.RegisterAttached("DropDownWhenSpacePressed", typeof(bool),
                typeof(ComboBoxBehavior), new PropertyMetadata(false, OnDropDownWhenSpacePressedPropertyChanged));

        public static void SetDropDownWhenSpacePressed(DependencyObject d, bool value)
        {
            d.SetValue(DropDownWhenSpacePressedProperty, value);
        }
        public static bool GetDropDownWhenSpacePressed(DependencyObject d)
        {
            return (bool)d.GetValue(DropDownWhenSpacePressedProperty);
        }

        private static void OnDropDownWhenSpacePressedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement uiElement)
            {
                // Any non-bool value is ignored, so the handler's subscription stays as it was.
                if (e.NewValue is not bool newValue)
                {
                    return;
                }

                if (newValue)
                {
                    // Setting true twice attaches the same handler twice, and one false removes
                    // only one of those subscriptions.
                    uiElement.PreviewKeyDown += HandlePreviewKeyDown;
                }
                else
                {
                    uiElement.PreviewKeyDown -= HandlePreviewKeyDown;
                }
            }
        }

        private static void HandlePreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                // The event is not marked handled, so the Space key still reaches the control.
                DoDropDown(e.Source);
            }
        }

        private static void DoDropDown(object source)
        {
            if (source is ComboBox comboBox)
            {
                // This toggles rather than opens, so a second Space press closes the list again.
                comboBox.IsDropDownOpen = !comboBox.IsDropDownOpen;
            }
        }
    }
}
