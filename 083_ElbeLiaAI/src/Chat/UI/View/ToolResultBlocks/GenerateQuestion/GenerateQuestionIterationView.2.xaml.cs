#pragma warning disable 1591

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks.GenerateQuestion {

    /// <summary>
    /// GenerateQuestionIterationView: the loading that the markup compiler would generate from GenerateQuestionIterationView.xaml.
    /// </summary>
    partial class GenerateQuestionIterationView : global::System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        internal global::System.Windows.Controls.Primitives.ToggleButton ModifyQuestionButton;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/chat/ui/view/toolresultblocks/generatequestion/generatequestioniterationview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
            this.ModifyQuestionButton = (global::System.Windows.Controls.Primitives.ToggleButton)this.FindName("ModifyQuestionButton");
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}
