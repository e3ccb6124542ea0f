using System;

namespace Zaldaren;

/// <summary>
/// Environment.IsIntegrationTestRun: whether this process runs under the integration tests, which set the
/// environment variable ZALDAREN_INTEGRATION_TEST_RUN to "1" or "true". It is a static extension of
/// <see cref="System.Environment" />, so that the plain name Environment keeps meaning System.Environment in
/// every Zaldaren file.
/// </summary>
public static class EnvironmentExtensions
{
    private const string IntegrationTestRunVariable = "ZALDAREN_INTEGRATION_TEST_RUN";

    private static readonly Lazy<bool> IntegrationTestRun = new(() =>
    {
        var value = System.Environment.GetEnvironmentVariable(IntegrationTestRunVariable);
        return value == "1" || string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase);
    });

    extension(System.Environment)
    {
        public static bool IsIntegrationTestRun => IntegrationTestRun.Value;
    }
}
