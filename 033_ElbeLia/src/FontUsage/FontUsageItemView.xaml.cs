/*
 * Code-behind for one usage row. It reports the row's focusable controls to a caller building a
 * tab order, in the order link, font combo box, replace button. It can also move focus to the
 * replace button.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.FontUsage
{
    public partial class FontUsageItemView : UserControl
    {
        public FontUsageItemView()
        {
            InitializeComponent();
        }

        internal void CollectFocusStops(System.Collections.Generic.IList<IInputElement> focusStops)
        {
            FontUsageFocusStopCollection.Add(focusStops, NavigateHyperlink);
            FontUsageFocusStopCollection.Add(focusStops, ReplaceFontComboBox);
            FontUsageFocusStopCollection.Add(focusStops, ReplaceUsageButton);
        }

        internal void FocusReplaceButton()
        {
            ReplaceUsageButton?.Focus();
        }
    }
}
