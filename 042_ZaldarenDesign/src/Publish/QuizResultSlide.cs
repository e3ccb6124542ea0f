/*
 * An id and display name pair for a quiz result slide. Equality and hashing use only Id, so any
 * IQuizResultSlide with the same Id counts as equal, and ToString shows the display name.
 */
using System;


namespace Zaldaren.Design.Publish
{
    public sealed class QuizResultSlide : IQuizResultSlide
    {
        private readonly string id;
        private readonly string displayName;

        public string Id
        {
            get { return this.id; }
        }

        public string DisplayName
        {
            get { return this.displayName; }
        }

        public QuizResultSlide(string id, string displayName)
        {
            this.id = id;
            this.displayName = displayName;
        }

        #region Equality Members

        public override bool Equals(object? obj)
        {
            // Ordinal string equality on Id only: ("s1","Results") equals ("s1","Score").
            if (obj is IQuizResultSlide result &&
                result.Id == this.Id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes Id ordinally to match Equals; a null Id throws here.
            return this.Id.GetHashCode(StringComparison.Ordinal);
        }
        #endregion

        #region Formatting Members
        public override string ToString()
        {
            return this.DisplayName;
        }
        #endregion
    }
}
