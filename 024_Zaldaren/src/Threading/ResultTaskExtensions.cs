using System;
using System.Threading.Tasks;

namespace Zaldaren.Threading;

/// <summary>
/// Turns the outcome of a task into a <see cref="Result{T}"/>, so that many operations can be awaited together and
/// their failures collected instead of the first one thrown.
/// </summary>
public static class ResultTaskExtensions
{
    /// <summary>
    /// Awaits <paramref name="task"/>: success gives <paramref name="onSuccess"/>, a thrown exception gives
    /// <paramref name="onFailure"/> with that exception.
    /// </summary>
    public static async Task<Result<T>> AwaitResult<T>(this Task task, T onSuccess, T onFailure)
    {
        try
        {
            await task.ConfigureAwait(true);
            return Result<T>.Success(onSuccess);
        }
        catch (Exception exception)
        {
            return Result<T>.Failure(onFailure, exception);
        }
    }
}
