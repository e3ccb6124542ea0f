namespace Zaldaren.Windows.Forms;

/// <summary>
/// How many commands are running, as published by <see cref="CommandBase.WhenActiveCommandCountChanged"/>.
/// </summary>
public sealed class ActiveCommandCount
{
    private ActiveCommandCount(int value)
    {
        Value = value;
    }

    public int Value { get; }

    public static ActiveCommandCount Create(int value) => new ActiveCommandCount(value);

    public override string ToString() => Value.ToString();
}
