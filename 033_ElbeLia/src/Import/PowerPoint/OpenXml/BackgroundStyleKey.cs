/*
 * Pairs a design index with a background style index as a value-equality key, so two separately
 * built keys with the same numbers match in hashed lookups.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class BackgroundStyleKey
    {
        private int DesignIndex { get; set; }

        private int StyleIndex { get; set; }

        public BackgroundStyleKey(int designIndex, int styleIndex)
        {
            this.DesignIndex = designIndex;
            this.StyleIndex = styleIndex;
        }

        /// <summary>
        /// Equal only to another BackgroundStyleKey whose two indices both match; null or any other
        /// type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var target = obj as BackgroundStyleKey;

            if (target == null)
            {
                return false;
            }

            if (target.DesignIndex != this.DesignIndex)
            {
                return false;
            }

            if (target.StyleIndex != this.StyleIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sums the two hashes, so equal keys always hash alike. Swapped pairs such as (1, 2) and
        /// (2, 1) share a hash but still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DesignIndex.GetHashCode() + this.StyleIndex.GetHashCode();
        }
    }
}
