/*
 * Pairs a design index with an effect style index as a value-equality key, so separately built
 * keys with the same numbers match in hashed lookups.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal sealed class EffectStyleKey
    {
        private int DesignIndex { get; set; }

        private int EffectStyleIndex { get; set; }

        public EffectStyleKey(int designIndex, int effectStyleIndex)
        {
            this.DesignIndex = designIndex;
            this.EffectStyleIndex = effectStyleIndex;
        }

        /// <summary>
        /// Equal only to another EffectStyleKey with both indices matching; null or any other type
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var target = obj as EffectStyleKey;

            if (target == null)
            {
                return false;
            }

            if (target.DesignIndex != this.DesignIndex)
            {
                return false;
            }

            if (target.EffectStyleIndex != this.EffectStyleIndex)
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
            return this.DesignIndex.GetHashCode() + this.EffectStyleIndex.GetHashCode();
        }
    }
}
