/*
 * A Freezable that holds any object in its Data dependency property, so it can be declared as a
 * resource and bound to from elements that cannot reach the original DataContext.
 */
using System.Windows;

namespace Zaldaren.Wpf
{
    public sealed class BindingProxy : Freezable
    {
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        /// <summary>
        /// Freezable requires this override so WPF can create fresh instances when it clones the
        /// proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
