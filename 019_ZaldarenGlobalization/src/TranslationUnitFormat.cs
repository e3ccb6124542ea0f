namespace Zaldaren.Globalization
{
    public enum TranslationUnitFormat
    {
        /// <summary>
        /// None is 0, the value a unit gets when no format is set.
        /// </summary>
        None,
        Rtf,
        Document,
        Captions,
    }
}
