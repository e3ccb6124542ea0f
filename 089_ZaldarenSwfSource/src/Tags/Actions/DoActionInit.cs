/*
 * Adds a two-byte character ID in front of the inherited action list, on both write and read.
 */
namespace Zaldaren.SwfSource.Tags.Actions
{
    public sealed class DoActionInit : DoAction
    {
        private ushort _characterID;
        
        public DoActionInit() : base(TagCodes.DoInitAction)
        {
        }

        public override uint Length
        {
            get
            {
                // The extra 2 bytes are the character ID that WriteContent writes before the
                // actions.
                return base.Length + 2;
            }
        }

        public ushort CharacterID
        {
            get{return _characterID;}
            set{_characterID = value;}
        }

        protected override void WriteContent(BitStreamWriter stream)
        {
            stream.Write(_characterID);
            base.WriteContent (stream);
        }
        
        protected override void ReadContent(BitStreamReader stream)
        {
            _characterID = stream.ReadCharacterID();
            base.ReadContent (stream);
        }
    }
}
