namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Indicates that deserialization has completed and that final steps can be completed
    /// </summary>
    public interface IDeserializationComplete
    {
        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        void OnDeserializationComplete(object sender);
    }
}
