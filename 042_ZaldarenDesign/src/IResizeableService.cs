namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a service that collects resizable objects.
    /// </summary>
    public interface IResizeableService
    {
        /// <summary>
        /// Adds a resizeable object.
        /// </summary>
        void Add(IResizeable obj);
    }
}
