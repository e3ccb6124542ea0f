namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// The core Implementation is <see cref="TabOrderAssignment"/>.
    /// </summary>
    public interface IRangeTabOrderAssignment
    {
        /// <summary>
        /// Starting index allocated for the shape
        /// </summary>
        int StartingTabIndex { get; set; }

        /// <summary>
        /// Returns the actual number of reserved indices needed to store all reservations.
        /// </summary>
        /// <remarks>
        /// If the value is <c>5</c> it does not mean the item needs 5 reservation of indicies. It means the range needed to reserved 
        /// tabIndex + 5 indices inorder to store the number of reservations.
        /// </remarks>
        /// <returns></returns>
        int GetRequiredTabIndexCount();
    }
}
