namespace Zaldaren.Globalization
{
    /// <summary>
    /// Whether the enhanced translation is switched on (the feature options' check box); one
    /// instance is shared by the program, on by default as the authoring setting is.
    /// </summary>
    public sealed class TranslationSettings
    {
        public bool Enabled { get; set; } = true;
    }
}
