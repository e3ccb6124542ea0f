/*
 * Starts an event sound (tag 15): a character id followed by a SoundInfo. Reading looks the id up
 * in the stream context, and Sound stays null when the entry under that id is not a DefineSound.
 * The raw id is kept for writing.
 */
namespace Zaldaren.SwfSource.Tags.Sounds
{
	public sealed class StartSound : TagBase
	{
        private DefineSound _sound; // id = characterID
        private ushort _characterID;
        private SoundInfo _soundInfo = new SoundInfo();

		public StartSound() : base(15)
		{
			AutoCalcLength = true;
		}

		public DefineSound Sound
        {
            get {return _sound;}
            set {_sound = value;}
        }

        public SoundInfo SoundInfo
        {
            get {return _soundInfo;}
            set {_soundInfo = value;}
        }

		protected override void WriteContent(BitStreamWriter stream) 
		{
            // Only the character ID is written; the ID read earlier is kept when Sound is not set.
            stream.Write(_sound != null ? _sound.CharacterID : _characterID);
            stream.Write(_soundInfo);
        }

		protected override void ReadContent(BitStreamReader stream) 
        {
            ushort characterID = stream.ReadCharacterID();
            _characterID = characterID;
            // The as-cast yields null rather than throwing when the context entry is not a
            // DefineSound.
            _sound = stream.Context[characterID] as DefineSound;

            _soundInfo = new SoundInfo();
            stream.Read(_soundInfo);
        }
    }
}
