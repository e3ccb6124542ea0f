namespace Zaldaren.Model.Text;

/// <summary>
/// The value a variable reference in text is replaced with, whether that value is valid, and
/// whether the variable exists at all.
/// </summary>
public class VariableReplacement
{
    public VariableReplacement(string value, bool isValid, bool exists)
    {
        Value = value;
        IsValid = isValid;
        Exists = exists;
    }

    public string Value { get; }

    public bool IsValid { get; }

    public bool Exists { get; }
}
