/*
 * Wraps a read-only value that is assigned only through the static Create factory.
 */
namespace Zaldaren.Reactive;

public class ObservableValue<TValue>
{
    public TValue Value { get; private set; }

    protected ObservableValue()
    {
    }

    protected static T Create<T>(TValue value) where T : ObservableValue<TValue>, new()
    {
        // The object initializer can use the private setter because Create is declared inside this
        // class.
        return new T { Value = value };
    }
}
