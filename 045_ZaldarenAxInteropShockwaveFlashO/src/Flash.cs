/*
 * Static helpers around the Shockwave Flash ActiveX control and SWF files: they detect whether a
 * usable player is installed, render a hosted control into a bitmap, embed fonts, merge movies,
 * rewrite a movie's stage size, and add folders to the player's per-user trust list. Detection
 * runs IsInstalled, then GetVersion, then CheckFlashInstalled, and IsInstalledAndValid caches the
 * outcome. The file-producing operations share one lock object, so font embedding, merging and
 * resizing never overlap within the process. Most of them report success by checking that the
 * target file exists afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfGen;
using FontStyle = Zaldaren.SwfGen.FontStyle;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public static class Flash
    {
        /// <summary>
        /// Null until IsInstalledAndValid is first read; after that it holds the detection result
        /// for the rest of the process.
        /// </summary>
        private static bool? isInstalledAndValid;

        public static bool IsInstalledAndValid
        {
            get
            {
                if (isInstalledAndValid == null)
                    isInstalledAndValid = CheckFlashInstalled();

                return (bool)isInstalledAndValid;
            }
        }

        public static bool CheckFlashInstalled()
        {
            int version;

            // Requires a major version of at least 10. A 64-bit process where creating the COM
            // object fails gets version 6 from GetVersion, so it is rejected here.
            if ((IsInstalled == false) || (GetVersion(out version) == false) || (version < 10))
            {
                return false;
            };

            return true;
        }

        public static bool IsInstalled
        {
            get
            {
                bool installed;

                Type type = null;
                try
                {
                    // Tries the version-independent ProgID first. With throwOnError false, a
                    // missing registration gives null, and the catch also turns any other lookup
                    // failure into null.
                    type = Type.GetTypeFromProgID("ShockwaveFlash.ShockwaveFlash", false);
                }
                catch
                {
                    type = null;
                }

                if (type == null)
                {
                    // Falls back to versioned ProgIDs from 9 down to 6 and stops at the first one
                    // that resolves.
                    for (int version = 9; version >= 6; version--)
                    {
                        try
                        {
                            type = Type.GetTypeFromProgID("ShockwaveFlash.ShockwaveFlash." + version.ToString(), false);
                        }
                        catch
                        {
                            type = null;
                        }

                        if (type != null)
                            break;
                    }
                }

                installed = (type != null);

                // As a last check it tries to instantiate the COM class directly, and any
                // exception leaves installed false. Nothing is cached, so each read repeats all of
                // these lookups.
                if (!installed)
                {
                    try
                    {
                        new ShockwaveFlashEx();
                        installed = true;
                    }
                    catch { }
                }

                return installed;
            }
        }

        public static bool GetVersion(out int version)
        {
            version = 0;

            if (IsInstalled == false)
            {
                return false;
            }

            try
            {
                ShockwaveFlashEx flash = new ShockwaveFlashEx();
                try
                {
                    // The code treats the low four hex digits of FlashVersion as lesser parts and
                    // keeps the digits before them as the major version. For example, 0x000A0000
                    // formats as "A0000", the substring is "A", and the parsed version is 10.
                    version = flash.FlashVersion();
                    string versionString = version.ToString("X");
                    version = int.Parse(versionString.Substring(0, versionString.Length - 4), System.Globalization.NumberStyles.HexNumber);
                    return true;
                }
                finally
                {
                    flash = null;
                }
            }
            catch
            {
                // Any failure ends up here, including a value with four or fewer hex digits, where
                // Substring or Parse throws. A 64-bit process then reports success with version 6.
                if (IntPtr.Size == 8)
                {
                    version = 6;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Captures the control's whole area by passing its current width and height to the
        /// clip-rectangle overload.
        /// </summary>
        public static Bitmap Capture(System.Windows.Forms.AxHost flash, PixelFormat pixelFormat = PixelFormat.Format32bppArgb)
        {
            if (flash == null)
            {
                throw new ArgumentNullException("flash");
            }

            return Capture(flash, new Rectangle(0, 0, flash.Width, flash.Height), pixelFormat);
        }

        public static Bitmap Capture(System.Windows.Forms.AxHost flash, Rectangle clipRect, PixelFormat pixelFormat = PixelFormat.Format32bppArgb)
        {
            if (flash == null)
            {
                throw new ArgumentNullException("flash");
            }

            // A clip with zero width or zero height gives null instead of a bitmap, and
            // SWFInfo.GetThumbnail tests for that.
            if ((clipRect.Width == 0) || (clipRect.Height == 0))
            {
                return null;
            }

            var bitmap = new Bitmap(clipRect.Width, clipRect.Height, pixelFormat);

            using (var graphics = Graphics.FromImage(bitmap))
            {
                var hdc = graphics.GetHdc();
                try
                {
                    POINT point = new POINT(0, 0);
                    // Moves the logical origin to the clip's top-left corner, so that point lands
                    // on bitmap pixel (0,0). With clipRect (10,20,100,50), the bitmap is 100x50,
                    // the draw bounds below span (0,0)-(110,70), and only the region from (10,20)
                    // onward falls inside the bitmap.
                    gdi32.SetWindowOrgEx(hdc, clipRect.Left, clipRect.Top, ref point);

                    // GetOcx returns the underlying COM object, and the cast relies on it
                    // implementing IViewObject. Otherwise an InvalidCastException propagates after
                    // the DC has been released.
                    IViewObject flashViewObject = (IViewObject)flash.GetOcx();

                    // Have Flash draw into the device context.
                    COMRECT comRect = new COMRECT(0, 0, clipRect.Right, clipRect.Bottom);
                    flashViewObject.Draw(
                    dwDrawAspect: 1, // DVASPECT.DVASPECT_CONTENT
                    lindex: -1,
                    pvAspect: IntPtr.Zero,
                    ptd: null,
                    hdcTargetDev: flash.Handle,
                    hdcDraw: hdc,
                    lprcBounds: comRect,
                    lprcWBounds: null,
                    pfnContinue: IntPtr.Zero,
                    dwContinue: UIntPtr.Zero);
                }
                finally
                {
                    // The HDC must be released before the Graphics is disposed or the bitmap is
                    // used. Releasing it in finally keeps that true when Draw throws.
                    graphics.ReleaseHdc(hdc);
                }
            }
            return bitmap;
        }

        public static string GetLegalFileName(string fileName)
        {
            return FileHelper.MakeLegalFileName(fileName, "_");
        }

        /// <summary>
        /// Returns false for a missing file or when reading hits malformed bit data, and other
        /// exceptions propagate. The header values come from the SWFReader constructor, which
        /// receives info by ref.
        /// </summary>
        public static bool GetSWFInfo(ref SWFInfo info)
        {
            var filename = info.Filename;
            if (File.Exists(filename) == false)
            {
                return false;
            }

            try
            {
                new SWFReader(ref info);

                return true;
            }
            catch (BitStreamReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Convenience overload that discards any temp path chosen for an empty targetSWF.
        /// </summary>
        public static bool EmbedFonts(string sourceSWF, string targetSWF, List<FontDefinition> fonts)
        {
            return EmbedFonts(sourceSWF, ref targetSWF, fonts);
        }

        /// <summary>
        /// Builds one generator holding a definition for each character range, each HTML block and
        /// each text run of every font in the list. Only the Bold and Italic bits survive the style
        /// mapping; any other flags in FontDefinition.FontStyle are dropped.
        /// </summary>
        public static FontGenerator CreateFontGenerator(List<FontDefinition> fonts)
        {
            FontGenerator fg = new FontGenerator();
            fg.ClearFontDefinitions();

            foreach (FontDefinition fd in fonts)
            {
                FontStyle fs = FontStyle.Regular;
                if (((FontStyle)fd.FontStyle & FontStyle.Bold) > 0)
                {
                    fs |= FontStyle.Bold;
                }
                if (((FontStyle)fd.FontStyle & FontStyle.Italic) > 0)
                {
                    fs |= FontStyle.Italic;
                }

                if (fd.CharacterRanges != null)
                {
                    foreach (var range in fd.CharacterRanges)
                        fg.AddFontDefinition(fd.Name, fs, (Zaldaren.SwfGen.CharacterRange)range, null);
                }

                if (!string.IsNullOrEmpty(fd.Html))
                {
                    try
                    {
                        // Failures while parsing the HTML are ignored, so one bad entry does not
                        // stop the remaining fonts from being added.
                        fg.AddFontDefinitions(fd.Html, false, null);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Text must be non-null here, since Any on null throws.
                if (fd.Text.Any())
                {
                    fg.AddFontDefinition(fd.Name, fs, fd.Text, false, null, fd.AssetName);
                }
            }

            return fg;
        }

        /// <summary>
        /// Serialises every font-embedding, merge and resize call in this class. Monitor locks are
        /// re-entrant, so EmbedFont taking the lock again inside EmbedFonts(html) does not block.
        /// </summary>
        static readonly object lockobj = new object();

        /// <summary>
        /// An empty targetSWF is replaced by a new temp .swf path, and the caller gets that path
        /// back through the ref parameter.
        /// </summary>
        public static bool EmbedFonts(string sourceSWF, ref string targetSWF, List<FontDefinition> fonts)
        {
            if (fonts == null)
            {
                throw new ArgumentNullException("fonts");
            }

            lock (lockobj)
            {
                IFontGenerator fg = Flash.CreateFontGenerator(fonts);

                if (String.IsNullOrEmpty(targetSWF))
                {
                    targetSWF = PathHelper.GetTempFileName(".swf");
                }

                // FONT_START_ID is handed to the generator as its starting id.
                fg.EmbedFonts(sourceSWF, targetSWF, FontOutputOptions.FirstCharacterCode, FONT_START_ID);

                return File.Exists(targetSWF);
            }
        }

        /// <summary>
        /// Walks up from a text node to the nearest font element, noting any b and i ancestors on
        /// the way, then adds one definition for the text using the face attribute, or Arial when
        /// it is absent. Bold or italic tags above the font element are not seen, and text with no
        /// font ancestor adds nothing. For example, &lt;font
        /// face="Verdana"&gt;&lt;b&gt;Hi&lt;/b&gt;&lt;/font&gt; adds "Hi" as Verdana Bold.
        /// </summary>
        private static void EmbedFont(IFontGenerator fg, XmlNode node, string text)
        {
            lock (lockobj)
            {
                string fontName = "Arial";
                bool isBold = false;
                bool isItalic = false;

                XmlNode parent = node;
                while ((parent = parent.ParentNode) != null)
                {
                    if ((parent.NodeType == XmlNodeType.Element) || (parent.NodeType == XmlNodeType.EndElement))
                    {
                        if (parent.Name == "font")
                        {
                            XmlNode n = parent.Attributes.GetNamedItem("face");
                            if (n != null)
                            {
                                fontName = n.Value;
                            }

                            fg.AddFontDefinition(fontName, (isBold ? FontStyle.Bold : FontStyle.Regular) | (isItalic ? FontStyle.Italic : FontStyle.Regular), text, false, null, null);

                            return;
                        }
                        else if (parent.Name == "b")
                        {
                            isBold = true;
                        }
                        else if (parent.Name == "i")
                        {
                            isItalic = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first walk that hands each text node to EmbedFont. Text nodes have no children, so
        /// each text is added once.
        /// </summary>
        private static void ParseNode(IFontGenerator fg, XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Text)
                {
                    EmbedFont(fg, child, child.Value);
                }
                ParseNode(fg, child);
            }
        }

        /// <summary>
        /// Loads an HTML fragment as XML and embeds a definition for each text run found under font
        /// tags. Any exception, including invalid markup, returns false.
        /// </summary>
        public static bool EmbedFonts(string sourceSWF, ref string targetSWF, string html)
        {
            lock (lockobj)
            {
                IFontGenerator fg = new FontGenerator();
                try
                {
                    fg.ClearFontDefinitions();

                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the markup are not
                    // fetched.
                    doc.XmlResolver = null;
                    // Wrapping the fragment in an html root lets several top-level elements or
                    // bare text load as one document. The markup must still be well-formed XML.
                    doc.LoadXml("<html>" + html + "</html>");
                    ParseNode(fg, doc.DocumentElement);
                    doc = null;

                    if (string.IsNullOrEmpty(targetSWF))
                    {
                        targetSWF = PathHelper.GetTempFileName(".swf");
                    }

                    // An existing target is deleted first. If that fails, output goes to a fresh
                    // temp path, which is reported back through targetSWF.
                    if (File.Exists(targetSWF))
                    {
                        try
                        {
                            File.Delete(targetSWF);
                        }
                        catch
                        {
                            targetSWF = PathHelper.GetTempFileName(".swf");
                        }
                    }

                    fg.EmbedFonts(sourceSWF, targetSWF, FontOutputOptions.FirstCharacterCode, FONT_START_ID);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    fg = null;
                }
                return File.Exists(targetSWF);
            }
        }

        /// <summary>
        /// Starting id passed to every EmbedFonts call on a generator in this class.
        /// </summary>
        private const int FONT_START_ID = 10000;

        /// <summary>
        /// Smasher does the merge, and compression, width and height are forwarded to it as given.
        /// </summary>
        public static bool Smash(string targetSwf, string[] sourceSwfs, SwfCompression compression = SwfCompression.None,
            int width = 0, int height = 0)
        {
            if (targetSwf == null)
            {
                throw new ArgumentNullException("targetSwf");
            }
            if (sourceSwfs == null)
            {
                throw new ArgumentNullException("sourceSwfs");
            }

            lock (lockobj)
            {
                using (Smasher s = new Smasher())
                {
                    s.Smash(targetSwf, sourceSwfs, compression, width, height);

                    return File.Exists(targetSwf);
                }
            }
        }

        /// <summary>
        /// Copies the StringList into an array and uses the default compression and size.
        /// </summary>
        public static bool Smash(string targetSwf, StringList sourceSwfs)
        {
            if (targetSwf == null)
            {
                throw new ArgumentNullException("targetSwf");
            }
            if (sourceSwfs == null)
            {
                throw new ArgumentNullException("sourceSwfs");
            }

            string[] s = new string[sourceSwfs.Count];
            sourceSwfs.CopyTo(s, 0);
            return Smash(targetSwf, s);
        }

        /// <summary>
        /// Merges sourceSwf with componentSwf into targetSwf, then inserts a DoAction tag right
        /// after the header. The tag's bytecode pushes the name vLinkId and the value linkid and
        /// then runs SetVariable, which assigns linkid to that variable.
        /// </summary>
        public static bool Smash(string targetSwf, string sourceSwf, string componentSwf, string linkid)
        {
            if (targetSwf == null)
            {
                throw new ArgumentNullException("targetSwf");
            }
            if (sourceSwf == null)
            {
                throw new ArgumentNullException("sourceSwf");
            }
            if (componentSwf == null)
            {
                throw new ArgumentNullException("componentSwf");
            }

            Smash(targetSwf, new string[] { sourceSwf, componentSwf });

            using (NativeMemoryStream stream = new NativeMemoryStream())
            {
                DoAction doaction = new DoAction();
                ByteCodeGenerator bcg = doaction.GetActionBuilder().GetByteCodeGenerator();
                bcg.Emit(ActionCode.Push, PushType.String, "vLinkId");
                bcg.Emit(ActionCode.Push, PushType.String, linkid);
                bcg.Emit(ActionCode.SetVariable);

                // Serialises the tag into the memory stream, and Close completes the write before
                // the stream contents are inserted.
                BitStreamWriter bsw = new BitStreamWriter(stream);
                bsw.Write(doaction);
                bsw.Close();

                // Reloads the merged file, inserts the tag bytes directly after the header, and
                // overwrites targetSwf.
                SwfFile swf = new SwfFile(targetSwf);
                swf.InsertAfterHeader(stream);
                swf.SaveAs(targetSwf);
                return File.Exists(targetSwf);
            }
        }

        public static bool Smash(string targetSwf, string sourceSwf, string componentSwf)
        {
            // The linkage id defaults to the component's file name without its extension, so
            // C:\lib\Button.swf gives Button.
            return Smash(targetSwf, sourceSwf, componentSwf, Path.GetFileNameWithoutExtension(componentSwf));
        }

        public static bool Resize(string targetSwf, string sourceSwf, Size newSize, ResizeCallback callBack)
        {
            return Resize(targetSwf, sourceSwf, newSize, SwfCompression.None, callBack);
        }

        /// <summary>
        /// Rewrites the stage size in the header and, optionally, the compression signature.
        /// Nothing is written and false is returned when the header cannot be read, newSize is
        /// empty, or the size already matches.
        /// </summary>
        public static bool Resize(string targetSwf, string sourceSwf, Size newSize, SwfCompression compression, ResizeCallback callBack)
        {
            lock (lockobj)
            {
                SWFInfo info = new SWFInfo(sourceSwf);
                if (Flash.GetSWFInfo(ref info) && (!newSize.IsEmpty))
                {
                    // in twips?
                    newSize.Width *= 20;
                    newSize.Height *= 20;
                    // Sizes are compared in twips at 20 per pixel, so 550x400 pixels becomes
                    // 11000x8000.
                    if ((info.FrameSize.Width != newSize.Width) ||
                        (info.FrameSize.Height != newSize.Height))
                    {
                        // MovieSize changes only the size and keeps the FrameSize origin read from
                        // the file.
                        info.MovieSize = newSize;
                        SwfFile file = new SwfFile(sourceSwf);
                        file.Header.FrameSize = info.FrameSize;
                        if (compression != SwfCompression.None)
                            file.Header.Signature[0] = (compression == SwfCompression.Zlib ? (byte)'C' : (byte)'F');
                        // The callback can modify the parsed file after the new header is set and
                        // before it is saved.
                        if (callBack != null) callBack(file);
                        file.SaveAs(targetSwf);
                        return File.Exists(targetSwf);
                    }
                }
                return false;
            }
        }

        public static bool Resize(string targetSwf, string sourceSwf, Size newSize)
        {
            return Resize(targetSwf, sourceSwf, newSize, SwfCompression.None);
        }

        public static bool Resize(string targetSwf, string sourceSwf, Size newSize, SwfCompression compression)
        {
            return Resize(targetSwf, sourceSwf, newSize, compression, null);
        }

        public static bool Resize(string targetSwf, string sourceSwf, int width, int height)
        {
            return Resize(targetSwf, sourceSwf, width, height, SwfCompression.None);
        }

        public static bool Resize(string targetSwf, string sourceSwf, int width, int height, SwfCompression compression)
        {
            return Resize(targetSwf, sourceSwf, new Size(width, height), compression);
        }

        /// <summary>
        /// Overloads that take one file name resize it in place by using it as both source and
        /// target.
        /// </summary>
        public static bool Resize(string swfFileName, Size newSize, ResizeCallback callBack)
        {
            return Resize(swfFileName, newSize, SwfCompression.None, callBack);
        }

        public static bool Resize(string swfFileName, Size newSize, SwfCompression compression, ResizeCallback callBack)
        {
            return Resize(swfFileName, swfFileName, newSize, compression, callBack);
        }

        public static bool Resize(string swfFileName, Size newSize)
        {
            return Resize(swfFileName, newSize, SwfCompression.None);
        }

        public static bool Resize(string swfFileName, Size newSize, SwfCompression compression)
        {
            return Resize(swfFileName, swfFileName, newSize, compression);
        }

        public static bool Resize(string swfFileName, int width, int height)
        {
            return Resize(swfFileName, width, height, SwfCompression.None);
        }

        public static bool Resize(string swfFileName, int width, int height, SwfCompression compression)
        {
            return Resize(swfFileName, swfFileName, width, height, compression);
        }

        /// <summary>
        /// Last path for which Trust succeeded, so a repeated call skips the file I/O.
        /// </summary>
        private static string lastpathadded = string.Empty;

        /// <summary>
        /// Adds pathToTrust as a line in a per-user FlashPlayerTrust list file under the
        /// application-data folder, unless an existing line already covers it. Returns false for an
        /// empty path or a read or write failure, and otherwise whether the list file exists.
        /// </summary>
        public static bool Trust(string pathToTrust)
        {
            if (String.IsNullOrEmpty(pathToTrust))
            {
                return false;
            }

            if (lastpathadded == pathToTrust)
            {
                return true;
            }

            var trustFile = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Macromedia\Flash Player\#Security\FlashPlayerTrust\Zaldaren.txt");
            var trustFolder = Path.GetDirectoryName(trustFile);

            if (Directory.Exists(trustFolder) == false)
            {
                Directory.CreateDirectory(trustFolder);
            }

            bool add = true;
            if (File.Exists(trustFile))
            {
                try
                {
                    // Reads the file as UTF-16 with ReadWrite sharing, so another handle holding
                    // it open for writing does not block the read.
                    using (var sr = new StreamReader(File.Open(trustFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // A line matches when it is a case-insensitive prefix of the path, so
                            // an entry C:\Apps covers C:\Apps\movies\a.swf. Empty lines are
                            // skipped.
                            if ((line.Length > 0) && (pathToTrust.StartsWith(line, StringComparison.OrdinalIgnoreCase)))
                            {
                                add = false;
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    return false;
                }
            }

            if (add)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(trustFile, true, Encoding.Unicode))
                    {
                        // The newline goes before the path, so each append starts on its own line
                        // after whatever the file ended with. The file is written in UTF-16 to
                        // match the reader.
                        sw.Write(sw.NewLine + pathToTrust);
                    }
                }
                catch
                {
                    return false;
                }
            }

            // Cached only after the path is found or written.
            lastpathadded = pathToTrust;

            return File.Exists(trustFile);
        }
    }
}
