/*
 * Holds the data for seeking to a time: a target Guid, a time in seconds, a cue point, a relative
 * time with its flag, a variable-reference flag, and an optional playback state. Each model-backed
 * setter goes through RegisterUndo, so changes reach the undo system. LegacySetObjectData rebuilds
 * the values from an older serialized form, using the keys in SerializationConstants and falling
 * back to defaults where a key may be missing. Equality compares every field, with a tolerance on
 * RelativeTime, and IHistoryData snapshots the object through its serialized data.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    public class TargetTimeData :
        ModelItem<TargetTimeDataModel>,
        ITargetTimeData,
        IHistoryData
    {
        /// <summary>
        /// Guid.Empty is used as the marker for a target that has not been chosen.
        /// </summary>
        public static readonly Guid UnassignedTarget = Guid.Empty;

        public Guid Target
        {
            get => this.Model.Target;
            set => this.RegisterUndo(() => this.Model.Target, value);
        }

        public double TimeSeconds
        {
            get => this.Model.TimeSeconds;
            set => this.RegisterUndo(() => this.Model.TimeSeconds, value);
        }

        public int CuePoint
        {
            get => this.Model.CuePoint;
            set => this.RegisterUndo(() => this.Model.CuePoint, value);
        }

        public bool UseVariableReference
        {
            get => this.Model.UseVariableReference;
            set => this.RegisterUndo(() => this.Model.UseVariableReference, value);
        }

        public bool UseRelativeTime
        {
            get => this.Model.UseRelativeTime;
            set => this.RegisterUndo(() => this.Model.UseRelativeTime, value);
        }

        public double RelativeTime
        {
            get => this.Model.RelativeTime;
            set => this.RegisterUndo(() => this.Model.RelativeTime, value);
        }

        /// <summary>
        /// The value is cast through two enums of the same name, one imported and one in
        /// Zaldaren.Enums. Enum casts go by the underlying number, so the members of both enums
        /// must line up value for value.
        /// </summary>
        public Zaldaren.Enums.SeekPlaybackState PlaybackState
        {
            get => (Zaldaren.Enums.SeekPlaybackState)(SeekPlaybackState)this.Model.PlaybackState;
            set => this.RegisterUndo(() => this.Model.PlaybackState, (SeekPlaybackState)value);
        }

        public bool ModifyPlaybackState
        {
            get => this.Model.ModifyPlaybackState;
            set => this.RegisterUndo(() => this.Model.ModifyPlaybackState, value);
        }

        /// <summary>
        /// Not stored in Model, so setting it registers no undo and it takes no part in Equals or
        /// GetHashCode.
        /// </summary>
        public ITriggerData TriggerData { get; set; }

        #region Constructors     

        public TargetTimeData() { }

        private TargetTimeData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public TargetTimeData(TargetTimeDataModel model)
            : base(model)
        {
        }
        #endregion

        protected override void LegacySetObjectData(SerializationInfo serializationInfo, StreamingContext context)
        {
            // Values are assigned through the property setters, so each one is registered with
            // undo. GetValue, GetDouble and GetBoolean throw a SerializationException if their key
            // is missing. The other reads fall back to defaults: a cue point of -1, a RelativeTime
            // of NaN and ModifyPlaybackState of false.
            this.Target = (Guid)serializationInfo.GetValue(SerializationConstants.Target, typeof(Guid));
            this.TimeSeconds = serializationInfo.GetDouble(SerializationConstants.TimeSeconds);
            this.CuePoint = Serialization.GetInt32(serializationInfo, SerializationConstants.CuePoint, -1);
            this.UseVariableReference = serializationInfo.GetBoolean(SerializationConstants.VariableReference);
            this.UseRelativeTime = serializationInfo.GetBoolean(SerializationConstants.UseRelativeTime);
            this.RelativeTime = Serialization.TryGetDouble(serializationInfo, SerializationConstants.RelativeTime, double.NaN);
            this.ModifyPlaybackState = serializationInfo.TryGetBoolean(SerializationConstants.ModifyPlaybackState, false);
            this.PlaybackState = (Zaldaren.Enums.SeekPlaybackState)Serialization.TryGetValue<SeekPlaybackState>(serializationInfo, SerializationConstants.PlaybackState);
        }

        #region Equality

        public bool Equals(ITargetTimeData other)
        {
            // double.Equals treats two NaN values as equal. As a result, two objects whose
            // RelativeTime is the NaN that legacy loading uses as a default still compare equal,
            // whatever the tolerant check returns.
            if (this.Target.Equals(other.Target) &&
                this.TimeSeconds.Equals(other.TimeSeconds) &&
                this.CuePoint == other.CuePoint &&
                this.UseVariableReference == other.UseVariableReference &&
                this.UseRelativeTime == other.UseRelativeTime &&
                (FloatingPointHelper.Equal(this.RelativeTime, other.RelativeTime, 1e-05) || this.RelativeTime.Equals(other.RelativeTime)) && 
                this.ModifyPlaybackState == other.ModifyPlaybackState &&
                this.PlaybackState == other.PlaybackState)
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only TargetTimeData instances can be equal here; other ITargetTimeData
            // implementations always return false.
            return obj is TargetTimeData other && this.Equals(other);
        }

        /// <summary>
        /// The hash leaves out RelativeTime, since equality compares it within a tolerance.
        /// </summary>
        public override int GetHashCode() =>
            (((((this.Target.GetHashCode() * 397 ^ this.TimeSeconds.GetHashCode()) * 397 ^ this.CuePoint) * 397
                ^ this.UseVariableReference.GetHashCode()) * 397 ^ this.UseRelativeTime.GetHashCode()) * 397 ^
            this.ModifyPlaybackState.GetHashCode()) * 397 ^ this.PlaybackState.GetHashCode();

        #endregion

        #region IHistoryData

        IHistoryState IHistoryData.Save()
        {
            return HistoryState.FromISerializable(this);
        }

        void IHistoryData.Restore(IHistoryState state)
        {
            // The state is passed as the StreamingContext's additional context, in the same way as
            // the other history-backed trigger data.
            this.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }
        #endregion

        /// <summary>
        /// These keys are used only by the legacy reader. Note that the key "variableReference"
        /// feeds UseVariableReference.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Target = "target";
            public const string TimeSeconds = "timeSeconds";
            public const string CuePoint = "cuePoint";
            public const string VariableReference = "variableReference";
            public const string RelativeTime = "relativeTime";

            public const string ModifyPlaybackState = "modifyPlaybackState";
            public const string PlaybackState = "playbackState";
            public const string UseRelativeTime = "useRelativeTime";
        }
    }
}
