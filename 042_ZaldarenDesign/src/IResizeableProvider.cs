namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a provider for resizable objects.
    /// </summary>
    public interface IResizeableProvider
    {
        /// <summary>
        /// Add resizable objects to the specified service.
        /// </summary>
        void AddResizeableObjects(IResizeableService service);
    }
}
