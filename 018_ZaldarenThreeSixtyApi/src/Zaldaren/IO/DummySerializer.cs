namespace Zaldaren.IO
{
    /// <summary>
    /// Leaves JSON as it is: a string body is sent unchanged and a response is handed back as its
    /// raw text (callers ask for <c>string</c>).
    /// </summary>
    public class DummySerializer : ISerializer
    {
        public string Serialize(object item) => item as string ?? item?.ToString();

        public T Deserialize<T>(string json) => (T)(object)json;
    }
}
