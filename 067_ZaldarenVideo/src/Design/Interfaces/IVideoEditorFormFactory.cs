namespace Zaldaren.Video.Design.Interfaces
{
    /// <summary>
    /// Factory for creating <see cref="IVideoEditorForm"/>.
    /// </summary>
    public interface IVideoEditorFormFactory
    {
        /// <summary>
        /// The file path and changer are optional and default to null.
        /// </summary>
        IVideoEditorForm Create(IEncodingPackage encodingPackage, string sourceVideoFilePath = null, IVideoChanger videoChanger = null);
    }
}
