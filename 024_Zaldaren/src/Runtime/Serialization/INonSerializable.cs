namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Marks a model type that is never written to a project file, though it may carry the
    /// serialization interfaces of the types it derives from (stand-in slides, story board lines).
    /// </summary>
    public interface INonSerializable
    {
    }
}
