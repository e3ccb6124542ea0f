/*
 * Identifies a group of trigger objects by the set of objects it contains, and gives such groups
 * an order for display. Equality and hashing both treat the objects as a set, ignoring order and
 * repeats. The Id folds the object GUIDs into one Guid. CompareTo orders by the collections'
 * compare objects, then title count, then the joined titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Utility;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectGroupKey : IObjectGroupKey
    {
        private readonly ITriggerObjects triggerObjects;

        public IEnumerable<string> Titles
        {
            get;
        }
        
        /// <summary>
        /// Recomputed on every read by folding each object's GUID into Guid.Empty with the Xor
        /// extension.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this.triggerObjects.Aggregate(Guid.Empty, (accumulator, triggerObject) => accumulator.Xor(triggerObject.Guid));
            }
        }

        /// <summary>
        /// Counts by enumerating triggerObjects on each call.
        /// </summary>
        public int ObjectCount
        {
            get
            {
                return this.triggerObjects.Count();
            }
        }

        public ObjectGroupKey(ITriggerObjects triggerObjects)
        {
            this.triggerObjects = triggerObjects;
            this.Titles = triggerObjects.Titles;
        }
        
        public bool HasObject(Guid objectGuid)
        {
            return this.triggerObjects.Any(triggerObject => triggerObject.Guid.Equals(objectGuid));		
        }

        /// <summary>
        /// Compares as sets using the objects' own equality, so order and repeats do not matter:
        /// objects A, B, B equal B, A. A key of any other IObjectGroupKey type is never equal.
        /// </summary>
        public bool Equals(IObjectGroupKey other)
        {
            if (!(other is ObjectGroupKey otherObjectGroupKey))
            {
                return false;
            }

            var thisHashSet = new HashSet<ITriggerObject>(this.triggerObjects);
            var otherHashSet = new HashSet<ITriggerObject>(otherObjectGroupKey.triggerObjects);
            return thisHashSet.SetEquals(otherHashSet);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return ReferenceEquals(this, obj) || obj is ObjectGroupKey && this.Equals((ObjectGroupKey)obj);
        }

        public override int GetHashCode()
        {
            if (this.triggerObjects == null)
            {
                return 0;
            }

            // Sums the distinct objects' hash codes, so order and repeats leave it unchanged,
            // which keeps it consistent with the set equality above. The sum wraps on overflow in
            // the default unchecked context.
            return this.triggerObjects.Distinct().Aggregate(0, (currentHashCode, triggerObject) => currentHashCode + triggerObject.GetHashCode());
        }

        public int CompareTo(IObjectGroupKey other)
        {
            // The same reference gives 0, null sorts before this key, and a key that is not an
            // ObjectGroupKey throws.
            if (this == other)
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            if (!(other is ObjectGroupKey otherObjectGroupKey))
            {
                throw new InvalidOperationException();
            }

            // The first criterion is the compare objects of the two collections; titles decide
            // only when these tie.
            int compareObjectResult = this.triggerObjects.CompareObject.CompareTo(otherObjectGroupKey.triggerObjects.CompareObject);

            if (compareObjectResult != 0)
            {
                return compareObjectResult;
            }

            // Next, fewer titles sort first; for example, a key with one title comes before one
            // with two.
            int compareTitleCountResult = Enumerable.Count(this.Titles).CompareTo(Enumerable.Count(other.Titles));

            if (compareTitleCountResult != 0)
            {
                return compareTitleCountResult;
            }

            // Finally, the titles are joined without a separator and compared under the current UI
            // culture. So titles "ab","c" and "a","bc" compare equal.
            return System.Globalization.CultureInfo.CurrentUICulture.CompareInfo.Compare(string.Join(string.Empty, this.Titles), string.Join(string.Empty, other.Titles));
        }
    }
}
