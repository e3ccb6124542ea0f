/*
 * Shared base for bitmap definition tags, holding the character ID that each subclass reads and
 * writes first in its content.
 */
namespace Zaldaren.SwfSource.Tags.Bitmaps
{
	public abstract class DefineBits : TagBase, ICharacter
	{
		#region Private Members
		
		ushort _characterID;

		#endregion

		protected DefineBits(ushort tagID) : base(tagID)
		{
			
		}
		
		public ushort CharacterID
		{
			get
			{
				return _characterID;
			}
			set
			{
				_characterID = value;
			}
		}
	}
}
