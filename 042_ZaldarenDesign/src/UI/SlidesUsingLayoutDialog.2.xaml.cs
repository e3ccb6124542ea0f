#pragma warning disable 1591

namespace Zaldaren.Design.UI {

    /// <summary>
    /// SlidesUsingLayoutDialog: the generated half of SlidesUsingLayoutDialog.xaml (its named elements).
    /// </summary>
    public partial class SlidesUsingLayoutDialog {

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/slidesusinglayoutdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
