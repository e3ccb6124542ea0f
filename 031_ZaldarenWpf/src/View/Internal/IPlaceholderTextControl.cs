/*
 * Internal view of a text control used to draw placeholder text. It exposes visibility and
 * keyboard-focus state with their change events and whether text is present. It also gives the
 * placeholder string plus the brush, top-left point, typeface, font size, line limit and width
 * needed to render it.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf.View.Internal;

internal interface IPlaceholderTextControl
{
    event DependencyPropertyChangedEventHandler IsVisibleChanged;

    event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged;

    bool IsVisible { get; }

    bool IsKeyboardFocusWithin { get; }

    UIElement TextControl { get; }

    bool HasText { get; }

    string PlaceholderText { get; }

    Brush TextForeground { get; }

    Point TextTopLeft { get; }

    Typeface Typeface { get; }

    double FontSize { get; }

    int MaxLines { get; }

    double TextWidth { get; }
}
