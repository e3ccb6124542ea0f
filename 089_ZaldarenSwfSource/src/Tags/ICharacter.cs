namespace Zaldaren.SwfSource.Tags
{
	/// <summary>
	/// A tag that defines a character, known to other tags by its ID.
	/// </summary>
	public interface ICharacter
	{
		ushort CharacterID { get; set; }
	}
}
