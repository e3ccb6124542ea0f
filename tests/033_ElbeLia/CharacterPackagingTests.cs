using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ElbeLia.Packaging.Characters.Model;
using ElbeLia.Packaging.Characters.ViewModel;
using Xunit;
using Zaldaren.ContentLibrary.Core;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AuthoringStart
{
    public sealed class CharacterPackagingTests
    {
        // The character packaging dialog's job, photographic delivery: the folder's type is detected, its
        // poses are checked against the metadata file, and the character is packaged as the content library
        // installs it. The package is read back through the content library's own character reader, and the
        // thumbnails under the character's folder of Thumbnails.zip.
        [Fact]
        public async Task APhotographicCharacterFolderIsPackagedAsTheContentLibraryReadsIt()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var delivery = Path.Combine(root, "Maria");
            var output = Path.Combine(root, "out");
            Directory.CreateDirectory(delivery);
            try
            {
                SavePng(Path.Combine(delivery, "maria01a.png"), 200, 300);
                SavePng(Path.Combine(delivery, "maria01b.png"), 200, 120);
                SavePng(Path.Combine(delivery, "maria01c.png"), 100, 100);
                File.WriteAllLines(Path.Combine(delivery, "maria.csv"), new[] { "FileName,FileType", "maria01a,png", "maria01b,png", "maria01c,png" });
                IFileSystem fileSystem = new FileSystemWrapper();

                Assert.Equal(CharacterType.Photographic, new CharacterTypeDetector(fileSystem).Detect(delivery));
                var check = await new PhotographicCharacterConsistencyChecker(fileSystem, new PhotographicCharacterMetaItemFactory(), new RawPhotographicCharacterPosesFactory()).CheckAsync(delivery);
                Assert.True(check.Item1, check.Item3);

                var rawPoses = new RawPhotographicCharacterPosesFactory().Create(fileSystem, delivery);
                var heroPose = rawPoses.FullCropFilePaths.Single();
                var progress = 0;
                using (var packager = new PhotographicCharacterPackager(System.Reactive.Observer.Create<int>(value => progress = value), fileSystem, rawPoses, heroPose,
                    new PhotographicCharacterPoseFactory(), new PhotographicCharacterPoseSerializer(), new PhotographicCharacterThumbnails(rawPoses, heroPose, fileSystem),
                    new ZipStreamContainerFactory(), null, new RubyCaseJsonConvertSerializer(), new Zaldaren.CryptorFactory(),
                    new PackagingFactory(new Zaldaren.CryptorFactory()).CreatePhotographicCharacterCryptorFactory()))
                {
                    await packager.CreateAsync(output);
                }

                Assert.Equal(100, progress);
                var meta = new FileCharacterMetaFactory().Create(new ElbeLia.Packaging.Characters.ViewModel.PhotographicCharacter(rawPoses));
                Assert.Equal("Maria", meta.Id);
                var packaged = new Zaldaren.ContentLibrary.Core.Internal.PhotographicCharacter(meta,
                    new Zaldaren.ContentLibrary.Core.Internal.Perpetual.CharacterData(fileSystem, Path.Combine(output, "Maria.apc")),
                    new PhotographicCharacterMetadataParser(new PhotographicCharacterPoseDeserializer()), new Zaldaren.CryptorFactory(),
                    new PackagingFactory(new Zaldaren.CryptorFactory()).CreatePhotographicCharacterCryptorFactory());
                Assert.True(packaged.IsPackageValid);
                var pose = Assert.Single(packaged.Poses);
                Assert.Equal("maria01a", pose.Id);
                Assert.True(pose.IsDefault);
                Assert.Equal(new Rectangle(0, 0, 200, 120), pose.Torso);
                Assert.Equal(new Rectangle(0, 0, 100, 100), pose.Headshot);

                // The pose images are stored through the image cryptor; Mono's GDI+ reads a JPEG's resolution
                // as 0, which the cryptor's decoding can't take, so only their entries are checked here.
                using (var stream = File.OpenRead(Path.Combine(output, "Maria.apc")))
                using (var package = new ZipStreamContainerFactory().Open(stream, Zaldaren.ContentLibrary.Core.Internal.PhotographicCharacter.PhotographicPassword))
                {
                    Assert.NotNull(package.FindEntry(pose.Path, false));
                    Assert.NotNull(package.FindEntry(pose.ThumbnailPath, false));
                }

                using (var stream = File.OpenRead(Path.Combine(output, "Thumbnails.zip")))
                using (var thumbnails = new ZipStreamContainerFactory().Open(stream))
                {
                    foreach (var cropType in new[] { CropType.Full, CropType.Torso, CropType.Headshot })
                    {
                        Assert.NotNull(thumbnails.FindEntry("Maria/" + cropType.GetFileName(), true));
                    }
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        // The consistency check of a photographic delivery: a blank line in the metadata file doesn't end its list,
        // and a pose file whose name only contains a listed name is reported as extra.
        [Fact]
        public async Task APhotographicConsistencyCheckReadsPastBlankLinesAndReportsUnlistedPoses()
        {
            var delivery = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Maria");
            Directory.CreateDirectory(delivery);
            try
            {
                SavePng(Path.Combine(delivery, "maria01a.png"), 20, 30);
                SavePng(Path.Combine(delivery, "maria01b.png"), 20, 12);
                SavePng(Path.Combine(delivery, "maria01c.png"), 10, 10);
                File.WriteAllLines(Path.Combine(delivery, "maria.csv"), new[] { "FileName,FileType", "maria01a,png", "", "maria01b,png", "maria01c,png" });
                var checker = new PhotographicCharacterConsistencyChecker(new FileSystemWrapper(), new PhotographicCharacterMetaItemFactory(), new RawPhotographicCharacterPosesFactory());

                var check = await checker.CheckAsync(delivery);
                Assert.True(check.Item1 && check.Item2, check.Item3);

                SavePng(Path.Combine(delivery, "maria01b2.png"), 20, 12);
                check = await checker.CheckAsync(delivery);
                Assert.True(check.Item1, check.Item3);
                Assert.False(check.Item2, check.Item3);
                Assert.Contains("maria01b2", check.Item3);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(delivery), true);
            }
        }

        private static void SavePng(string path, int width, int height)
        {
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.CornflowerBlue);
                }

                bitmap.Save(path, ImageFormat.Png);
            }
        }
    }
}
