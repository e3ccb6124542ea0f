/*
 * Editor view model for a time value. TargetValue holds whole milliseconds, and TargetValueSeconds
 * exposes them as seconds for a numeric control whose range runs from 0 up to TargetDuration.
 * TargetDuration is capped at 60 seconds. Commit adds the edited seconds to the minutes that
 * TimeBlockBase.GetMinutes takes from the stored value.
 */
using System;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TimeValueBlockEditorViewModel : ValueBlockEditorViewModelBase<ITargetTimeData>, INumericEditor
    {
        private readonly TimeUnit timeUnit;
        private int targetValue;

        public TimeValueBlockEditorViewModel(IValueBlock<ITargetTimeData> valueBlock, EditingCoordinator editingCoordinator, ITrigger trigger) : base(valueBlock, editingCoordinator)
        {
            var seconds = valueBlock.Value.TimeSeconds;

            if (valueBlock is ITimeUnitBlock unitBlock)
                timeUnit = unitBlock.TimeUnit;

            TargetDuration = TimeSpan.FromSeconds(Math.Min(TimeBlockBase.GetMaximum(seconds, TimeUnit.Sec), 60));

            // Goes through the setter, so the seconds are stored as rounded milliseconds in
            // targetValue.
            TargetValueSeconds = TimeBlockBase.GetSeconds(seconds);
        }


        public TimeSpan TargetDuration { get; }

        public int TargetValue
        {
            get => targetValue;
            set
            {
                targetValue = value;
                NotifyPropertyChanged(nameof(TargetValue));
                // Both properties are raised because TargetValueSeconds is derived from
                // targetValue.
                NotifyPropertyChanged(nameof(TargetValueSeconds));
            }
        }

        public double TargetValueSeconds
        {
            get => TimeSpan.FromMilliseconds(TargetValue).TotalSeconds;
            // Rounds to the nearest millisecond; for example, 12.3456 s is stored as 12346 ms and
            // reads back as 12.346 s.
            set => TargetValue = TimeSpan.FromSeconds(value).TotalMilliseconds.RoundToInt();
        }

        public int DecimalPlaces => 2;

        public double Increment => 0.5;

        public double Minimum => 0;

        public double Maximum => TargetDuration.TotalSeconds;

        public double TickFrequency => 250;

        /// <summary>
        /// A 60-second duration shows as "1:00", and 45.5 seconds shows as "0:45.5".
        /// </summary>
        public string TargetDurationDisplay => $@"{Math.Floor(TargetDuration.TotalMinutes)}:{TargetDuration.Seconds + TargetDuration.Milliseconds / 1000d:00.##}";

        public override void Commit(NavigationDirection navigationDirection)
        {
            // For example, if GetMinutes yields 2 and TargetValueSeconds is 12.5, the stored time
            // becomes 132.5 seconds.
            var targetTimeSpan = TimeSpan.FromMinutes(TimeBlockBase.GetMinutes(TimeSpan.FromSeconds(Value.TimeSeconds))) + TimeSpan.FromSeconds(TargetValueSeconds);
            Value.TimeSeconds = targetTimeSpan.TotalSeconds;

            // Runs after the new seconds are written into Value.
            base.Commit(navigationDirection);
        }

        public delegate TimeValueBlockEditorViewModel Factory(IValueBlock<ITargetTimeData> valueBlock);
    }
}
