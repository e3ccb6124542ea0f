using System;
using System.IO;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Translation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class PlayerStringJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public PlayerStringJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A story's player reads its strings from the frame's table of the language asked for; the
        // project's own language reads the player's table (made from the frame's nearest one).
        [Fact]
        public void APlayerStringIsReadInThePlayersLanguage()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            var source = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string frameFile = null;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    ProjectFile.Current = file;
                    Assert.True(file.Create(null));

                    // The shipped frame holds one English table: a frame with two string tables is put in
                    // its place for the test, and a player with every setting at its default is loaded as
                    // the player dialog loads one.
                    Directory.CreateDirectory(source);
                    File.WriteAllText(Path.Combine(source, "frame_def.xml"),
                        "<customframe version=\"3\"><string_langs><lang code=\"en-GB\" file=\"en-GB.xml\" /><lang code=\"fr-FR\" file=\"fr-FR.xml\" /></string_langs>" +
                        "<colorschemes><colorscheme name=\"Default\" file=\"Default_colors.xml\" /></colorschemes></customframe>");
                    File.WriteAllText(Path.Combine(source, "en-GB.xml"),
                        "<frame_strings name=\"English\" code=\"en-GB\"><strings><string id=\"KnownPlayerString.BtnClose\">Close</string></strings></frame_strings>");
                    File.WriteAllText(Path.Combine(source, "fr-FR.xml"),
                        "<frame_strings name=\"French\" code=\"fr-FR\"><strings><string id=\"KnownPlayerString.BtnClose\">Fermer</string></strings></frame_strings>");
                    File.WriteAllText(Path.Combine(source, "Default_colors.xml"), "<colorscheme name=\"Default\"><frame_colors /></colorscheme>");
                    var playerFile = Path.Combine(source, "Default.xml");
                    File.WriteAllText(playerFile, "<player name=\"Default\" guid=\"31ee92c5-e2db-4f28-9f3b-cc6d39ca8867\" product=\"sl\" version=\"3\">" +
                        "<control_options><optiongroups /></control_options></player>");
                    Directory.CreateDirectory(PlayerFrameFactory.BuiltInPath);
                    frameFile = Path.Combine(PlayerFrameFactory.BuiltInPath, "StoryFrame.frame");
                    if (File.Exists(frameFile))
                    {
                        File.Move(frameFile, frameFile + ".shipped");
                    }
                    System.IO.Compression.ZipFile.CreateFromDirectory(source, frameFile);
                    PlayerFrameFactory.Unload();

                    var player = file.Story.PlayersFactory.LoadPlayer(playerFile, false);
                    Assert.NotNull(player);
                    file.Story.PlayersFactory.CurrentPlayer = player;
                    file.Story.PlayerData = player;

                    Assert.Equal("Fermer", player.GetKnownStringForLanguage(new Language("fr-FR"), KnownPlayerString.BtnClose));
                    Assert.Equal("Close", player.GetKnownStringForLanguage(file.Story.Languages.PrimaryLanguage, KnownPlayerString.BtnClose));
                }
                finally
                {
                    file.Close();
                    if (frameFile != null)
                    {
                        PlayerFrameFactory.Unload();
                        File.Delete(frameFile);
                        if (File.Exists(frameFile + ".shipped"))
                        {
                            File.Move(frameFile + ".shipped", frameFile);
                        }
                    }
                    if (Directory.Exists(source))
                    {
                        Directory.Delete(source, true);
                    }
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        // A frame whose colour scheme list names its default scheme: the frame is read with the
        // list and the name, and written and read back with both.
        [Fact]
        public void AFramesDefaultColourSchemeIsReadAndWrittenWithItsSchemes()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                File.WriteAllText(path, "<customframe version=\"3\"><colorschemes default=\"Dark\"><colorscheme name=\"Light\" file=\"Light.xml\" />" +
                    "<colorscheme name=\"Dark\" file=\"Dark.xml\" /></colorschemes></customframe>");
                for (var i = 0; i < 2; i++)
                {
                    PlayerFrameDefinition frame;
                    using (var stream = File.OpenRead(path))
                    {
                        frame = PlayerFrameDefinition.LoadFromStream(stream);
                    }

                    Assert.Equal("Dark", frame.Schemes.Default);
                    Assert.Equal(new[] { "Light", "Dark" }, frame.Schemes.ConvertAll(scheme => scheme.Name));
                    Assert.Equal("Dark.xml", frame.Schemes[1].Filename);
                    Assert.True(frame.SaveToFile(path));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
