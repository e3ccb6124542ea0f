#pragma warning disable 1591

namespace Zaldaren.Design.UI.StorylineLabs {

    /// <summary>
    /// EditStorylineLabsFeaturesView: the fields and loading that the markup compiler would generate from EditStorylineLabsFeaturesView.xaml.
    /// </summary>
    partial class EditStorylineLabsFeaturesView : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.ItemsControl FeaturesList;

        internal System.Windows.Controls.TextBlock ErrorText;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/ui/storylinelabs/editstorylinelabsfeaturesview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.FeaturesList = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 2:
            this.ErrorText = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
