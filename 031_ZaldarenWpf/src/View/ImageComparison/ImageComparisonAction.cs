/*
 * Holds a label and a primary flag fixed at construction, plus an enabled flag that starts true
 * and stays settable.
 */
namespace Zaldaren.Wpf.View.ImageComparison
{
    public sealed class ImageComparisonAction
    {
        public string Label { get; }

        public bool IsEnabled { get; set; } = true;

        public bool IsPrimary { get; }

        public ImageComparisonAction( string label, bool isPrimary = false )
        {
            Label = label;
            IsPrimary = isPrimary;
        }
    }
}
