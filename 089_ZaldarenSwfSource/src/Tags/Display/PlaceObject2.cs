/*
 * Places or moves a character on the display list. The tag opens with eight presence flags and a
 * depth, then holds only the optional fields whose flag is set, in a fixed order: character ID,
 * matrix, color transform, ratio, name, clip depth, clip actions. WriteContent derives three flags
 * from nulls and the clip action count and writes the others from stored booleans. ReadContent
 * mirrors that order and uses the SwfVersion context value to size the clip event fields. It fills
 * ClipActions through an ActionReader whose handler files each action into the record passed as
 * Status.
 */
using System;
using System.Drawing;
using Zaldaren;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Actions;

namespace Zaldaren.SwfSource.Tags.Display
{
    /// <summary>
    /// PlaceObject2Tag.
    /// </summary>
    public sealed class PlaceObject2 : TagBase
    {
        private ushort  _characterID;
        /// <summary>
        /// Gates whether _characterID is written; the parameterless constructor leaves it false, so
        /// that tag writes no ID unless HasCharacterID is set.
        /// </summary>
        private bool    _hasCharacterID = false;
        /// <summary>
        /// Null here both clears the name flag and leaves the string out of the output.
        /// </summary>
        private string  _name;					//name character instance (DefineSprite only)
        /// <summary>
        /// This value reaches the stream only when _hasRatio is true, and no constructor sets that
        /// flag, so set HasRatio as well.
        /// </summary>
        private ushort  _ratio;					//Ratio for morphing the character
        private bool    _move;
        /// <summary>
        /// Null means no matrix flag and no matrix bytes; only the four-argument constructor or the
        /// setter supplies one.
        /// </summary>
        private Matrix  _matrix              ;
        private ushort  _depth               ;
        /// <summary>
        /// Null leaves the color transform out; when reading, it is always created as a
        /// ColorTransformWithAlpha.
        /// </summary>
        private ColorTransform _colorTransform;	//Color transformation to apply
        private bool        _hasRatio = false;
        private bool        _hasClipDepth = false;
        private ushort      _clipDepth;			//Clipping depth
        /// <summary>
        /// A nonempty collection turns on the clip events flag when writing.
        /// </summary>
        private ClipActionRecordCollection _clipActions = new ClipActionRecordCollection();
        /// <summary>
        /// Holds the 16-bit word that precedes the clip event mask; it is read and written back
        /// unchanged.
        /// </summary>
        private ushort      _reservedClip;

        /// <summary>
        /// Initializes a new instance of the PlaceObject2 class.
        /// </summary>
        public PlaceObject2() : base( (ushort)SwfTagCode.PlaceObject2 )
        {
            AutoCalcLength = true;
        }

        /// <summary>
        /// Initializes a new instance of the PlaceObject2 class.
        /// </summary>
        /// <param name="characterID">The ID of the character to place.</param>
        /// <param name="depth">The depth where the character will be placed.</param>
        public PlaceObject2( ushort characterID , ushort depth ) : base( (ushort)SwfTagCode.PlaceObject2 )
        {
            // Every constructor that takes a character ID also sets its presence flag, so the ID
            // is written.
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
            _hasCharacterID = true;
        }

        /// <summary>
        /// Initializes a new instance of the PlaceObject2 class.
        /// </summary>
        /// <param name="characterID">The ID of the character to place.</param>
        /// <param name="depth">The depth where the character will be placed.</param>
        /// <param name="move">Specifies whether to move an existing character.</param>
        public PlaceObject2( ushort characterID , ushort depth , bool move ) : base( (ushort)SwfTagCode.PlaceObject2 )
        {
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
            _hasCharacterID = true;
            _move = move;
        }

        /// <summary>
        /// Initializes a new instance of the PlaceObject2 class. 
        /// </summary>
        /// <param name="characterID">The ID of the character to place.</param>
        /// <param name="depth">The depth where the character will be placed.</param>
        /// <param name="move">Specifies wether to replace an existing character.</param>
        /// <param name="m">A Matrixdetermining where the character will be placed.</param>
        public PlaceObject2( ushort characterID , ushort depth , bool move , Matrix m ) : base( (ushort)SwfTagCode.PlaceObject2 )
        {
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
            _hasCharacterID = true;
            _move = move;
            _matrix = m;
        }

