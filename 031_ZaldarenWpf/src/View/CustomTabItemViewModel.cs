/*
 * Bindable tab header data: a name and an icon, each raising PropertyChanged when set, plus a
 * write-only shortcut that loads the icon from a stock image.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Zaldaren.Resources;

namespace Zaldaren.Wpf.View
{
    public class CustomTabItemViewModel : INotifyPropertyChanged
    {
        private string tabName;
        private ImageSource tabIcon;

        public string TabName
        {
            get { return tabName; }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                tabName = value;
                OnPropertyChanged(nameof(TabName));
            }
        }

        public ImageSource TabIcon
        {
            get { return tabIcon; }
            set
            {
                tabIcon = value;
                OnPropertyChanged(nameof(TabIcon));
            }
        }

        public StockImages StockImageIcon
        {
            // Goes through TabIcon, so listeners see a TabIcon change and never one for
            // StockImageIcon.
            set { TabIcon = StockResources.GetSharedImage(value).ToBitmapImage(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the raw name, so a tab with no name set gives null.
        /// </summary>
        public override string ToString() => tabName;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
