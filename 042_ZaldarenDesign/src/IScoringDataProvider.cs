/*
 * Lets an object report whether it has scoring data and supply an IScoringData instance.
 */
namespace Zaldaren.Design;

public interface IScoringDataProvider : Zaldaren.Runtime.Serialization.IXElementCreator {
	IScoringData GetScoringDataInstance();
	bool HasScoringData { get; }
}
