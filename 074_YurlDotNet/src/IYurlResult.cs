namespace YurlDotNet
{
    /// <summary>
    /// The outcome of an upload: a <see cref="YurlResponse"/> or a <see cref="YurlError"/>.
    /// </summary>
    public interface IYurlResult
    {
    }
}
