/*
 * Represents a marker that carries a type and an owner id and has no serialization members. Time
 * and PaintTime read and write the same field, so an edit is never left pending and
 * PreviewCommitChanges always reports false. Id is fixed at -1.
 */
using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model
{
    public sealed class NonPersistedMarker : IMarker
    {
        public int Time
        {
            get { return time; }
            set { this.time = value; }
        }

        public int PaintTime
        {
            get
            {
               return time;
            }

            set
            {
                this.time = value;
            }
        }

        public MarkerType MarkerType { get; set; }

        public Guid MarkerOwner { get; set; }

        /// <summary>
        /// Gives the same multiple-of-interval test as Marker. A zero interval throws
        /// DivideByZeroException.
        /// </summary>
        public bool IsAligned(int interval)
        {
            return PaintTime % interval == 0;
        }

        public bool PreviewCommitChanges()
        {
            return false;
        }

        public bool CommitChanges()
        {
            return true;
        }

        /// <summary>
        /// Every instance shares the id -1, so no id is taken from Markers.GetNextId.
        /// </summary>
        public int Id => -1;

        public string Name { get; set; }

        public NonPersistedMarker(int time, MarkerType type, Guid owner)
        {
            this.time = time;
            this.MarkerType = type;
            this.MarkerOwner = owner;
        }

        public int CompareTo(object obj)
        {
            var other = (Marker) obj;
            return time.CompareTo(other.PaintTime);
        }

        private int time;
    }
}
