/*
 * Turns on WPF spell checking for a TextBoxBase and sets its Language to the current UI culture.
 * This happens only while the attached IsEnabled is true and the control itself is enabled.
 * HasTried limits this to one attempt per control, and the attempt is made again when the
 * control's own IsEnabled changes. If enabling throws, spell checking is switched back off, and
 * exceptions other than FileLoadException are reported without awaiting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    /// <summary>
    /// Enables <see cref="SpellCheck"/> on <see cref="TextBoxBase"/> controls,
    /// turning it off again if enabling it fails.
    /// </summary>
    public static class SafeSpellCheck
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(SafeSpellCheck),
                new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// A private flag that allows at most one attempt per control. After failure, later changes
        /// never retry; after success, only switching IsEnabled off allows another attempt.
        /// </summary>
        private static readonly DependencyProperty HasTriedProperty =
            DependencyProperty.RegisterAttached("HasTried", typeof(bool), typeof(SafeSpellCheck),
                new PropertyMetadata(false));

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        private static void SetHasTried(DependencyObject obj, bool value)
        {
            obj.SetValue(HasTriedProperty, value);
        }

        private static bool GetHasTried(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasTriedProperty);
        }

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBoxBase textBox))
            {
                return;
            }

            // Remove-then-add keeps a single subscription however often the property changes.
            textBox.IsEnabledChanged -= TextBox_IsEnabledChanged;
            textBox.IsEnabledChanged += TextBox_IsEnabledChanged;

            // When the property goes false, the TryEnableSpellCheck call below returns early
            // because GetIsEnabled is now false.
            if (!(bool)e.NewValue && SpellCheck.GetIsEnabled(textBox))
            {
                SpellCheck.SetIsEnabled(textBox, false);
                SetHasTried(textBox, false);
            }

            TryEnableSpellCheck(textBox);
        }

        private static void TextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handles a control that was disabled when the property was set: the attempt runs once
            // the control becomes enabled.
            if (sender is TextBoxBase textBox)
            {
                TryEnableSpellCheck(textBox);
            }
        }

        private static void TryEnableSpellCheck(TextBoxBase textBox)
        {
            // No attempt is made if HasTried is already set, if the control is disabled, or if the
            // attached property is false.
            if (GetHasTried(textBox) || !textBox.IsEnabled || !GetIsEnabled(textBox))
            {
                return;
            }

            // Set before the attempt, so a failed attempt still counts and is not repeated.
            SetHasTried(textBox, true);
            try
            {
                SpellCheck.SetIsEnabled(textBox, true);
                // Uses the UI culture's IETF tag, such as en-US, so the checker follows the user's
                // interface language.
                textBox.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            }
            catch (FileLoadException)
            {
                // A FileLoadException only switches spell checking off and is not reported.
                SpellCheck.SetIsEnabled(textBox, false);
            }
            catch (Exception ex)
            {
                SpellCheck.SetIsEnabled(textBox, false);
                // Any other exception is also reported. Forget lets the report run in the
                // background without blocking the UI thread.
                Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            }
        }
    }
}
