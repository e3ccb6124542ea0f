using System.IO;

namespace Zaldaren.Doubles.Xml.Serialization;

/// <summary>
/// Writes and reads one type as XML; lets code that serializes be given another implementation.
/// </summary>
public interface IXmlSerializer<T>
{
	void Serialize(Stream stream, T value);

	T Deserialize(Stream stream);
}
