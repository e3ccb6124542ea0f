namespace Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel
{
    internal interface ICollapsibleElement
    {
        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        object[] Items { get; }
    }
}
