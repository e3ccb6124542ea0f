/*
 * Turns an SWF into a byte chunk ready for embedding. A SwfReader passes the input's header and
 * each tag to the parser's event handlers, which copy the raw bytes of the kept tags into a shared
 * chunk stream. GetData then writes the stored header plus that chunk as a new SWF, loads it into
 * SwfFile and remaps IDs through an EmfIDManager seeded with startId. With a class name,
 * ASUtility.WriteEmptyClass output is written ahead of the tags, a root sprite ID is tracked as
 * tags arrive, and a SymbolClass tag tying the remapped ID to the name is appended. The chunk,
 * header, id and lockId fields are shared between GetData and the handlers.
 */
namespace Zaldaren.SwfGen.EmfSwfParser
{
    using Zaldaren.IO;
    using Zaldaren.SwfSource;
    using Zaldaren.SwfSource.ActionScript;
    using Zaldaren.SwfSource.Tags;
    using Zaldaren.SwfSource.Tags.Control;
    using Zaldaren.SwfSource.Tags.Display;
    using Zaldaren.SwfSource.Tags.Movie;
    using System;
    using System.IO;

    /// <summary>
    /// Both Dispose and the finally block of GetData release the chunk and null it, so a second
    /// release is a no-op.
    /// </summary>
    public sealed class Parser : IDisposable
    {
        /// <summary>
        /// Character ID, before remapping, of the sprite chosen as root; GetData translates it with
        /// GetRemappedID.
        /// </summary>
        ushort id;

        /// <summary>
        /// class names are assigned to top 
        /// level placeobject2's.  set this
        /// flag once the first one is found
        /// </summary>
        bool lockId;

        /// <summary>
        /// Captured by HeaderRead; its FrameSize supplies the result's width and height, and it is
        /// written back in front of the chunk.
        /// </summary>
        SwfHeader header;
        /// <summary>
        /// Collects the kept tag bytes during one GetData call and is null outside it, so TagRead
        /// needs GetData to have set it.
        /// </summary>
        Stream chunk;

        /// <summary>
        /// Hands out consecutive IDs from start whatever the source ID: start 100 gives 100, 101,
        /// 102, and the ushort cast wraps values above 65535.
        /// </summary>
        sealed class EmfIDManager : IDManager
        {
            int i;

            public EmfIDManager(int start)
            {
                this.i = start;
            }

            public override ushort GetNextID(ushort source)
            {
                return (ushort)this.i++;
            }
        }

        /// <summary>
        /// Copied from GetData's argument so TagRead can choose between copying everything and
        /// filtering.
        /// </summary>
        string ClassName { get; set; }

        public void Dispose()
        {
            this.chunk?.Dispose();
            this.chunk = null;
        }

        public EmfSwfData GetData(string className, string filename, int startId)
        {
            using (var fs = File.OpenRead(filename))
            { return this.GetData(className, fs, startId); }
        }

        public EmfSwfData GetData(string className, Stream swfStream, int startId)
        {
            // A fresh chunk is created on each call; the finally block disposes it whether or not
            // parsing succeeds.
            this.chunk = new NativeMemoryStream();

            try
            {
                if (string.IsNullOrEmpty(className) == false)
                {
                    var esbs = new BitStreamWriter(this.chunk);
                    ASUtility.WriteEmptyClass(className, esbs);
                    esbs.Flush();
                }
                // Clearing the lock lets the first PresenterSprite placement in this input claim
                // the root ID.
                this.lockId = false;

                var stream = new BitStreamReader(swfStream);
                var reader = new SwfReader();
                this.ClassName = className;
                // The handlers are attached before Read so that the header and the tags reach this
                // parser.
                reader.HeaderRead += this.SwfReader_HeaderRead;
                reader.TagRead += this.SwfReader_TagRead;
                reader.Read(stream, false, false);

                using (var memstream = new NativeMemoryStream())
                {
                    this.header.Signature[0] = 0x46;
                    SwfHeader.WriteSwf(memstream, this.header, this.chunk);
                    memstream.Position = 0;

                    var swf = new SwfFile(memstream);
                    using (var ms = new NativeMemoryStream())
                    {
                        // Object initializers run in order, so RemapIDs runs before GetRemappedID
                        // looks up ID; HighID is whatever RemapIDs returns.
                        var retval = new EmfSwfData()
                                {
                                    Width = this.header.FrameSize.Width,
                                    Height = this.header.FrameSize.Height,
                                    HighID = swf.RemapIDs(new EmfIDManager(startId)),
                                    ID = swf.GetRemappedID(this.id),
                                    Chunk = swf.Data
                                };

                        // swf.Data is copied first so that the SymbolClass tag, if any, comes
                        // after it.
                        ms.Write(swf.Data, 0, swf.Data.Length);

                        if (string.IsNullOrEmpty(className) == false)
                        {
                            var symB = new SymbolClass();
                            symB.Mappings.Add(retval.ID, className);
                            var osbs = new BitStreamWriter(ms);
                            osbs.Write(symB);
                            osbs.Flush();
                        }
                        // Replaces the Chunk set above with the copy that may end in the
                        // SymbolClass tag.
                        retval.Chunk = ms.ToArray();
                        return retval;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading, rebuilding or remapping yields null instead of an
                // exception.
                return null;
            }
            finally
            {
                this.chunk?.Dispose();
                this.chunk = null;
            }
        }

        void SwfReader_HeaderRead(object sender, SwfHeaderReadEventArgs e)
        {
            this.header = e.Header;
        }

        void SwfReader_TagRead(object sender, TagReadEventArgs e)
        {
            // Without a class name every tag is copied as read, including End, ShowFrame and
            // placements.
            if (string.IsNullOrEmpty(this.ClassName))
            {
                this.chunk.Write(e.RawData, 0, e.RawData.Length);
                return;
            }

            //find the sprite id to replace
            if (e.Tag is DefineSprite ds)
            {
                // Until a PresenterSprite placement locks it, each DefineSprite overwrites id, so
                // the last sprite defined before the lock wins; sprites themselves are always
                // copied.
                if (this.lockId == false)
                { this.id = ds.CharacterID; }
                this.chunk.Write(e.RawData, 0, e.RawData.Length);
                return;
            }
            //find a top level sprite to use as the root symbol class
            var po = e.Tag as PlaceObject2;
            if (po != null)
            {
                // The name match ignores case, and only the first PresenterSprite placement sets
                // id.
                if (string.Compare(po.Name, "PresenterSprite", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (this.lockId == false)
                    {
                        this.id = po.CharacterID;
                        this.lockId = true;
                    }
                }
                // Every PlaceObject2, named or not, is left out of the chunk.
                return;
            }

            //we don't want to carry over a few certain tags
            switch (e.Tag)
            {
                // Frame endings, plain placements and background color are dropped; every other
                // tag type is copied as read.
                case End _:
                case PlaceObject _:
                case ShowFrame _:
                case SetBackgroundColor _:
                    break;
                default:
                    this.chunk.Write(e.RawData, 0, e.RawData.Length);
                    break;
            }
        }
    }
}
