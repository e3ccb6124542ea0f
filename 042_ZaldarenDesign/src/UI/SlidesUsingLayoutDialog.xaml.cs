/*
 * Dialog that shows a title, a header and a list of slides through a view model. The view model is
 * assigned as DataContext before InitializeComponent, so bindings find it when the markup loads. A
 * click on a slide's element closes the dialog and then shows that slide.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.UI
{
    public partial class SlidesUsingLayoutDialog : DialogWindow
    {
        public SlidesUsingLayoutDialog(string title, string header, List<ISlide> slides)
        {
            DataContext = new SlidesUsingLayoutViewModel(title, header, slides);
            InitializeComponent();
        }

        private void SlideButton_Click(object sender, RoutedEventArgs e)

        {
            // Acts only when the sender carries an ISlide as its DataContext; otherwise the event
            // is left unhandled.
            if (sender is FrameworkElement fe)
            {
                if (fe.DataContext is ISlide slide)
                {
                    e.Handled = true;
                    Close();

                    ProjectNavigator.ShowSlide(slide, true);
                }
            }
        }
    }
}
