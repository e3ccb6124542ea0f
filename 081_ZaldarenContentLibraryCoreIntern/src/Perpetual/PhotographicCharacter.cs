/*
 * Reads a photographic character package: a zip archive, opened with a password, whose first CSV
 * entry describes the images and whose image entries each hold deflated JPEG bytes plus a separate
 * alpha plane. Open and Close share a lock-guarded reference count, so nested OpenRead scopes
 * reuse one ZipFile instead of reopening the file. Metadata is parsed from the CSV on first use
 * and cached, and the crop, expression and pose lookups all filter that cached list. Image
 * requests map a metadata item to a zip entry, read it through JpegData.FromStream with a Cryptor,
 * and rebuild a 32-bit bitmap that the Render methods encode as PNG streams. Name, id, url and the
 * other catalogue fields forward to the ICharacterMeta given at construction.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.IntelPrimitives.Interop;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
    /// <summary>
    /// One object serves as character, renderer and package metadata at once. Several interface
    /// members throw NotSupportedException, so callers rely on the image and metadata members
    /// implemented here.
    /// </summary>
    internal sealed class PhotographicCharacter : DisposableBase, IComparable<PhotographicCharacter>, Zaldaren.ThreeSixty.Model.IPhotographicCharacter, ICharacter, IEquatable<ICharacter>, IPhotographicCharacterRenderer, IPhotographicCharacterMeta, ICharacterMeta, IContentLibraryPackageMeta, IPackageMeta, IEquatable<IPackageMeta>, IContentLibraryPackageMetaReference, IEquatable<IContentLibraryPackageMeta>, IEquatable<ICharacterMeta>
    {
        /// <summary>
        /// Guards _opencount and _zfile in Open and Close. It is separate from the lock(this) used
        /// by the Metadata cache, so the two locks nest in the order metadata first, then open.
        /// </summary>
        private readonly object _openlock = new object();
        /// <summary>
        /// Supplies the identity and catalogue values that the forwarding properties below return.
        /// It is stored as given, with no null check.
        /// </summary>
        private readonly ICharacterMeta characterMeta;
        public IContentLibraryPackageMeta PackageReference => this;
        public string Filename { get; private set; }
        public string Name => characterMeta.Name;
        public string Id => characterMeta.Id;
        /// <summary>
        /// Parsed once on first access and cached. FindAll and GetCrops return new lists, but this
        /// property hands out the cached list itself.
        /// </summary>
        public List<PhotographicCharacterMetaItem> Metadata
        {
            get
            {
                lock (this)
                {
                    // GetMetadata opens the archive through OpenRead, which takes _openlock while
                    // this lock is still held.
                    if (_metadata == null) _metadata = GetMetadata();
                    return _metadata;
                }
            }
        }
        /// <summary>
        /// Checks only that the file exists. The archive itself stays closed until Open is called.
        /// </summary>
        public PhotographicCharacter(string fileName, ICharacterMeta characterMeta)
        {
            this.characterMeta = characterMeta;
            if (fileName == null) throw new ArgumentNullException(nameof(fileName));
            if (!File.Exists(fileName)) throw new FileNotFoundException(nameof(fileName));
            var textInfo = Zaldaren.Translation.CultureInfoFactory.GetCultureInfo("en-US", false).TextInfo;
            Filename = fileName;
        }
        /// <summary>
        /// Reference-counted: only the call that takes the count from 0 to 1 opens the file, and
        /// later calls just increment it. Every Open needs a matching Close.
        /// </summary>
        public void Open()
        {
            lock (_openlock)
            {
                _opencount++;
                if (_opencount == 1)
                {
                    // Covers the case where the count says closed while an archive object is still
                    // held.
                    if (_zfile != null) throw new InvalidOperationException("The character file is already open.");
                    try
                    {
                        // The file is opened read-only with FileShare.ReadWrite, so other handles
                        // on the same file are not blocked. The stream goes straight to the
                        // ZipFile and is not kept anywhere else.
                        _zfile = new ICSharpCode.SharpZipLib.Zip.ZipFile(File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    }
                    catch
                    {
                        // Rolling the count back on failure means the next Open tries to open the
                        // file again, instead of counting it as already open.
                        _opencount--;
                        throw;
                    }
                    // The password is set before any entry is read, because every later read from
                    // the archive depends on it.
                    _zfile.Password = pwd;
                }
            }
        }
        /// <summary>
        /// Surplus Close calls hold the count at zero without error. Only the call that brings the
        /// count from 1 to 0 releases the archive.
        /// </summary>
        public void Close()
        {
            lock (_openlock)
            {
                _opencount--;
                if (_opencount < 0) _opencount = 0;
                else if (_opencount == 0)
                {
                    if (_zfile == null) throw new InvalidOperationException("The character file is already closed.");
                    if (_zfile != null)
                    {
                        _zfile.Close();
                        _zfile = null;
                    }
                }
            }
        }
        /// <summary>
        /// Exact, case-sensitive match on FullPath. Returns null when no item matches.
        /// </summary>
        public PhotographicCharacterMetaItem GetMetadata(string fullPath)
        {
            return Metadata.Find(item => item.FullPath == fullPath);
        }
        /// <summary>
        /// Narrows the items step by step. It keeps the items in the crop, then those whose
        /// Expression matches exactly, then tries an exact case-insensitive pose, then a pose
        /// prefix, and finally falls back to the first item with that expression. If no expression
        /// matches, it tries a pose prefix across the whole crop, then the crop's first item. For
        /// example, pose "looking" finds "Looking at camera, hands on hips".
        /// </summary>
        public PhotographicCharacterMetaItem GetMetadata(string crop, string expression, string pose)
        {
            var crops = GetCrops(crop);
            // The crop must have at least one item, or this index throws
            // ArgumentOutOfRangeException.
            var result = crops[0];
            var sameExpression = crops.FindAll(item => item.Expression == expression);
            if (sameExpression.Count > 0)
            {
                result = sameExpression[0];
                // pose must not be null. It is lowered once here so each comparison below is
                // ordinal on lowercase text.
                pose = pose.ToLowerInvariant();
                var poseMatches = sameExpression.FindAll(item => item.Pose.ToLowerInvariant() == pose);
                if (poseMatches.Count > 0) return poseMatches[0];
                poseMatches = sameExpression.FindAll(item => item.Pose.ToLowerInvariant().StartsWith(pose, StringComparison.Ordinal));
                if (poseMatches.Count > 0) return poseMatches[0];
                return result;
            }

            var posePrefixMatches = crops.FindAll(item => item.Pose.ToLowerInvariant().StartsWith(pose.ToLowerInvariant(), StringComparison.Ordinal));
            if (posePrefixMatches.Count > 0) return posePrefixMatches[0];
            return result;
        }

        /// <summary>
        /// Lowercases the text, strips every period and capitalises the first character. For
        /// example, "LOOKING AT CAMERA." becomes "Looking at camera". Null and empty strings are
        /// returned unchanged.
        /// </summary>
        private static string ChangeCase(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                s = s.ToLowerInvariant();
                s = s.Replace(".", "");
                s = char.ToUpper(s[0]) + s.Substring(1);
            }
            return s;
        }

        /// <summary>
        /// Scans the archive's file entries for the first one ending in ".csv" and builds one item
        /// per data row. The header row is skipped by its first field. Rows whose image file is not
        /// in the archive are dropped.
        /// </summary>
        private List<PhotographicCharacterMetaItem> GetMetadata()
        {
            var list = new List<PhotographicCharacterMetaItem>();
            using (new OpenRead(this))
            {
                foreach (ZipEntry item in _zfile)
                {
                    if (item.IsFile && item.Name.ToLowerInvariant().EndsWith(".csv", StringComparison.Ordinal))
                    {
                        using (var streamReader = new StreamReader(_zfile.GetInputStream(item)))
                        {
                            while (!streamReader.EndOfStream)
                            {
                                // The plain comma split drops empty fields, so later values shift
                                // left. Positions 0 to 7 are fixed fields, the last field is the
                                // cropping, and everything in between is the pose.
                                var array = streamReader.ReadLine().Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                var fileName = array[0];
                                if (fileName.ToUpperInvariant() != "FILENAME")
                                {
                                    var photographicCharacterMetaItem = new PhotographicCharacterMetaItem();
                                    photographicCharacterMetaItem.Filename = fileName;
                                    photographicCharacterMetaItem.Model = array[1];
                                    photographicCharacterMetaItem.Sex = array[2];
                                    photographicCharacterMetaItem.Age = array[3];
                                    photographicCharacterMetaItem.Ethnicity = array[4];
                                    var expression = array[5];
                                    // The "(Default)" prefix is 9 characters long. It flags the
                                    // item as the default and is removed, so "(Default) Neutral"
                                    // becomes "Neutral".
                                    if (expression.StartsWith("(Default)", StringComparison.OrdinalIgnoreCase))
                                    {
                                        photographicCharacterMetaItem.Default = true;
                                        expression = expression.Remove(0, 9).Trim();
                                    }
                                    photographicCharacterMetaItem.Expression = ChangeCase(expression);
                                    photographicCharacterMetaItem.Clothing = array[6];
                                    // A props value of "n" or "N" is stored as an empty string.
                                    photographicCharacterMetaItem.Props = array[7].ToLowerInvariant() == "n" ? string.Empty : array[7];
                                    var pose = string.Empty;
                                    // Rejoins the pose fields that the split broke apart at
                                    // commas. For example, the fields "\"Looking up" and
                                    // "smiling\"" become "\"Looking up, smiling\"" before the
                                    // quotes are handled.
                                    for (var i = 8; i < array.Length - 1; i++)
                                    {
                                        if (!string.IsNullOrEmpty(pose)) pose += ", ";
                                        pose += array[i];
                                    }
                                    if (!string.IsNullOrEmpty(pose))
                                    {
                                        // Follows CSV quoting: doubled quotes collapse to one,
                                        // then a single pair of surrounding quotes is removed.
                                        pose = pose.Replace("\"\"", "\"");
                                        if (pose.StartsWith("\"", StringComparison.Ordinal) && pose.EndsWith("\"", StringComparison.Ordinal)) pose = pose.Substring(1, pose.Length - 2);
                                    }
                                    photographicCharacterMetaItem.Pose = ChangeCase(pose);
                                    photographicCharacterMetaItem.Cropping = array[array.Length - 1];
                                    photographicCharacterMetaItem.FullPath = fileName;
                                    // Entry names are matched case-insensitively. FindEntry
                                    // returns -1 for a missing file, which filters that row out.
                                    if (_zfile.FindEntry(fileName, true) >= 0) list.Add(photographicCharacterMetaItem);
                                }
                            }
                            // Stops after the first CSV entry, so any other CSV files in the
                            // archive are ignored.
                            break;
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Matches Cropping exactly and case-sensitively. The result is a new list, sorted with the
        /// item type's default comparer, so sorting never reorders the cache. The selection methods
        /// that take "the first" item depend on this order.
        /// </summary>
        public List<PhotographicCharacterMetaItem> GetCrops(string crop)
        {
            var list = Metadata.FindAll(item => item.Cropping == crop);
            list.Sort();
            return list;
        }
        /// <summary>
        /// Tries the exact entry name first. If that fails, it takes the first entry in archive
        /// order whose name ends with fullPath, ignoring case. Returns null when no entry is found,
        /// or when the entry lacks the JpegData marker.
        /// </summary>
        public static global::System.Drawing.Image GetImage(ZipFile zfile, string fullPath)
        {
            if (zfile == null) throw new ArgumentNullException("zfile");
            if (string.IsNullOrEmpty(fullPath)) throw new ArgumentNullException("fullPath");
            var zipEntry = zfile.GetEntry(fullPath);
            if (zipEntry == null)
            {
                fullPath = fullPath.ToLowerInvariant();
                foreach (ZipEntry item in zfile)
                {
                    if (item.Name.EndsWith(fullPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        zipEntry = item;
                        break;
                    }
                }
            }
            if (zipEntry != null)
            {
                using (var stream = zfile.GetInputStream(zipEntry))
                {
                    // A new Cryptor is built for each image, so the key derivation runs once per
                    // call.
                    return JpegData.FromStream(new Cryptor(), stream)?.ToBitmap();
                }
            }
            return null;
        }
        public global::System.Drawing.Image GetImage(PhotographicCharacterMetaItem metaItem)
        {
            if (metaItem == null) throw new ArgumentNullException("metaItem");
            var fullPath = metaItem.FullPath;
            return GetImage(fullPath);
        }
        /// <summary>
        /// OpenRead makes this work whether or not the caller already holds the archive open, and
        /// nested calls share the same ZipFile.
        /// </summary>
        public global::System.Drawing.Image GetImage(string fullPath)
        {
            using (new OpenRead(this))
            {
                return GetImage(_zfile, fullPath);
            }
        }
        public global::System.Drawing.Image GetImage(string fullPath, Zaldaren.ThreeSixty.Model.CropType cropType)
        {
            // fullPath must equal some item's FullPath exactly, or First throws
            // InvalidOperationException. That item's file name is then used to find the matching
            // shot in the crop named by cropType.
            return GetImage(GetCrop(cropType.ToString(), Metadata.First(item => item.FullPath.Equals(fullPath, StringComparison.Ordinal))).FullPath);
        }
        /// <summary>
        /// An item flagged "(Default)" in the CSV wins. Otherwise the method picks a Neutral item
        /// looking at the camera. If that item's pose does not start with that phrase, it retries
        /// with Positive and "looking at the camera" and returns that result whether it matches or
        /// not.
        /// </summary>
        public PhotographicCharacterMetaItem GetDefaultCrop(string crop)
        {
            var photographicCharacterMetaItem = GetCrops(crop).Find(item => item.Default);
            if (photographicCharacterMetaItem == null)
            {
                // The expression check is case-sensitive. ChangeCase capitalises parsed values, so
                // "Neutral" matches them.
                photographicCharacterMetaItem = GetMetadata(crop, "Neutral", "looking at camera");
                if (!photographicCharacterMetaItem.Pose.ToLowerInvariant().StartsWith("looking at camera", StringComparison.Ordinal)) photographicCharacterMetaItem = GetMetadata(crop, "Positive", "looking at the camera");
            }
            return photographicCharacterMetaItem;
        }
        /// <summary>
        /// Drops the last character of the file name and returns the first item in the target crop
        /// whose file name starts with what remains, ignoring case. For example, "Shot07A" gives
        /// the prefix "shot07", which matches "Shot07B". If nothing matches, it falls back to that
        /// crop's default.
        /// </summary>
        public PhotographicCharacterMetaItem GetCrop(string crop, PhotographicCharacterMetaItem defaultCrop)
        {
            if (defaultCrop == null) throw new ArgumentNullException("defaultCrop");
            var name = defaultCrop.Filename;
            name = name.Remove(name.Length - 1, 1);
            name = name.ToLowerInvariant();
            var list = GetCrops(crop).FindAll(item => item.Filename.ToLowerInvariant().StartsWith(name, StringComparison.Ordinal));
            if (list.Count > 0) return list[0];
            return GetDefaultCrop(crop);
        }
        public PhotographicCharacterMetaItem FindCrop(string cropping, string pose)
        {
            // Whole-string pose match, ignoring case. Returns null when no item matches.
            var list = GetCrops(cropping).FindAll(item => string.Compare(item.Pose, pose, StringComparison.OrdinalIgnoreCase) == 0);
            if (list.Count > 0) return list[0];
            return null;
        }
        /// <summary>
        /// Uses the default Headshot item. The outer OpenRead keeps the archive open across
        /// GetDefaultCrop and GetImage, so the file is opened only once.
        /// </summary>
        public global::System.Drawing.Image GetThumbnail(int preferredSize)
        {
            using (new OpenRead(this))
            {
                var defaultCrop = GetDefaultCrop("Headshot");
                using (var image = GetImage(defaultCrop.FullPath)) return image.GetThumbnailImage(preferredSize);
            }
        }
        private static string ReverseString(string s)
        {
            var array = s.ToCharArray();
            Array.Reverse(array);
            return new string(array);
        }
        /// <summary>
        /// Returns the file entry whose name shares the longest case-insensitive suffix with
        /// fullPath, or fullPath itself if no name shares even the last character. Ties keep the
        /// earliest entry. For example, for "faces/Img01.jpg", "a/img01.jpg" scores 10 and
        /// "b/img02.jpg" scores 4, so "a/img01.jpg" is returned.
        /// </summary>
        public string FindEntryByName(string fullPath)
        {
            using (new OpenRead(this))
            {
                var bestLength = 0;
                var bestName = fullPath;
                var reversedPath = ReverseString(fullPath).ToLowerInvariant();
                foreach (ZipEntry item in _zfile)
                {
                    if (item.IsFile)
                    {
                        var reversedName = ReverseString(item.Name).ToLowerInvariant();
                        var i = 0;
                        // The empty body is intended. The loop only counts how many matching
                        // characters the two reversed strings share from the start.
                        for (; reversedPath.Length > i && reversedName.Length > i && reversedPath[i] == reversedName[i]; i++)
                        {
                        }
                        if (i > bestLength)
                        {
                            bestLength = i;
                            bestName = item.Name;
                        }
                    }
                }
                return bestName;
            }
        }
        int IComparable<PhotographicCharacter>.CompareTo(PhotographicCharacter other)
        {
            // Orders characters by Name, ordinal and case-insensitive. A null argument throws
            // instead of sorting first.
            if (other == null) throw new ArgumentNullException(nameof(other));
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
        protected override void DisposeManagedResources()
        {
            // Releases the archive regardless of how many Open calls are still outstanding.
            if (_zfile != null)
            {
                _zfile.Close();
                _zfile = null;
            }
        }
        protected override void DisposeUnmanagedResources()
        {
        }
        /// <summary>
        /// characterId is not used. poseId must be a metadata FullPath, which is the Id that the
        /// Poses members hand out. The caller owns the returned PNG stream.
        /// </summary>
        public global::System.IO.Stream Render(string characterId, string poseId, Zaldaren.ThreeSixty.Model.CropType cropType)
        {
            var stream = new MemoryStream();
            using (var image = GetImage(poseId, cropType))
            {
                image.Save(stream, ImageFormat.Png);
            }
            // The stream is rewound so the caller reads the PNG from its first byte.
            stream.Position = 0L;
            return stream;
        }
        /// <summary>
        /// The source image and the resized bitmap are both disposed once the PNG is written. Only
        /// the memory stream, positioned at 0, outlives the call.
        /// </summary>
        public global::System.IO.Stream RenderBitmap(string characterId, string poseId, Zaldaren.ThreeSixty.Model.CropType cropType, int contentDimensionPixels)
        {
            using (var image = GetImage(poseId, cropType))
            using (var bitmap = image.Resize(contentDimensionPixels, InterpolationMode.HighQualityBicubic))
            {
                var stream = new MemoryStream();
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return stream;
            }
        }
        public CharacterType CharacterType => CharacterType.Photographic;
        public bool Equals(ICharacter other)
        {
            throw new NotSupportedException();
        }
        public bool IsPackageValid => true;
        IDisposable ICharacter.OpenRead()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The query is built once and cached, but it is deferred. Every enumeration re-reads
        /// Metadata and creates new pose objects. The crop name here is compared ignoring case.
        /// </summary>
        public IEnumerable<IPhotographicCharacterPose> Poses
        {
            get
            {

                if (poses != null)
                    return poses;
                poses = from item in Metadata
                        where item.Cropping.Equals(CropType.Full.ToString(), StringComparison.OrdinalIgnoreCase)
                        select MetaItemToPose(item);
                return poses;
            }
        }

        /// <summary>
        /// Id and Path both carry the FullPath, so a pose's Id can be passed directly as poseId to
        /// the Render methods.
        /// </summary>
        private static PhotographicCharacterPose MetaItemToPose(PhotographicCharacterMetaItem item) => new PhotographicCharacterPose
        {
            Id = item.FullPath,
            Path = item.FullPath,
        };

        /// <summary>
        /// Computed again on every access, with no caching.
        /// </summary>
        public IPhotographicCharacterPose DefaultPose => MetaItemToPose(GetDefaultCrop(CropType.Full.ToString()));

        public System.IO.Stream GetStream(Zaldaren.ThreeSixty.Model.IPhotographicCharacterPose pose)
        {
            throw new NotSupportedException();
        }

        public Stream GetThumbnailStream(IPhotographicCharacterPose pose)
        {
            throw new NotSupportedException();
        }

        public global::System.IO.Stream RenderThumbnail(string characterId, string poseId, Zaldaren.ThreeSixty.Model.CropType cropType)
        {
            // The pixel size comes from the crop type, so each thumbnail kind has its own bound.
            return RenderBitmap(characterId, poseId, cropType, cropType.GetMaxThumbnailDimension());
        }

        /// <summary>
        /// These catalogue values come straight from the wrapped meta object, not from the archive.
        /// </summary>
        public Uri Url => characterMeta.Url;

        public IEnumerable<IFilterValueReference> FilterValues => characterMeta.FilterValues;

        public IPackage Package => characterMeta.Package;

        public DateTimeOffset PublishedAt => characterMeta.PublishedAt;

        /// <summary>
        /// Equality is decided by the wrapped meta object, so two characters compare equal exactly
        /// when their metas do.
        /// </summary>
        public bool Equals(Zaldaren.ThreeSixty.Model.IPackageMeta other) => characterMeta.Equals(other);

        public bool Equals(IContentLibraryPackageMeta other) => characterMeta.Equals(other);

        public bool Equals(ICharacterMeta other) => characterMeta.Equals(other);

        public IDictionary<Zaldaren.ThreeSixty.Model.CropType, Zaldaren.ThreeSixty.Model.IApiAsset> Thumbnails => characterMeta.Thumbnails;

        public bool IsAvailableInTrial => throw new NotSupportedException();

        public bool AutoInstall => characterMeta.AutoInstall;
        /// <summary>
        /// Unlike Poses above, this compares the crop name "Full" case-sensitively and builds
        /// PhotographicCharacterPoseMeta objects.
        /// </summary>
        IEnumerable<IPhotographicCharacterPoseMeta> IPhotographicCharacterMeta.Poses => from metaItem in Metadata where metaItem.Cropping == "Full" select new PhotographicCharacterPoseMeta(metaItem);

        /// <summary>
        /// Pairs Open in the constructor with Close in Dispose, so a using block keeps the archive
        /// open for exactly its own scope.
        /// </summary>
        private struct OpenRead : IDisposable
        {
            readonly PhotographicCharacter _c;
            internal OpenRead(PhotographicCharacter c)
            {
                _c = c;
                _c.Open();
            }
            void IDisposable.Dispose()
            {
                _c.Close();
            }
        }

        /// <summary>
        /// Cache behind the Metadata property. It stays null until the first access.
        /// </summary>
        private List<PhotographicCharacterMetaItem> _metadata;
        /// <summary>
        /// Non-null only between the first Open and the last Close, or until Dispose.
        /// </summary>
        private ZipFile _zfile;
        /// <summary>
        /// Number of outstanding Open calls. Updated only under _openlock.
        /// </summary>
        private int _opencount;
        /// <summary>
        /// Used both as the zip password and as the Cryptor's key-derivation input.
        /// </summary>
        private const string pwd = "<package-password>";
        /// <summary>
        /// Cache for Poses, filled on first access.
        /// </summary>
        private IEnumerable<IPhotographicCharacterPose> poses;

        /// <summary>
        /// One image as JPEG bytes plus one alpha byte per pixel. The stored form is a zlib-wrapped
        /// deflate stream holding the marker bytes 255 and 170, a little-endian int32 alpha length,
        /// the alpha bytes, a little-endian int32 data length and the encrypted JPEG bytes.
        /// </summary>
        private sealed class JpegData
        {
            public byte[] Data { get; private set; }
            public int DataSize => Data?.Length ?? 0;
            public byte[] Alpha { get; private set; }
            public int AlphaSize => Alpha?.Length ?? 0;
            private JpegData()
            {
            }
            /// <summary>
            /// Decodes the JPEG and copies its three colour bytes into each 4-byte pixel of a new
            /// Format32bppPArgb bitmap, leaving the fourth byte free. It then writes the alpha
            /// plane into that fourth byte. The alpha plane is read row by row with a stride equal
            /// to the width. The caller owns the returned bitmap.
            /// </summary>
            public unsafe Bitmap ToBitmap()
            {
                using (Bitmap bitmap = new Bitmap(new MemoryStream(Data)))
                {
                    Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    // The long cast keeps width times height from overflowing int. A 640×480 image
                    // needs at least 307200 alpha bytes.
                    if (Alpha == null || Alpha.Length < (long)rect.Width * rect.Height) throw new InvalidDataException("The transparency data does not match the image dimensions.");
                    Bitmap argbBitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppPArgb);
                    argbBitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                    BitmapData bitmapData = argbBitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                    try
                    {
                        byte* destPtr = (byte*)(void*)bitmapData.Scan0;
                        BitmapData bitmapData2 = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                        try
                        {
                            byte* sourcePtr = (byte*)(void*)bitmapData2.Scan0;
                            IntelPerformancePrimitives.ippiCopy_8u_C3AC4R(sourcePtr, bitmapData2.Stride, destPtr, bitmapData.Stride, new IppiSize(rect.Width, rect.Height));
                        }
                        finally
                        {
                            bitmap.UnlockBits(bitmapData2);
                        }
                        // Moves the pointer to the alpha byte of the first pixel, so the
                        // single-channel copy lands on every fourth byte.
                        destPtr += 3;
                        fixed (byte* src = Alpha)
                        {
                            IntelPerformancePrimitives.ippiCopy_8u_C1C4R(src, bitmapData.Width, destPtr, bitmapData.Stride, new IppiSize(bitmapData.Width, bitmapData.Height));
                        }
                    }
                    finally
                    {
                        argbBitmap.UnlockBits(bitmapData);
                    }
                    return argbBitmap;
                }
            }
            public static JpegData FromBitmap(Bitmap sourceBitmap, int quality = 75)
            {
                if (sourceBitmap == null) throw new ArgumentNullException("sourceBitmap");
                // With maxSize equal to the larger side, nothing is scaled down. The image is only
                // redrawn when its pixel format differs.
                return FromBitmap(sourceBitmap, quality, Math.Max(sourceBitmap.Width, sourceBitmap.Height));
            }
            /// <summary>
            /// Encodes the bitmap as JPEG at the given quality, then extracts each pixel's alpha
            /// byte into a tightly packed array. Any intermediate bitmap is disposed at the end,
            /// but the caller's bitmap never is.
            /// </summary>
            public unsafe static JpegData FromBitmap(Bitmap sourceBitmap, int quality, int maxSize)
            {
                if (sourceBitmap == null) throw new ArgumentNullException("sourceBitmap");
                Bitmap bitmap = sourceBitmap;
                try
                {
                    if (bitmap.PixelFormat != PixelFormat.Format32bppPArgb || bitmap.Width > maxSize || bitmap.Height > maxSize)
                    {
                        var width = (float)bitmap.Width;
                        var height = (float)bitmap.Height;
                        if (width > maxSize || height > maxSize)
                        {
                            // Sources that are not premultiplied or exceed maxSize are redrawn,
                            // and they are scaled to fit within maxSize with the aspect ratio
                            // kept. For example, 2000 × 1000 with a maxSize of 500 gives a factor
                            // of 0.25 and a 500 × 250 result.
                            float num = Math.Min(maxSize / width, maxSize / height);
                            width *= num;
                            height *= num;
                        }
                        // Scaled sizes are truncated, so 333.3 becomes 333. When no scaling
                        // happened, the size is the same as the source.
                        bitmap = new Bitmap((int)width, (int)height, PixelFormat.Format32bppPArgb);
                        bitmap.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.DrawImage(sourceBitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height), GraphicsUnit.Pixel);
                        }
                    }
                    JpegData result = new JpegData();
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        bitmap.SaveAsJpg(memoryStream, quality);
                        result.Data = memoryStream.ToArray();
                    }
                    // One byte per pixel, with no row padding, which matches the stride that
                    // ToBitmap assumes.
                    result.Alpha = new byte[bitmap.Width * bitmap.Height];
                    BitmapData bitmapData = bitmap.LockBits(new Rectangle(new Point(0, 0), bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    try
                    {
                        byte* src = (byte*)(void*)bitmapData.Scan0;
                        // The fourth byte of each 32-bit pixel is alpha, so the copy starts 3
                        // bytes in.
                        src += 3;
                        fixed (byte* dst = result.Alpha)
                        {
                            IntelPerformancePrimitives.ippiCopy_8u_C4C1R(src, bitmapData.Stride, dst, bitmapData.Width, new IppiSize(bitmapData.Width, bitmapData.Height));
                        }
                    }
                    finally
                    {
                        bitmap.UnlockBits(bitmapData);
                    }
                    return result;
                }
                finally
                {
                    // Disposes only the bitmap created for redrawing.
                    if (bitmap != null && bitmap != sourceBitmap)
                    {
                        bitmap.Dispose();
                    }
                }
            }
            public static JpegData FromFile(ICryptor cryptor, string fileName)
            {
                // The file is read-only and shared, so it can be read while other handles keep it
                // open.
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return FromStream(cryptor, stream);
                }
            }
            private static int ReadInt32(Stream stream)
            {
                // Reads exactly 4 bytes and decodes them little-endian, matching the byte order
                // Save writes.
                Span<byte> buffer = stackalloc byte[4];
                StreamExtensions.ReadExactly(stream, buffer);
                return System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(buffer);
            }
            /// <summary>
            /// Inflates the stream, checks the two marker bytes, then reads the length-prefixed
            /// alpha plane and the encrypted JPEG bytes. Only the JPEG bytes go through
            /// cryptor.Decrypt. The alpha bytes are stored as read.
            /// </summary>
            public static JpegData FromStream(ICryptor cryptor, Stream stream)
            {
                var result = new JpegData();
                var inflater = new ICSharpCode.SharpZipLib.Zip.Compression.Inflater();
                using (var inflaterInputStream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(stream, inflater))
                {
                    // A stream without the marker is not in this format, so the method returns
                    // null instead of throwing.
                    if (inflaterInputStream.ReadByte() != 255 || inflaterInputStream.ReadByte() != 0xAA) return null;
                    var alphaSize = ReadInt32(inflaterInputStream);
                    if (alphaSize < 0) throw new InvalidDataException("The transparency data length is invalid.");
                    // The array size is taken from the stream, after the check for negative
                    // lengths.
                    byte[] alpha = new byte[alphaSize];
                    StreamExtensions.ReadExactly(inflaterInputStream, alpha, 0, alpha.Length);
                    result.Alpha = alpha;
                    var dataSize = ReadInt32(inflaterInputStream);
                    if (dataSize < 0) throw new InvalidDataException("The image data length is invalid.");
                    byte[] data = new byte[dataSize];
                    StreamExtensions.ReadExactly(inflaterInputStream, data, 0, data.Length);
                    result.Data = cryptor.Decrypt(data);
                }
                return result;
            }
            public void Save(ICryptor cryptor, string fileName)
            {
                // CreateNew throws if the file already exists, so an existing file is never
                // overwritten.
                using (var fs = new FileStream(fileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    Save(cryptor, fs);
                }
            }
            /// <summary>
            /// Writes the layout that FromStream reads: the marker, each length as four
            /// little-endian bytes, the plain alpha bytes and the encrypted JPEG bytes. Compression
            /// level -1 selects the default level. Keeping the zlib header matches the default
            /// Inflater used for reading.
            /// </summary>
            public void Save(ICryptor cryptor, System.IO.Stream stream)
            {
                var alpha = Alpha;
                var alphaLength = alpha.Length;
                var encryptedData = cryptor.Encrypt(Data);
                var dataLength = encryptedData.Length;
                var deflater = new ICSharpCode.SharpZipLib.Zip.Compression.Deflater(-1, noZlibHeaderOrFooter: false);
                using (var deflaterStream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(stream, deflater))
                {
                    deflaterStream.WriteByte(255);
                    deflaterStream.WriteByte(170);
                    // For example, an alpha length of 307200 (0x4B000) is written as the bytes
                    // 0x00, 0xB0, 0x04, 0x00.
                    deflaterStream.WriteByte((byte)alphaLength);
                    deflaterStream.WriteByte((byte)(alphaLength >> 8));
                    deflaterStream.WriteByte((byte)(alphaLength >> 16));
                    deflaterStream.WriteByte((byte)(alphaLength >> 24));
                    deflaterStream.Write(alpha, 0, alphaLength);
                    deflaterStream.WriteByte((byte)dataLength);
                    deflaterStream.WriteByte((byte)(dataLength >> 8));
                    deflaterStream.WriteByte((byte)(dataLength >> 16));
                    deflaterStream.WriteByte((byte)(dataLength >> 24));
                    deflaterStream.Write(encryptedData, 0, dataLength);
                }
            }
        }
        /// <summary>
        /// Derives a 32-byte key and a 16-byte IV from the shared password and Salt with
        /// Rfc2898DeriveBytes, then decrypts with Rijndael at its default mode and padding. The
        /// other members throw NotSupportedException.
        /// </summary>
        private sealed class Cryptor : ICryptor
        {
            private const string Password = pwd;
            private readonly byte[] key;
            private readonly byte[] iv;

            public Cryptor()
            {
                // The same password and salt always yield the same key and IV. Key bytes are taken
                // before IV bytes from one derivation, so swapping the two calls would change both
                // values.
                using (var derivedKey = new System.Security.Cryptography.Rfc2898DeriveBytes(Password, Salt))
                {
                    key = derivedKey.GetBytes(32);
                    iv = derivedKey.GetBytes(16);
                }
            }
            public Stream Encrypt(Stream data)
            {
                throw new NotSupportedException();
            }
            public byte[] Encrypt(byte[] data)
            {
                throw new NotSupportedException();
            }
            public Stream Decrypt(Stream data)
            {
                throw new NotSupportedException();
            }
            /// <summary>
            /// Pushes the ciphertext through a CryptoStream into memory. FlushFinalBlock handles
            /// the last block and removes the padding, and it throws CryptographicException when
            /// the padding is invalid.
            /// </summary>
            public byte[] Decrypt(byte[] data)
            {
                using (var rijndaelManaged = System.Security.Cryptography.Rijndael.Create())
                {
                    rijndaelManaged.Key = key;
                    rijndaelManaged.IV = iv;
                    using (var memoryStream = new MemoryStream())
                    {
                        var cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, rijndaelManaged.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
                        cryptoStream.Write(data, 0, data.Length);
                        cryptoStream.FlushFinalBlock();
                        return memoryStream.ToArray();
                    }
                }
            }
            /// <summary>
            /// Must be the same salt that was used to encrypt the data, or Decrypt returns wrong
            /// bytes or throws.
            /// </summary>
            private static readonly byte[] Salt = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        }
    }
}
