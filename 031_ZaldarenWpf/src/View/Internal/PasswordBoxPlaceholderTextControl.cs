/*
 * Adapts a PasswordBox to the shared placeholder base, treating it as having text whenever its
 * Password is neither null nor empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View.Internal
{
    internal sealed class PasswordBoxPlaceholderTextControl : PlaceholderTextControl<PasswordBox>
    {
        private readonly PasswordBox passwordBox;

        public override Boolean HasText => !String.IsNullOrEmpty( passwordBox.Password );

        public PasswordBoxPlaceholderTextControl( PasswordBox passwordBox )
            : base( passwordBox )
        {
            this.passwordBox = passwordBox;
        }
    }
}
