/*
 * Pairs an item's size with its media type in an immutable positional record.
 */
namespace Zaldaren.ThreeSixty.Model;

public record PersistenceItemMetaData(long Size, string MediaType);
