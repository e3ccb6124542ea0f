#pragma warning disable 1591

namespace Zaldaren.Design.UI.StorylineLabs {

    /// <summary>
    /// StorylineLabsIcon: the generated half of StorylineLabsIcon.xaml (its named elements).
    /// </summary>
    public partial class StorylineLabsIcon {

        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/storylinelabs/storylinelabsicon.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}

#pragma warning restore 1591
