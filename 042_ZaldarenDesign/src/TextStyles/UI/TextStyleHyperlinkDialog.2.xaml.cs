#pragma warning disable 1591

namespace Zaldaren.Design.TextStyles.UI {

    /// <summary>
    /// TextStyleHyperlinkDialog: the fields and loading that the markup compiler would generate from TextStyleHyperlinkDialog.xaml.
    /// </summary>
    partial class TextStyleHyperlinkDialog : System.Windows.Markup.IComponentConnector {

        internal Zaldaren.Design.TextStyles.UI.HyperlinkTabItem NormalTab;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkTabItem HoverTab;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkTabItem ActiveTab;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkTabItem VisitedTab;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl NormalLinkControl;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl HoverLinkControl;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl ActiveLinkControl;

        internal Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl VisitedLinkControl;

        internal System.Windows.Controls.StackPanel OneButtonPanel;

        private bool _contentLoaded;

        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/textstyles/ui/textstylehyperlinkdialog.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.NormalTab = ((Zaldaren.Design.TextStyles.UI.HyperlinkTabItem)(target));
            return;
            case 2:
            this.HoverTab = ((Zaldaren.Design.TextStyles.UI.HyperlinkTabItem)(target));
            return;
            case 3:
            this.ActiveTab = ((Zaldaren.Design.TextStyles.UI.HyperlinkTabItem)(target));
            return;
            case 4:
            this.VisitedTab = ((Zaldaren.Design.TextStyles.UI.HyperlinkTabItem)(target));
            return;
            case 5:
            this.NormalLinkControl = ((Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl)(target));
            return;
            case 6:
            this.HoverLinkControl = ((Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl)(target));
            return;
            case 7:
            this.ActiveLinkControl = ((Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl)(target));
            return;
            case 8:
            this.VisitedLinkControl = ((Zaldaren.Design.TextStyles.UI.HyperlinkPropertiesControl)(target));
            return;
            case 9:
            this.OneButtonPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
