namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// How many observed modal Metro dialogs are open, as published by
/// <see cref="MetroForm.WhenActiveDialogCountChanged"/>.
/// </summary>
public sealed class ActiveDialogCount
{
    private ActiveDialogCount(int value)
    {
        Value = value;
    }

    public int Value { get; }

    public static ActiveDialogCount Create(int value) => new ActiveDialogCount(value);

    public override string ToString() => Value.ToString();
}
