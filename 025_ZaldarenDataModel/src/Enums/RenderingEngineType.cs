namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the render engine type for a shape.
    /// </summary>
    public enum RenderingEngineType
    {
        /// <summary>
        /// Uniscribe Render Engine.
        /// </summary>
        Uniscribe,

        /// <summary>
        /// DirectWrite Render Engine.
        /// </summary>
        DirectWrite
    }
}
