using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.Threading;

/// <summary>
/// A value or an error. An error equal to its type's default (such as an error enum's None) is no
/// error. Keys are property names.
/// </summary>
[MessagePackObject(true)]
public class Result<T, TError>
{
    public Result(T ok, TError error)
    {
        Ok = ok;
        Error = error;
    }

    public T Ok { get; }

    public TError Error { get; }

    [IgnoreMember]
    public bool HasError => !EqualityComparer<TError>.Default.Equals(Error, default);

    public void Deconstruct(out T ok, out TError error)
    {
        ok = Ok;
        error = Error;
    }

    public static implicit operator Result<T, TError>(T ok) => new Result<T, TError>(ok, default);

    public static implicit operator Result<T, TError>(TError error) => new Result<T, TError>(default, error);
}
