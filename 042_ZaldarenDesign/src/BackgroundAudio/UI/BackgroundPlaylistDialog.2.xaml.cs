#pragma warning disable 1591

namespace Zaldaren.Design.BackgroundAudio.UI {

    /// <summary>
    /// BackgroundPlaylistDialog: the fields and loading that the markup compiler would generate from BackgroundPlaylistDialog.xaml.
    /// </summary>
    partial class BackgroundPlaylistDialog : Zaldaren.Wpf.View.DialogWindow, System.Windows.Markup.IComponentConnector {

        internal System.Windows.Controls.Label LabelPlaylistName;

        internal System.Windows.Controls.TextBox TextBoxPlaylistName;

        internal System.Windows.Controls.DataGrid TracksDataGrid;

        internal System.Windows.Controls.Primitives.ToggleButton AddTrackButton;

        internal System.Windows.Controls.Primitives.Popup AddTrackPopup;

        internal System.Windows.Controls.Label TrackCountLabel;

        internal System.Windows.Controls.CheckBox FadeCheckBox;

        internal System.Windows.Controls.Label FadeLabel;

        internal System.Windows.Controls.CheckBox LoopCheckBox;

        internal System.Windows.Controls.Label LoopLabel;

        internal System.Windows.Controls.CheckBox AdjustVolumeCheckBox;

        internal System.Windows.Controls.Label AdjustVolumeLabel;

        internal System.Windows.Controls.CheckBox PauseCheckBox;

        internal System.Windows.Controls.Label PauseLabel;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/backgroundaudio/ui/backgroundplaylistdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.LabelPlaylistName = ((System.Windows.Controls.Label)(target));
            return;
            case 2:
            this.TextBoxPlaylistName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 3:
            this.TracksDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 4:
            this.AddTrackButton = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 5:
            this.AddTrackPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 6:
            this.TrackCountLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 7:
            this.FadeCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 8:
            this.FadeLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 9:
            this.LoopCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 10:
            this.LoopLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 11:
            this.AdjustVolumeCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 12:
            this.AdjustVolumeLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 13:
            this.PauseCheckBox = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 14:
            this.PauseLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 15:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
