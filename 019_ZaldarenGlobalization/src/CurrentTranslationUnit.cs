using System.Collections.Generic;

namespace Zaldaren.Globalization
{
    /// <summary>
    /// A unit of the course as it stands when a translation is applied: the unit, its source
    /// check sum and the fingerprints of its target texts per language code.
    /// </summary>
    public readonly struct CurrentTranslationUnit
    {
        public CurrentTranslationUnit(ITranslationTextUnit unit, string sourceCheckSum, IReadOnlyDictionary<string, string> targetFingerprints)
        {
            Unit = unit;
            SourceCheckSum = sourceCheckSum;
            TargetFingerprints = targetFingerprints;
        }

        public ITranslationTextUnit Unit { get; }

        public string SourceCheckSum { get; }

        public IReadOnlyDictionary<string, string> TargetFingerprints { get; }
    }
}
