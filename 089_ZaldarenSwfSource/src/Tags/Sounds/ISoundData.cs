namespace Zaldaren.SwfSource.Tags.Sounds
{
	/// <summary>
	/// The sound samples of a DefineSound or stream block, in the tag's format.
	/// </summary>
	public interface ISoundData
	{
		void Write(BitStreamWriter writer);

		void Read(BitStreamReader reader, int length);
	}
}
