namespace Zaldaren.Design.ErrorList.Issues;

/// <summary>
/// How the automatic cloner copies one field: None leaves it to the class's own copy code.
/// </summary>
public enum CloningBehavior
{
    Default,
    None
}
