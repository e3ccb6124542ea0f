namespace Zaldaren.Bootstrapper.Application;

internal interface ILogger
{
    void Log(string message);

    void Log(string formatString, params object[] formatArguments);

    void LogError(string message);

    void LogError(string formatString, params object[] formatArguments);
}
