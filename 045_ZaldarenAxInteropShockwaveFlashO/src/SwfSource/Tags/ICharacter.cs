namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags
{
	//Defines an editable interface for a character.
	public interface ICharacter
	{
		/// <summary>
		/// The ID is settable after construction, and ushort limits it to 0–65535.
		/// </summary>
		ushort CharacterID { get; set; }
	}
}
