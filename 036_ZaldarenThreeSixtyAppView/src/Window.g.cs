#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.App.View {
    
    
    /// <summary>
    /// Window
    /// </summary>
    public sealed partial class Window : System.Windows.Window, Zaldaren.Wpf.IInitialWindowProvider, System.Windows.Markup.IComponentConnector {
        
        
        #line 39 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Window WindowUserControl;
        
        #line default
        #line hidden

        
        #line 55 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard DisableMainPage;
        
        #line default
        #line hidden

        
        #line 75 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard PreferencesShowAnimation;
        
        #line default
        #line hidden

        
        #line 96 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard EnableMainPage;
        
        #line default
        #line hidden

        
        #line 117 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard DiagnosticsDisableMainPage;
        
        #line default
        #line hidden

        
        #line 137 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard DiagnosticsShowAnimation;
        
        #line default
        #line hidden

        
        #line 158 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal System.Windows.Media.Animation.Storyboard DiagnosticsEnableMainPage;
        
        #line default
        #line hidden

        
        #line 176 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.SignInPage SignInPage;
        
        #line default
        #line hidden

        
        #line 229 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.MainPage MainPage;
        
        #line default
        #line hidden

        
        #line 281 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.PreferencesPage PreferencesPage;
        
        #line default
        #line hidden

        
        #line 295 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.Design.Diagnostics.View.DiagnosticsPage DiagnosticsPage;
        
        #line default
        #line hidden

        
        #line 311 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.ObsoleteDialog ObsoleteDialog;
        
        #line default
        #line hidden

        
        #line 321 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.App.View.Internal.UpdateAppProgressLabel UpdateAppProgressLabel;
        
        #line default
        #line hidden

        
        #line 327 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
        internal Zaldaren.ThreeSixty.Design.Deployment.View.LegacyFeedback LegacyFeedback;
        
        #line default
        #line hidden
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zaldaren;component/window.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return ((System.Delegate)(global::System.Delegate.CreateDelegate(delegateType, this, handler)));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.WindowUserControl = ((Zaldaren.ThreeSixty.App.View.Window)(target));
            
            #line 39 "..\..\..\..\..\Local\Zaldaren.ThreeSixty.Client\DebugView.xaml"
            this.WindowUserControl.Loaded += new System.Windows.RoutedEventHandler(this.Window_OnLoaded);
            
            #line default
            #line hidden
            return;

            case 2:
            this.DisableMainPage = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 3:
            this.PreferencesShowAnimation = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 4:
            this.EnableMainPage = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 5:
            this.DiagnosticsDisableMainPage = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 6:
            this.DiagnosticsShowAnimation = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 7:
            this.DiagnosticsEnableMainPage = ((System.Windows.Media.Animation.Storyboard)(target));
            return;

            case 8:
            this.SignInPage = ((Zaldaren.ThreeSixty.App.View.Internal.SignInPage)(target));
            return;

            case 9:
            this.MainPage = ((Zaldaren.ThreeSixty.App.View.Internal.MainPage)(target));
            return;

            case 10:
            this.PreferencesPage = ((Zaldaren.ThreeSixty.App.View.Internal.PreferencesPage)(target));
            return;

            case 11:
            this.DiagnosticsPage = ((Zaldaren.ThreeSixty.Design.Diagnostics.View.DiagnosticsPage)(target));
            return;

            case 12:
            this.ObsoleteDialog = ((Zaldaren.ThreeSixty.App.View.Internal.ObsoleteDialog)(target));
            return;

            case 13:
            this.UpdateAppProgressLabel = ((Zaldaren.ThreeSixty.App.View.Internal.UpdateAppProgressLabel)(target));
            return;

            case 14:
            this.LegacyFeedback = ((Zaldaren.ThreeSixty.Design.Deployment.View.LegacyFeedback)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
