/*
 * WPF code-behind for a text-box-style user control that adds no behavior, fields or event
 * handlers beyond building its markup-declared visual tree.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Zaldaren.Drawing;
using Zaldaren.ThreeSixty.Model;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using Cursors = Zaldaren.Drawing.Cursors;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Zaldaren.Triggers.Internal.View.WpfEditors
{
    /// <summary>
    /// Interaction logic for CreationTextBox.xaml
    /// </summary>
    public partial class CreationTextBox : UserControl
    {
        public CreationTextBox()
        {
            // Builds the control's child elements from its XAML, so it must finish before anything
            // else touches them.
            InitializeComponent();
        }
    }
}
