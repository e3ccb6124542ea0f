using System.IO;
using System.Xml.Serialization;

namespace Zaldaren.Doubles.Xml.Serialization;

/// <summary>
/// <see cref="IXmlSerializer{T}"/> over a <see cref="XmlSerializer"/>.
/// </summary>
public sealed class XmlSerializerWrapper<T> : IXmlSerializer<T>
{
	private readonly XmlSerializer serializer;

	public XmlSerializerWrapper(XmlSerializer serializer)
	{
		this.serializer = serializer;
	}

	public void Serialize(Stream stream, T value)
	{
		serializer.Serialize(stream, value);
	}

	public T Deserialize(Stream stream)
	{
		return (T)serializer.Deserialize(stream);
	}
}
