/*
 * Code-behind for a banner control with Header and Message dependency properties, both defaulting
 * to empty strings. Its OnActionClicked handler forwards a click to the OnAction delegate with the
 * banner as sender, and does nothing when none is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View
{
    public partial class WarningBanner : UserControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof( Header ),
            typeof( string ),
            typeof( WarningBanner ),
            new PropertyMetadata( string.Empty ) );

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            nameof( Message ),
            typeof( string ),
            typeof( WarningBanner ),
            new PropertyMetadata( string.Empty ) );

        /// <summary>
        /// A public delegate field rather than an event, so outside code can assign, replace or
        /// invoke it directly.
        /// </summary>
        public EventHandler OnAction;

        public WarningBanner()
        {
            InitializeComponent();
        }

        public string Header
        {
            get => (string)GetValue( HeaderProperty );
            set => SetValue( HeaderProperty, value );
        }

        public string Message
        {
            get => (string)GetValue( MessageProperty );
            set => SetValue( MessageProperty, value );
        }

        private void OnActionClicked( object sender, EventArgs args ) => OnAction?.Invoke( this, args );
    }
}
