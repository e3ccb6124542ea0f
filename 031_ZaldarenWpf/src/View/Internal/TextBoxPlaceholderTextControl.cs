/*
 * Adapts a TextBox to the shared placeholder base, reporting text present whenever its Text is
 * neither null nor empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View.Internal
{
    internal sealed class TextBoxPlaceholderTextControl : PlaceholderTextControl<TextBox>
    {
        private readonly TextBox textBox;

        public override Boolean HasText => !String.IsNullOrEmpty( textBox.Text );

        public TextBoxPlaceholderTextControl( TextBox textBox )
            : base( textBox )
        {
            this.textBox = textBox;
        }
    }
}
