namespace Zaldaren.Wpf.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LoadingAnimation.xaml
    /// </summary>
    public sealed partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingAnimation"/> class.
        /// </summary>
        public LoadingAnimation()
        {
            // This control has no logic of its own. The three-dot animation is defined entirely in
            // XAML.
            this.InitializeComponent();
        }
    }
}
