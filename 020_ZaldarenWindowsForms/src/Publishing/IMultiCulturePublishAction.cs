using System.Globalization;

namespace Zaldaren.Windows.Forms.Publishing;

/// <summary>
/// Adds per-culture execution to IPublishAction so publishing work that differs by language can run
/// once per culture.
/// </summary>
public interface IMultiCulturePublishAction : IPublishAction
{
    /// <summary>
    /// Set to true if the route has multiple cultures
    /// </summary>
    public bool HasMultipleCultures { get; }

    /// <summary>
    /// Executes the action for the given culture since some things have to be done per culture
    /// </summary>
    void Execute(CultureInfo cultureInfo);
}
