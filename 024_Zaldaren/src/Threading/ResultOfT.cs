using System;

namespace Zaldaren.Threading;

/// <summary>
/// A value, or the exception that kept it from being had.
/// </summary>
public class Result<T> : Result<T, Exception>
{
    public Result(T ok, Exception error) : base(ok, error)
    {
    }

    public static Result<T> Success(T ok) => new Result<T>(ok, null);

    public static Result<T> Failure(Exception error) => new Result<T>(default, error);

    public static Result<T> Failure(string message) => Failure(new Exception(message));
}
