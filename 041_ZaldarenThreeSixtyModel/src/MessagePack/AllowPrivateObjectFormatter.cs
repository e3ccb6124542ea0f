namespace MessagePack
{
    /// <summary>
    /// A formatter of the generated resolver whose generated body is not among the part's files.
    /// It reads and writes the same string-keyed map as the generated formatters, through
    /// MessagePack's dynamic object formatter, which can also use private setters and constructors.
    /// </summary>
    internal abstract class AllowPrivateObjectFormatter<T> : global::MessagePack.Formatters.IMessagePackFormatter<T>
    {
        public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
        {
            global::MessagePack.Resolvers.DynamicObjectResolverAllowPrivate.Instance.GetFormatterWithVerify<T>().Serialize(ref writer, value, options);
        }

        public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return global::MessagePack.Resolvers.DynamicObjectResolverAllowPrivate.Instance.GetFormatterWithVerify<T>().Deserialize(ref reader, options);
        }
    }
}
