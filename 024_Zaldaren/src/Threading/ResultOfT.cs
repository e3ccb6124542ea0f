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

    /// <summary>A failure that still carries a value (such as the item that failed).</summary>
    public static Result<T> Failure(T ok, Exception error) => new Result<T>(ok, error);

    public static Result<T> Failure(string message) => Failure(new Exception(message));
}
