using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Triggers.Internal.View
{
    /// <summary>
    ///   Interaction logic for Lines.xaml
    /// </summary>
    public partial class Lines : UserControl
    {
        public Lines()
        {
            // InitializeComponent loads Lines.xaml; without it the control has no content or named
            // element.
            this.InitializeComponent();
        }
    }
}
