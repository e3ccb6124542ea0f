/*
 * Depth-first searches of the WPF visual tree. Three walk down from a parent, visiting each child
 * and then that child's whole subtree before the next sibling, and one climbs through parents. The
 * starting object itself is never tested, only its descendants or ancestors.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf.View
{
    public static class VisualExtensions
    {
        /// <summary>
        /// Returns the first match in that order, or null. The class constraint lets the type test
        /// target interfaces such as IScrollInfo.
        /// </summary>
        public static TChildVisual FindChild<TChildVisual>( this DependencyObject parent )
            where TChildVisual : class
        {
            var count = VisualTreeHelper.GetChildrenCount( parent );
            for ( var index = 0; index < count; index++ )
            {
                var child = VisualTreeHelper.GetChild( parent, index );
                if ( child is TChildVisual type )
                {
                    return type as TChildVisual;
                }

                var descendent = child.FindChild<TChildVisual>();
                if ( descendent != null )
                {
                    return descendent;
                }
            }

            return null;
        }

        public static IEnumerable<TChildVisual> FindChildren<TChildVisual>( this DependencyObject parent )
            where TChildVisual : DependencyObject
        {
            // Lazy: nothing is walked until enumeration starts, and the child count is reread on
            // every step.
            for ( var index = 0; index < VisualTreeHelper.GetChildrenCount( parent ); index++ )
            {
                var child = VisualTreeHelper.GetChild( parent, index );
                if ( child is TChildVisual type )
                {
                    // A match is yielded and its own subtree is still searched, so nested matches
                    // are all returned, each parent before its descendants.
                    yield return type;
                }

                foreach ( var descendent in FindChildren<TChildVisual>( child ) )
                {
                    yield return descendent;
                }
            }
        }

        public static TChildVisual FindChildByName<TChildVisual>( this DependencyObject parent, string name )
            where TChildVisual : DependencyObject
        {
            for ( var index = 0; index < VisualTreeHelper.GetChildrenCount( parent ); index++ )
            {
                var child = VisualTreeHelper.GetChild( parent, index );
                // The first child with that Name is returned cast to TChildVisual, which is null
                // if its type differs, and the search stops there.
                if ( child.GetValue( FrameworkElement.NameProperty ) as string == name )
                {
                    return child as TChildVisual;
                }

                var descendent = child.FindChildByName<TChildVisual>( name );
                if ( descendent != null )
                {
                    return descendent;
                }
            }

            return null;
        }

        public static TParentVisual FindParent<TParentVisual>( this DependencyObject child )
            where TParentVisual : DependencyObject
        {
            // Recursive climb; reaching the root without a match returns null.
            var parent = VisualTreeHelper.GetParent( child );
            if ( parent == null )
            {
                return null;
            }

            if ( parent is TParentVisual visual )
            {
                return visual;
            }

            return parent.FindParent<TParentVisual>();
        }
    }
}
