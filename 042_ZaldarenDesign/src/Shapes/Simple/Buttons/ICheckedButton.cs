namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// To be implemented by the base checked button.
    /// </summary>
    public interface ICheckedButton
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Checked"/> is ticked.
        /// </summary>
        /// <value><c>true</c> if ticked; otherwise, <c>false</c>.</value>
        bool Checked { get; set; }
    }
}
