using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ElbeLia.Toast
{
    using Storyboard = System.Windows.Media.Animation.Storyboard;

    /// <summary>
    /// Interaction logic for Toaster.xaml
    /// </summary>
    public partial class Toaster : UserControl
    {
        /// <summary>
        /// Gets a value indicating the animation length.
        /// </summary>
        public const int MoveDuration = 500;
        
        private const int HiddenMargin = -120;
        private const int ShownMargin = 60;
        private const int SideMargin = 30;
        private const double Amplitude = 0.5;
        private const EasingMode EasingMode = System.Windows.Media.Animation.EasingMode.EaseInOut;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public ToasterViewModel ViewModel => DataContext as ToasterViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Toaster"/> class.
        /// </summary>
        public Toaster()
        {
            this.InitializeComponent();

            // Starts off-screen so nothing is visible before the first GoUp.
            this.ToastControl.Margin = new Thickness(0, 0, SideMargin, HiddenMargin);

            //set default data context - just in case
            this.DataContext = new ToasterViewModel(this);
        }

        /// <summary>
        /// Slides the toaster down out of the window.
        /// </summary>
        public void GoDown()
        {
            // A fixed -120 is used regardless of the control's height, so content taller than
            // about 120 may still show at the bottom edge.
            this.Move(HiddenMargin);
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
            var storyboard = new Storyboard();

            var animation = new ThicknessAnimation(new Thickness(0, 0, SideMargin, targetMargin), TimeSpan.FromMilliseconds(MoveDuration))
            {
                EasingFunction = new BackEase { EasingMode = EasingMode, Amplitude = Amplitude }
            };
            Storyboard.SetTarget(animation, this.ToastControl);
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
