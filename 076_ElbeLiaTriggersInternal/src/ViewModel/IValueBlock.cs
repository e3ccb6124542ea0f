/*
 * An editable block that holds a read-write value of type T.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface IValueBlock<T> : IEditableBlock
    {
        T Value { get; set; }
    }
}
