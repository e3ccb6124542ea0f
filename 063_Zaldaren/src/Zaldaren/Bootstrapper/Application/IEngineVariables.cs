namespace Zaldaren.Bootstrapper.Application;

/// <summary>
/// Indexer get and set by variable name. Contains lets callers test for a variable before reading
/// it.
/// </summary>
internal interface IEngineVariables<T>
{
    T this[string name] { get; set; }

    bool Contains(string name);
}
