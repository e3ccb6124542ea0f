/*
 * Null-guarded wrappers over FindChild and FindParent: both return null for a null object, and the
 * parent search also returns null for anything that is not a Visual or Visual3D.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf;

public static class VisualTreeHelperUtilities
{
    public static T? FindVisualChild<T>(this DependencyObject? obj)
        where T : DependencyObject =>
        obj is not null
            ? obj.FindChild<T>()
            : null;

    public static T? FindVisualParent<T>(this DependencyObject? obj)
        where T : DependencyObject =>
        obj is not null and (Visual or Visual3D)
            ? obj.FindParent<T>()
            : null;
}
