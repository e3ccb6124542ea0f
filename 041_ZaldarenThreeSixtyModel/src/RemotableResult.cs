/*
 * Result record that MessagePack serializes by member name, holding either a value or an error
 * string; a null Error means success, so Failure(null) reports no error, and the two computed
 * flags are not serialized.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record RemotableResult<T>(T Ok, string Error = null)
{
    private const string AccessDeniedError = "access_denied";

    public static RemotableResult<T> Success(T value) => new(value);

    public static RemotableResult<T> Failure(string error) => new(default, error);

    public static RemotableResult<T> AccessDenied() => new(default, AccessDeniedError);

    [IgnoreMember]
    public bool HasError => Error != null;

    [IgnoreMember]
    public bool IsAccessDenied => Error == AccessDeniedError;
}