		/// <summary>
        /// 
        /// </summary>
        /// <param name="characterID"></param>
        /// <param name="depth"></param>
        /// <param name="ratio"></param>
        public PlaceObject2(ushort characterID, ushort depth, ushort ratio) : base((ushort)SwfTagCode.PlaceObject2)
        {
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
            _hasCharacterID = true;
            _ratio = ratio;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="characterID"></param>
        /// <param name="depth"></param>
        /// <param name="ratio"></param>
        /// <param name="move"></param>
        public PlaceObject2(ushort characterID, ushort depth, ushort ratio, bool move) : base((ushort)SwfTagCode.PlaceObject2)
        {
            AutoCalcLength = true;
            _characterID = characterID;
            _depth = depth;
            _hasCharacterID = true;
            _move = move;
            _ratio = ratio;
        }

        /// <summary>
        /// 
        /// </summary>
        public ushort CharacterID
        {
            get { return _characterID; }
            set { _characterID = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool HasCharacterID
        {
            get { return _hasCharacterID; }
            // Clearing this keeps CharacterID but stops it from being written.
            set { _hasCharacterID = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public ushort Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool Move
        {
            get { return _move; }
            set { _move = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Matrix Matrix
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public ushort Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public ColorTransform ColorTransform
        {
            get { return _colorTransform; }
            set { _colorTransform = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool HasRatio
        {
            get { return _hasRatio; }
            set { _hasRatio = value; }
        }

        #region TagBase Members

        /// <summary>
        /// Writes the content of this Tag to the stream.
        /// </summary>
        /// <param name="stream">The BitStreamWriter to use.</param>
        protected override void WriteContent( BitStreamWriter stream )
        {
            // An empty collection clears the flag, and nothing is written after the clip depth.
            bool hasClipEvents = _clipActions.Count > 0;

            // Start producing flags
            stream.Write( hasClipEvents );
            stream.Write( _hasClipDepth );
            stream.Write( _name != null );
            stream.Write( _hasRatio );
            stream.Write( _colorTransform != null );
            stream.Write( _matrix != null );
            stream.Write( _hasCharacterID );
            stream.Write( _move );

            // The eight flag bits make exactly one byte, so the depth starts on a byte boundary.
            stream.Write( _depth );

            if( _hasCharacterID )
                stream.Write( _characterID );

            if( _matrix != null )
            {
                stream.Write( _matrix );
                // The matrix is packed in bit fields, so Align pads to a whole byte before the
                // next field.
                stream.Align();
            }

            if( _colorTransform != null )
            {
                stream.Write( _colorTransform );
                // The color transform is also bit-packed and needs the same padding.
                stream.Align();
            }

            if( _hasRatio )
                stream.Write( _ratio );

            if( _name != null )
                stream.Write( _name );

            if( _hasClipDepth )
                stream.Write( _clipDepth );

            if( hasClipEvents )
            {
                stream.Write( _reservedClip );
                // The overall mask is the OR of every record's Events; records holding Load and
                // EnterFrame give a mask with both bits set.
                ClipEvents events = ClipEvents.None;
                foreach( ClipActionRecord r in _clipActions )
                    events |= r.Events;
                stream.WriteBits( (uint)events, 32 );

                foreach( ClipActionRecord r in _clipActions )
                    stream.Write( r );
                // A 32-bit zero ends the record list. Writing always uses 32-bit mask and size
                // fields, which is the version 6 and later layout ReadContent assumes when the
                // context has no SwfVersion.
                stream.Write( (uint)0 );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool HasClipDepth
        {
            get { return _hasClipDepth; }
            set { _hasClipDepth = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public ushort ClipDepth
        {
            get { return _clipDepth; }
            set { _clipDepth = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public ClipActionRecordCollection ClipActions
        {
            get { return _clipActions; }
        }

        /// <summary>
        /// Decodes one event flag field: 16 bits for any version, then 16 more when SwfVersion is
        /// at least 6 or absent, from which only three flags are kept.
        /// </summary>
        private ClipEvents ReadClipEventFlags( BitStreamReader stream )
        {
            ClipEvents evt = ClipEvents.None;

            if( stream.ReadBit() ) evt |= ClipEvents.KeyUp;
            if( stream.ReadBit() ) evt |= ClipEvents.KeyDown;
            if( stream.ReadBit() ) evt |= ClipEvents.MouseUp;
            if( stream.ReadBit() ) evt |= ClipEvents.MouseDown;
            if( stream.ReadBit() ) evt |= ClipEvents.MouseMove;
            if( stream.ReadBit() ) evt |= ClipEvents.Unload;
            if( stream.ReadBit() ) evt |= ClipEvents.EnterFrame;
            if( stream.ReadBit() ) evt |= ClipEvents.Load;
            if( stream.ReadBit() ) evt |= ClipEvents.DragOver;
            if( stream.ReadBit() ) evt |= ClipEvents.RollOut;
            if( stream.ReadBit() ) evt |= ClipEvents.RollOver;
            if( stream.ReadBit() ) evt |= ClipEvents.ReleaseOutside;
            if( stream.ReadBit() ) evt |= ClipEvents.Release;
            if( stream.ReadBit() ) evt |= ClipEvents.Press;
            if( stream.ReadBit() ) evt |= ClipEvents.Initialize;
            if( stream.ReadBit() ) evt |= ClipEvents.Data;

            if( stream.Context[ "SwfVersion" ] == null || (int)stream.Context[ "SwfVersion" ] >= 6 )
            {
                // These five bits set no event here and are discarded.
                stream.ReadBits( 5 );
                if( stream.ReadBit() ) evt |= ClipEvents.Construct;
                if( stream.ReadBit() ) evt |= ClipEvents.KeyPress;
                if( stream.ReadBit() ) evt |= ClipEvents.DragOut;
                // The last 8 bits are discarded, completing the 32-bit field.
                stream.ReadBits( 8 );
            }

            return evt;
        }

        /// <summary>
        /// Reads the content of this tag from the stream.
        /// </summary>
        /// <param name="stream">The BitStreamReader to use.</param>
        protected override void ReadContent( BitStreamReader stream )
        {
            // A missing SwfVersion counts as 6, the same rule ReadClipEventFlags uses, so the size
            // field and the event flags agree on their widths.
            int version = ( stream.Context[ "SwfVersion" ] == null ) ?
                6 : (int)stream.Context[ "SwfVersion" ];

            bool hasClipEvents = stream.ReadBit();
            _hasClipDepth = stream.ReadBit();
            bool hasName = stream.ReadBit();
            _hasRatio = stream.ReadBit();
            bool hasColorTransform = stream.ReadBit();
            bool hasMatrix = stream.ReadBit();
            _hasCharacterID = stream.ReadBit();
            _move = stream.ReadBit();

            // The flags fill one byte, and Align keeps the depth on a byte boundary either way.
            stream.Align();

            _depth = stream.ReadWord();

            if( _hasCharacterID )
                _characterID = stream.ReadCharacterID();

            if( hasMatrix )
            {
                _matrix = new Matrix();
                stream.Read( _matrix );
                // Padding is skipped so the next field starts on a whole byte, matching
                // WriteContent.
                stream.Align();
            }

            if( hasColorTransform )
            {
                // The color transform here is always read with alpha.
                _colorTransform = new ColorTransformWithAlpha();
                stream.Read( _colorTransform );
                stream.Align();
            }

            if( _hasRatio )
                _ratio = stream.ReadWord();

            if( hasName )
                _name = stream.ReadString();

            if( _hasClipDepth )
                _clipDepth = stream.ReadWord();

            if( hasClipEvents )
            {
                _reservedClip = stream.ReadWord();
                // The overall mask is read only to advance the stream; its value is dropped
                // because each record carries its own flags.
                ReadClipEventFlags( stream );
                // Besides the zero end marker, the loop also stops once the stream position
                // reaches the stream length.
                while( stream.Stream.Position != stream.Stream.Length )
                {
                    uint clipSize = 0;

                    // important: save current position
                    long prevPos = stream.Stream.Position;
                    // The peeked size occupies the same bytes as the record's event flags, 4 bytes
                    // for version 6 and up and 2 below, so a zero there is the end marker and
                    // anything else means a record follows.
                    if( version >= 6 )
                        clipSize = (uint)stream.ReadDWord();
                    else
                        clipSize = (uint)stream.ReadWord();

                    // clipSize is unsigned, so this test catches only zero.
                    if( clipSize <= 0 ) break;

                    // not done, need to read a ClipActionRecord
                    stream.Stream.Position = prevPos;

                    // The stream was rewound to prevPos, so the record's flags are read again from
                    // the peeked bytes.
                    ClipActionRecord r = new ClipActionRecord();
                    r.Events = ReadClipEventFlags( stream );

                    // The action size is always read as 32 bits and includes the optional key code
                    // byte, so a size of 10 with KeyPress set leaves 9 bytes of actions.
                    uint actionSize = stream.ReadDWord();
                    if( ( r.Events & ClipEvents.KeyPress ) == ClipEvents.KeyPress )
                    {
                        r.KeyCode = stream.ReadByte();
                        actionSize--;
                    }

                    ActionReader ar = new ActionReader();
                    ar.Size = actionSize;
                    // Status carries the record so the shared handler knows which record's Actions
                    // list to fill.
                    ar.Status = r;
                    ar.ActionRead += new ActionReadEventHandler( ar_ActionRead );
                    ar.Read( stream );

                    // The record is added only after its actions are read, so ClipActions follows
                    // stream order.
                    ClipActions.Add( r );
                }
            }
        }

        /// <summary>
        /// e.Status is the ClipActionRecord assigned before Read, so each action lands in the
        /// record currently being read.
        /// </summary>
        private void ar_ActionRead( object sender, ActionReadEventArgs e )
        {
            ( (ClipActionRecord)e.Status).Actions.Add( e.Action );
        }

        #endregion
    }
}
