using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Abstract (non-persisted) base class for custom item objects to display
    /// in a combo box.
    /// </summary>
    internal abstract class ComboBoxItemBase : NotifyPropertyChangedSource
    {
        /// <summary>
        /// Items start out visible, and the setter notifies only on a real change, so setting the
        /// same value again raises nothing.
        /// </summary>
        private bool isVisible = true;

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                {
                    return;
                }

                isVisible = value;
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Items that are not selectable can still be shown; the IsSelectable flag decides whether
        /// the combo box lets them be picked.
        /// </summary>
        public abstract bool IsSelectable { get; }

        /// <summary>
        /// Accessibility name announced by screen readers.
        /// </summary>
        public abstract string AutomationName { get; }
    }
}
