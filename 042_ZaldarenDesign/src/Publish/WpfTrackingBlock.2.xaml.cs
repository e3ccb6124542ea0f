#pragma warning disable 1591

namespace Zaldaren.Design.Publish {

    /// <summary>
    /// WpfTrackingBlock: the fields and loading that the markup compiler would generate from WpfTrackingBlock.xaml.
    /// </summary>
    partial class WpfTrackingBlock : System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.CheckBox SlidesViewedCheckBox;

        internal System.Windows.Controls.CheckBox QuizResultCheckBox;

        internal System.Windows.Controls.CheckBox CompleteCourseCheckBox;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/publish/wpftrackingblock.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SlidesViewedCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 2:
            this.QuizResultCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 3:
            this.CompleteCourseCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
