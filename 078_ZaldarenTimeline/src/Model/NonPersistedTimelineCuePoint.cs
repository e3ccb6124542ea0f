/*
 * A cue point that exists only in memory. It has one time for every language, and its commit
 * methods do nothing except report a fixed result.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;

namespace Zaldaren.Timeline.Model
{
    public sealed class NonPersistedTimelineCuePoint : ITimelineCuePoint
    {
        public int Time { get; set; }

        /// <summary>
        /// Alias of Time, so painting and the stored time never differ.
        /// </summary>
        public int PaintTime
        {
            get => Time;
            set => Time = value;
        }

        public TimelineCuePointType TimelineCuePointType { get; set; }

        public Guid TimelineCuePointOwner { get; set; }

        public int GetTimeForLanguage(ILanguage language)
        {
            return Time;
        }

        public void ResetTimeForLanguage(ILanguage language)
        {
            // do nothing
        }

        /// <summary>
        /// Example: PaintTime 250 with interval 50 gives true and with interval 40 gives false; an
        /// interval of 0 throws DivideByZeroException.
        /// </summary>
        public bool IsAligned(int interval)
        {
            return PaintTime % interval == 0;
        }

        /// <summary>
        /// Preview reports no pending changes, while commit always reports success.
        /// </summary>
        public bool PreviewCommitChanges()
        {
            return false;
        }

        public bool CommitChanges()
        {
            return true;
        }

        /// <summary>
        /// A fixed -1 because this point has no persisted identity.
        /// </summary>
        public int Id { get { return -1; }}
        public string Name { get; set; }

        public NonPersistedTimelineCuePoint(int time, TimelineCuePointType type, Guid owner)
        {
            Time = time;
            TimelineCuePointType = type;
            TimelineCuePointOwner = owner;
        }

		public int CompareTo(Object obj)
		{
			// Casts the argument, so anything that is not a cue point throws, and null throws as
			// well.
			return Time.CompareTo(((ITimelineCuePoint)obj).PaintTime);
		}
	}
}
