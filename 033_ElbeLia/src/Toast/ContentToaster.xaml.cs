using Zaldaren.Resources;
using Zaldaren.Toast;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ElbeLia.Toast
{
    using Storyboard = System.Windows.Media.Animation.Storyboard;

    /// <summary>
    /// An on-slide toast that accepts any user control as content.
    /// </summary>
    public partial class ContentToaster : UserControl
    {
        /// <summary>
        /// The toaster content property.
        /// </summary>
        public static readonly DependencyProperty ToasterContentProperty =
            DependencyProperty.Register(nameof(ToasterContent), typeof(object), typeof(ContentToaster), new PropertyMetadata(null));

        /// <summary>
        /// Gets a value indicating the animation length.
        /// </summary>
        public const int MoveDuration = 750;

        /// <summary>
        /// Hidden is measured below the bottom edge; GoDown also subtracts the control height so a
        /// tall content toast leaves the window completely.
        /// </summary>
        private const int HiddenMargin = -120;
        private const int ShownMargin = 60;
        private const int SideMargin = 30;
        /// <summary>
        /// BackEase with amplitude 0.5 overshoots the target slightly before settling, giving the
        /// slide a small bounce.
        /// </summary>
        private const double Amplitude = 0.5;
        private const EasingMode EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public ContentToasterViewModel ViewModel => DataContext as ContentToasterViewModel;

        /// <summary>
        /// Gets or sets the toaster content.
        /// </summary>
        public object ToasterContent
        {
            get => GetValue(ToasterContentProperty);
            set => SetValue(ToasterContentProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentToaster"/> class.
        /// </summary>
        public ContentToaster()
        {
            this.InitializeComponent();

            //set default data context - just in case
            this.DataContext = new ContentToasterViewModel(this);
        }

        /// <summary>
        /// Slides the toaster down out of the window.
        /// </summary>
        public void GoDown()
        {
            // For example, with an ActualHeight of 80 the bottom margin becomes -200.
            var marginSize = HiddenMargin - this.ActualHeight;
            this.Move((int)marginSize);
        }

        /// <summary>
        /// Slides the toaster up into the window.
        /// </summary>
        public void GoUp()
        {
            this.Move(ShownMargin);
        }

        private void Move(int targetMargin)
        {
            // A fresh storyboard on every call takes over the margin from any slide still running,
            // so GoUp right after GoDown reverses from wherever the toast currently is.
            var storyboard = new Storyboard();

            // Only the right and bottom margins are animated; the border is anchored bottom-right
            // in the XAML.
            var animation = new ThicknessAnimation(new Thickness(0, 0, SideMargin, targetMargin), TimeSpan.FromMilliseconds(MoveDuration))
            {
                EasingFunction = new BackEase { EasingMode = EasingMode, Amplitude = Amplitude }
            };
            Storyboard.SetTarget(animation, this.ContentToastControl);
            Storyboard.SetTargetProperty(animation, new PropertyPath(MarginProperty));
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            this.ViewModel.MouseEnter();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.ViewModel.MouseLeave();
        }
    }
}
