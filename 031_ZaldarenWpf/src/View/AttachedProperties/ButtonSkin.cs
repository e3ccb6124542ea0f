/*
 * Chooses between a primary and a secondary skin for a ButtonBase and exposes the choice as the
 * read-only CurrentSkin property, which templates can bind to. Each of the three writable
 * properties has a change callback that recomputes or updates CurrentSkin. This keeps CurrentSkin
 * in step with UsePrimarySkin, PrimarySkin and SecondarySkin whatever order they are set in. Every
 * callback throws if the target is not a ButtonBase.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class ButtonSkin
    {
        public static readonly DependencyProperty UsePrimarySkinProperty =
            DependencyProperty.RegisterAttached("UsePrimarySkin", typeof(bool), typeof(ButtonSkin),
                new PropertyMetadata(false, UsePrimarySkinChanged));

        public static readonly DependencyProperty PrimarySkinProperty =
            DependencyProperty.RegisterAttached("PrimarySkin", typeof(View.ButtonSkin), typeof(ButtonSkin),
                new PropertyMetadata(View.ButtonSkin.Default, PrimarySkinChanged));

        public static readonly DependencyProperty SecondarySkinProperty =
            DependencyProperty.RegisterAttached("SecondarySkin", typeof(View.ButtonSkin), typeof(ButtonSkin),
                new PropertyMetadata(View.ButtonSkin.Default, SecondarySkinChanged));

        /// <summary>
        /// Writes to CurrentSkin must go through this key, as SetCurrentSkin does. A new value
        /// triggers re-measure and re-arrange, so a skin that changes size or padding takes effect
        /// at once.
        /// </summary>
        public static readonly DependencyPropertyKey CurrentSkinPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("CurrentSkin", typeof(View.ButtonSkin), typeof(ButtonSkin),
                new FrameworkPropertyMetadata(View.ButtonSkin.Default, FrameworkPropertyMetadataOptions.AffectsMeasure |
                                                                       FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty CurrentSkinProperty = CurrentSkinPropertyKey.DependencyProperty;

        public static bool GetUsePrimarySkin(DependencyObject element)
        {
            return (bool)element.GetValue(UsePrimarySkinProperty);
        }

        public static void SetUsePrimarySkin(DependencyObject element, bool value)
        {
            element.SetValue(UsePrimarySkinProperty, value);
        }

        public static View.ButtonSkin GetSecondarySkin(DependencyObject element)
        {
            return (View.ButtonSkin)element.GetValue(SecondarySkinProperty);
        }

        public static void SetSecondarySkin(DependencyObject element, View.ButtonSkin value)
        {
            element.SetValue(SecondarySkinProperty, value);
        }

        public static View.ButtonSkin GetPrimarySkin(DependencyObject element)
        {
            return (View.ButtonSkin)element.GetValue(PrimarySkinProperty);
        }

        public static void SetPrimarySkin(DependencyObject element, View.ButtonSkin value)
        {
            element.SetValue(PrimarySkinProperty, value);
        }

        public static View.ButtonSkin GetCurrentSkin(DependencyObject element)
        {
            return (View.ButtonSkin)element.GetValue(CurrentSkinProperty);
        }

        public static void SetCurrentSkin(DependencyObject element, View.ButtonSkin value)
        {
            element.SetValue(CurrentSkinPropertyKey, value);
        }

        /// <summary>
        /// Recomputes from the stored values rather than from args: true picks PrimarySkin and
        /// false picks SecondarySkin. Both default to ButtonSkin.Default, so until one is set the
        /// toggle leaves CurrentSkin at Default.
        /// </summary>
        private static void UsePrimarySkinChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var typed = CastToButtonBase(dependencyObject);
            SetCurrentSkin(typed, GetUsePrimarySkin(typed) ? GetPrimarySkin(typed) : GetSecondarySkin(typed));
        }

        /// <summary>
        /// Changes CurrentSkin only while the primary skin is in use. Otherwise the new value is
        /// just stored and is picked up the next time UsePrimarySkin becomes true.
        /// </summary>
        private static void PrimarySkinChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var typed = CastToButtonBase(dependencyObject);
            if (GetUsePrimarySkin(typed))
                SetCurrentSkin(typed, (View.ButtonSkin)args.NewValue);
        }

        /// <summary>
        /// Mirrors the primary case: a new secondary skin shows at once only while UsePrimarySkin
        /// is false.
        /// </summary>
        private static void SecondarySkinChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            var typed = CastToButtonBase(dependencyObject);
            if (!GetUsePrimarySkin(typed))
                SetCurrentSkin(typed, (View.ButtonSkin)args.NewValue);
        }

        /// <summary>
        /// Throws instead of returning null, so no callback goes on with a null target.
        /// </summary>
        private static ButtonBase CastToButtonBase(DependencyObject dependencyObject)
        {
            var typed = dependencyObject as ButtonBase;

            if (!(dependencyObject is ButtonBase))
            {
                throw new InvalidOperationException(
                    "The ButtonSkin attached properties can only be attached to ButtonBase instances");
            }

            return typed;
        }
    }
}
