/*
 * Represents a serializable, comparable timeline marker whose Id, Name and Time live in a
 * MarkerModel, each setter going through RegisterUndo. PaintTime is a separate working time kept
 * outside the model. It can be moved freely and is copied into Time only by CommitChanges, and
 * only when the two differ. Sorting and display use the committed Time, while alignment checks use
 * PaintTime. MarkerType is fixed to Marker and the owner is the empty Guid.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Markers.Messages;
using Zaldaren.Timeline.Properties;
using Zaldaren.Undo;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public class Marker : HistoryCollectionItem<Zaldaren.DataModel.Timeline.MarkerModel>, IComparable, IMarker
    {
        static class SerializationConstants
        {
            public const string Time = "time";
            public const string Id = "id";
            public const string Name = "name";
        }

        #region IMarker Members

        public int Id
        {
            get
            {
                return Model.Id;
            }
            set
            {
                this.RegisterUndo(() => Model.Id, value);
            }
        }

        public string Name
        {
            get
            {
                return Model.Name;
            }
            set
            {
                this.RegisterUndo(() => Model.Name, value);
            }
        }

        /// <summary>
        /// Not stored in the model; the constructor taking a model leaves it at 0, while the value
        /// constructor and deserialization set it to Time.
        /// </summary>
        public int PaintTime { get; set; }

        public int Time
        {
            get
            {
                return Model.Time;
            }
            set
            {
                this.RegisterUndo(() => Model.Time, value);
            }
        }

        public MarkerType MarkerType
        {
            get { return MarkerType.Marker; }
            // The setter ignores its value, so MarkerType always reads as Marker.
            set { }
        }

        public Guid MarkerOwner => Guid.Empty;

        #endregion

        /// <summary>
        /// True when PaintTime is a whole multiple of interval: 1500 with 500 gives remainder 0 and
        /// is aligned, while 1250 is not. An interval of 0 throws DivideByZeroException.
        /// </summary>
        public bool IsAligned(int interval)
        {
            return PaintTime % interval == 0;
        }

        Marker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Runs after the base has restored the model, so PaintTime matches the deserialized
            // Time and no pending change is reported.
            PaintTime = Time;
        }

        /// <summary>
        /// Reports whether CommitChanges would write anything, without changing state.
        /// </summary>
        public bool PreviewCommitChanges()
        {
            return PaintTime != Time;
        }

        public virtual bool CommitChanges()
        {
            // Writing Time goes through its RegisterUndo setter. The returned flag lets
            // Markers.CommitChanges tell whether any marker changed.
            if (PaintTime != Time)
            {
                Time = PaintTime;
                return true;
            }
            return false;
        }

        public Marker(Zaldaren.DataModel.Timeline.MarkerModel model) : base(model)
        {
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;

            if (entry.GetInt32(c, SerializationConstants.Time, Model.Time)) return true;
            if (entry.GetInt32(c, SerializationConstants.Id, Model.Id)) return true;
            if (entry.GetString(c, SerializationConstants.Name, Model.Name)) return true;

            return false;
        }

        public Marker(int time, int id, string name)
        {
            Model.Time = time;
            Model.Id = id;
            Model.Name = name;
            // PaintTime starts equal to Time, so a fresh marker has nothing to commit.
            PaintTime = time;
        }


        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Compares this marker's committed Time with the other marker's committed Time. Any other
            // type of object throws InvalidCastException.
            return Time.CompareTo(((Marker)obj).Time);
        }

        #endregion

        public override string ToString()
        {
            // Time is divided by 1000 as a float, so Time 2500 is formatted as 2.5 next to the Id.
            return string.Format(Resources.MarkerDisplayText, Id, Time / 1000.0f);
        }

    }
}
