/*
 * Merges several SWF files into one stream. Smash reads each input twice, from last to first. The
 * first pass collects the character IDs of "__Packages" exports whose names a file handled earlier
 * already exported. The second pass copies each remaining tag's raw bytes into chunk. Each chunk
 * is rewrapped with its file's header, reparsed as SwfFile, remapped through one shared
 * SmashedSwfIDManager so IDs from different files don't collide, and appended. The header and
 * FileAttributes of files[0] frame the final output.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Display;
using FileAttributes = Zaldaren.SwfSource.Tags.Control.FileAttributes;

namespace Zaldaren.SwfGen;

public sealed class Smasher : IDisposable
{
    private SwfHeader? header;
    private Stream? chunk;
    private Hashtable globalAssets = new Hashtable();
    private SmashedSwfIDManager? idManager;
    private SwfReader? mainReader;
    private FileAttributes? attributes;
    private long firstTagOffset = -1;
    private ArrayList removeRefs;
    private bool main;
    private string currentFile;

    public void Dispose()
    {
        chunk?.Dispose();
        chunk = null;
    }

    public void Smash(string destination, string[] files, SwfCompression compression = SwfCompression.Default, int width = 0, int height = 0)
    {
        if (files == null)
        {
            throw new NullReferenceException("Files must be passed");
        }
        if (files.Length == 0)
        {
            throw new InvalidOperationException("Files must be passed");
        }

        // Capacity is pre-sized to the summed lengths of all input files.
        using var main = new NativeMemoryStream((uint)files.Sum(file => (int)new FileInfo(file).Length));
        // Have to scan each file twice, once to build required asset list,
        // Then, if the main library has been scanned, remove all export tags that have been scanned.
        idManager = new SmashedSwfIDManager();
        globalAssets = new Hashtable();
        SwfHeader? primaryFileHeader = null;
        // Iterate the files in reverse order
        for (var i = files.Length - 1; i >= 0; i--)
        {
            var file = files[i];
            // Clears the per-file ID table but keeps the counter, so each file's IDs map to fresh
            // numbers: if the first file handled maps source IDs 1 and 2 to 1 and 2, the next
            // file's ID 1 becomes 3.
            idManager.ResetStatics();
            currentFile = file;
            firstTagOffset = -1;
            // removeRefs is rebuilt before the first pass, because SwfReader_TagRead_ScanAssets
            // adds to it and SwfReader_TagRead filters by it.
            removeRefs = new ArrayList();
            using var stream = File.OpenRead(file);
            header = null;
            using var memoryStream = chunk = new NativeMemoryStream();
            var reader = mainReader = new SwfReader();
            reader.TagRead += SwfReader_TagRead_ScanAssets;
            var br = new BitStreamReader(stream);
            reader.Read(br, false, false);

            br.Align();
            // Rewinds so the same BitStreamReader reads the file again; the scan handler stays
            // subscribed for this second pass.
            stream.Position = 0;

            reader.HeaderRead += SwfReader_HeaderRead;
            reader.TagRead += SwfReader_TagRead;
            // Only files[0] counts as the main file, and it is the last one handled.
            this.main = i == 0;
            reader.Read(br, false, false);

            chunk.Position = 0;
            using var temp = new NativeMemoryStream((uint)chunk.Length);
            byte header0 = header.Signature[0];
            // In the SWF format 'F' marks an uncompressed file, which is the form SwfFile reparses
            // here. The original byte is put back afterwards because the final compression choice
            // reads it from files[0]'s header.
            header.Signature[0] = (byte)'F';
            SwfHeader.WriteSwf(temp, header, chunk);
            temp.Position = 0;

            var data = new SwfFile(temp);
            // restore it in future calls
            header.Signature[0] = header0;

            if (i == 0)
            {
                primaryFileHeader = header;
            }

            // Rewrites character IDs through the shared manager before the bytes join the merged
            // stream.
            data.RemapIDs(idManager);
            main.Write(data.Data, 0, data.Data.Length);
            chunk = null;
        }
        using var fs = File.Create(destination);
        if (width > 0 && height > 0)
        {
            // primaryFileHeader is set in the i == 0 iteration, which runs last. Sizes are
            // converted to twips at 20 per pixel, so 100 becomes 2000.
            var frameSize = primaryFileHeader.FrameSize;
            frameSize.Width = width * 20;
            frameSize.Height = height * 20;
            primaryFileHeader.FrameSize = frameSize;
        }
        if (compression == SwfCompression.Default)
        {
            // Default keeps the main file's own form, where a 'C' signature means compressed.
            compression = primaryFileHeader.Signature[0] == 'C' ? SwfCompression.Compressed : SwfCompression.Uncompressed;
        }
        if (compression == SwfCompression.Compressed)
        {
            SwfHeader.WriteSwfCompressed(fs, primaryFileHeader, attributes, main);
        }
        else
        {
            SwfHeader.WriteSwf(fs, primaryFileHeader, attributes, main);
        }
    }

    private void SwfReader_HeaderRead(object sender, SwfHeaderReadEventArgs e)
    {
        header = e.Header;
    }

    private void SwfReader_TagRead_ScanAssets(object sender, TagReadEventArgs e)
    {
        if (e.Tag is ExportAssets assets)
        {
            // check for duplicates
            foreach (Asset asset in assets.Assets)
            {
                // Only "__Packages" names already recorded in globalAssets are dropped. Since
                // globalAssets fills from the last file forward, the export in the higher-indexed
                // file is the one kept.
                if (asset.Name.StartsWith("__Packages") && globalAssets.ContainsKey(asset.Name))
                {
                    removeRefs.Add(asset.CharacterID);
                }
            }
        }
    }

    private void SwfReader_TagRead(object sender, TagReadEventArgs e)
    {
        if (firstTagOffset == -1)
        {
            firstTagOffset = e.Position;
        }

        // Drops any tag that references a removed character ID before every other rule, the main
        // file included.
        if (e.ReferencedIDs.Any(id => removeRefs.Contains(id)))
        {
            return;
        }

        // Some things are only really important in the main file, ignore stuff in all of the other smaller mini icon SWFs
        if (!main && ((e.Tag is End && sender == mainReader)
                      || e.Tag is SetBackgroundColor
                      || e.Tag is FileAttributes
                      || (e.Tag is ShowFrame && sender == mainReader)))
        {
            // For non-main files, End and ShowFrame are skipped when raised by the current file's
            // reader, and SetBackgroundColor and FileAttributes are skipped always.
            return;
        }
        // Grab main frame attributes, if found, from the main file
        if (main && e.Tag is FileAttributes attributesTag)
        {
            // The main file's FileAttributes is held back from chunk and passed to WriteSwf at the
            // end instead.
            attributes = attributesTag;
            return;
        }
        if (e.Tag is ExportAssets exports)
        {
            for (var index = 0; index < exports.Assets.Count; index++)
            {
                var asset = exports.Assets[index];
                if (!globalAssets.ContainsKey(asset.Name))
                {
                    // The first name seen wins and remembers the file that exported it.
                    globalAssets.Add(asset.Name, currentFile);
                }
            }
            chunk!.Write(e.RawData, 0, e.RawData.Length);
        }
        else
        {
            chunk!.Write(e.RawData, 0, e.RawData.Length);
        }
    }

    private sealed class SmashedSwfIDManager : IDManager
    {
        private readonly Hashtable staticMapped = new Hashtable();

        public void ResetStatics()
        {
            staticMapped.Clear();
        }

        /// <summary>
        /// New source IDs get the next counter value, which is kept in staticMapped so later
        /// lookups of the same source ID return it.
        /// </summary>
        public override ushort GetNextID(ushort sourceID)
        {
            if (!staticMapped.ContainsKey(sourceID))
            {
                // The counter starts at 1 and keeps growing across files, because ResetStatics
                // clears only the table.
                staticMapped[sourceID] = (ushort)i++;
            }
            return (ushort)staticMapped[sourceID];
        }

        private int i = 1;
    }
}
