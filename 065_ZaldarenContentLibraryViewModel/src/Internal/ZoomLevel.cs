/*
 * A zoom value held in ISettings and limited to the range 0.2 to 1.0. Assigning a new in-range
 * value writes it to the settings and raises Updated. Subclasses can override Enabled and raise
 * EnabledChanged.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;

    internal class ZoomLevel : IZoomLevel
    {
        public const float MinimumValue = 0.2f;

        public const float MaximumValue = 1.0f;

        private readonly ISettings settings;

        public event EventHandler Updated;

        public event EventHandler EnabledChanged;

        public ZoomLevel(ISettings settings)
        {
            this.settings = settings;
        }

        public virtual bool Enabled => true;

        public float Minimum => MinimumValue;

        public float Maximum => MaximumValue;

        public float Value
        {
            get => settings.ZoomLevel;
            set
            {
                // Equality is checked before the range, so assigning the current value returns
                // quietly; for example, with 0.5 stored, assigning 0.5 raises no event.
                if (Math.Abs(settings.ZoomLevel - value) < float.Epsilon) return;
                // For example, 1.2 or 0.1 throws, while the bounds 0.2 and 1.0 themselves are
                // accepted.
                if (value < Minimum || value > Maximum) throw new ArgumentOutOfRangeException(nameof(value));
                settings.ZoomLevel = value;
                NotifyUpdated();
            }
        }

        protected void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }

        protected void NotifyEnabledChanged()
        {
            OnEnabledChanged(EventArgs.Empty);
        }

        private void OnEnabledChanged(EventArgs eventArgs) => EnabledChanged?.Invoke(this, eventArgs);
    }
}
