namespace Zaldaren.Design
{
    /// <summary>
    /// Represents an interface for resizing.
    /// </summary>
    public interface IResizeable
    {
        /// <summary>
        /// Gets the state of the object.
        /// </summary>
        object Save();

        /// <summary>
        /// Restores a state.
        /// </summary>
        void Restore(object state);
    }
}
