namespace Zaldaren.Globalization
{
    /// <summary>
    /// Marks an object whose text can be exported for translation and imported back.
    /// </summary>
    public interface ITranslatableUnit
    {
    }
}
