using System.Windows;

namespace Zaldaren.Design.ErrorList.Styles
{
    /// <summary>
    /// Freezable that carries a data context into places outside the visual tree, where normal
    /// bindings cannot find it.
    /// </summary>
    public class BindingProxy : Freezable
    {
        #region CreateInstanceCore

        /// <summary>
        /// Freezable requires this override so WPF can clone the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion // CreateInstanceCore

        #region Data

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));

        #endregion // Data
    }
}
