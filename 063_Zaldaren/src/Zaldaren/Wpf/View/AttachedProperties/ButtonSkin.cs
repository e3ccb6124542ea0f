using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Zaldaren.Wpf.View.AttachedProperties;

/// <summary>
/// Keeps CurrentSkin read-only and equal to PrimarySkin when UsePrimarySkin is true and to
/// SecondarySkin otherwise. Every change callback recomputes it from that rule.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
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
    /// A change of skin can alter size, so measure and arrange are invalidated.
    /// </summary>
    public static readonly DependencyPropertyKey CurrentSkinPropertyKey =
        DependencyProperty.RegisterAttachedReadOnly("CurrentSkin", typeof(View.ButtonSkin), typeof(ButtonSkin),
            new FrameworkPropertyMetadata(View.ButtonSkin.Default,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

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

    /// <summary>
    /// Writes through the key, so only code holding CurrentSkinPropertyKey can change the value.
    /// </summary>
    public static void SetCurrentSkin(DependencyObject element, View.ButtonSkin value)
    {
        element.SetValue(CurrentSkinPropertyKey, value);
    }

    private static void UsePrimarySkinChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        var button = CastToButtonBase(dependencyObject);
        SetCurrentSkin(button, GetUsePrimarySkin(button) ? GetPrimarySkin(button) : GetSecondarySkin(button));
    }

    /// <summary>
    /// A new primary skin affects CurrentSkin only while the primary skin is in use. Otherwise it
    /// takes effect when UsePrimarySkin turns true.
    /// </summary>
    private static void PrimarySkinChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        var button = CastToButtonBase(dependencyObject);
        if (GetUsePrimarySkin(button))
        {
            SetCurrentSkin(button, (View.ButtonSkin)args.NewValue);
        }
    }

    private static void SecondarySkinChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        var button = CastToButtonBase(dependencyObject);
        if (!GetUsePrimarySkin(button))
        {
            SetCurrentSkin(button, (View.ButtonSkin)args.NewValue);
        }
    }

    /// <summary>
    /// Every skin callback throws for non-ButtonBase targets, so attaching to any other element
    /// fails on the first change.
    /// </summary>
    private static ButtonBase CastToButtonBase(DependencyObject dependencyObject)
    {
        if (dependencyObject is not ButtonBase button)
        {
            throw new InvalidOperationException("The ButtonSkin attached properties can only be attached to ButtonBase instances");
        }

        return button;
    }
}
