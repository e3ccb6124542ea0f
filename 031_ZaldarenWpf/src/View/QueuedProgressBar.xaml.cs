/*
 * Code-behind for the queued progress bar, plus a converter that turns a measured width into the
 * ratio 25 / width for a nullable double target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zaldaren.Wpf.View
{
    public sealed partial class QueuedProgressBar : UserControl
    {
        public QueuedProgressBar()
        {
            InitializeComponent();
        }
    }

    [ValueConversion(typeof(double), typeof(double?))]
    public sealed class QueuedProgressBarWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is double actualWidth))
            {
                throw new InvalidOperationException("The value must be a double");
            }

            // Both type checks throw instead of returning a fallback, so a mis-typed binding fails
            // at once.
            if (targetType != typeof(double?))
            {
                throw new InvalidOperationException("The target type must be nullable double");
            }

            // NaN or zero width yields 0.0 instead of dividing by zero; otherwise a width of 100
            // gives 0.25.
            if (double.IsNaN(actualWidth) || actualWidth == 0)
            {
                return 0.0;
            }
            return 25 / actualWidth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
