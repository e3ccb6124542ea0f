using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Wpf.View;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// One font of the find-and-replace-fonts dialog: a header that stays at the top while its
    /// usages scroll, with the replace-all choice, and the usages grouped by scene and slide.
    /// </summary>
    public partial class FontGroupView : UserControl
    {
        public FontGroupView()
        {
            InitializeComponent();
            StickyHeaderScrollHelper.Attach(FontGroupGrid, StickyHeaderScrollHelper.FontGroupHeaderBorder);
        }

        /// <summary>
        /// Adds the header's controls, then those of each usage row shown, in visual tab order.
        /// </summary>
        internal void CollectFocusStops(IList<IInputElement> focusStops)
        {
            FontUsageFocusStopCollection.Add(focusStops, ExpanderToggle);
            FontUsageFocusStopCollection.Add(focusStops, ReplaceAllFontComboBox);
            FontUsageFocusStopCollection.Add(focusStops, ReplaceAllButton);

            foreach (var itemView in this.FindChildren<FontUsageItemView>())
            {
                itemView.CollectFocusStops(focusStops);
            }
        }

        internal void FocusReplaceAllButton()
        {
            ReplaceAllButton?.Focus();
        }
    }
}
