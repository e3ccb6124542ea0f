using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;
using Zaldaren.QuizmakerImport.Model;

namespace Zaldaren.Tests.QuizmakerImport
{
    /// <summary>
    /// The import model reads the old quiz tool's objects by member name; these small classes stand
    /// for them.
    /// </summary>
    public class ImportModelTests
    {
        public sealed class OldAsset
        {
            public int Saves;
            public string AssetFileExtension => ".wav";
            public string OriginalFilename { get; set; } = "click.wav";
            public string Source => @"C:\sounds\click.wav";
            public DateTime DateModified => new DateTime(2010, 5, 1);
            public long Size => 4;
            public string DisplayName => "click";
            public Guid Guid { get; set; } = Guid.NewGuid();
            public int AssetType => 3;
            public byte[] Content { get; set; } = { 1, 2, 3, 4 };

            public void SaveAssetToFile(string fileName)
            {
                Saves++;
                File.WriteAllBytes(fileName, Content);
            }
        }

        public sealed class OldAssets
        {
            public List<OldAsset> Items = new();

            public OldAsset FindAsset(Guid guid) => Items.Find(a => a.Guid == guid);
        }

        public sealed class OldStory
        {
            public OldAssets Assets { get; } = new();
        }

        [Fact]
        public void ProjectFindsTheStorysAssetAndCopiesItsFileOnceIntoItsTempFolder()
        {
            var story = new OldStory();
            var oldAsset = new OldAsset();
            story.Assets.Items.Add(oldAsset);
            var project = new QuizProject(story);
            try
            {
                var asset = new Asset(project.FindAsset(oldAsset.Guid), project.TempFolder);
                var again = new Asset(project.FindAsset(oldAsset.Guid), project.TempFolder);

                Assert.Null(project.FindAsset(Guid.NewGuid()));
                Assert.True(asset.HasAsset);
                Assert.Equal(Path.Combine(project.TempFolder, oldAsset.Guid + ".wav"), asset.TempFileName);
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(asset.TempFileName));
                Assert.Equal(1, oldAsset.Saves);
                Assert.Equal(("click.wav", "click", 3, 4L), (asset.OriginalFilename, asset.DisplayName, asset.AssetType, asset.Size));
                Assert.Equal("08d6c05a21512a79a1dfeb9d2a8f262f", asset.Checksum);
                Assert.True(asset.Matches(again));
                Assert.False(new Asset(null, project.TempFolder).HasAsset);
            }
            finally
            {
                Directory.Delete(project.TempFolder, true);
            }
        }

        [Fact]
        public void AssetsMatchByContentWhenBothHaveAFileElseByWhatTheySay()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "qm-" + Path.GetRandomFileName())).FullName;
            try
            {
                var one = new Asset(new OldAsset(), folder);
                var sameContent = new Asset(new OldAsset { OriginalFilename = "other.wav" }, folder);
                var otherContent = new Asset(new OldAsset { Content = new byte[] { 9 } }, folder);
                Assert.True(one.Matches(sameContent));
                Assert.False(one.Matches(otherContent));

                var guid = Guid.NewGuid();
                var withoutFile = new Asset(new OldAsset { Guid = guid }, folder);
                var sameGuid = new Asset(new OldAsset { Guid = guid }, folder);
                File.Delete(withoutFile.TempFileName);
                Assert.True(withoutFile.Matches(sameGuid));
                Assert.False(withoutFile.Matches(one));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        public sealed class OldLink
        {
            public string Text => "site";
            public string Link => "https://example.invalid/";
            public bool Enabled => true;
            public Guid TriggerGuid { get; } = Guid.NewGuid();
            public int Id => 7;
            public int Start => 4;
            public int Length => 4;
        }

        public sealed class OldText
        {
            public Hashtable Hyperlinks { get; set; }
        }

        [Fact]
        public void TextHyperlinksAreReadByKeyAndAbsentTablesGiveNull()
        {
            var link = new OldLink();
            var links = Hyperlink.GetHyperlinks(new OldText { Hyperlinks = new Hashtable { { 7, link } } });

            var read = Assert.IsType<TextHyperlink>(Assert.Single(links.Values));
            Assert.Equal(7, Assert.Single(links.Keys));
            Assert.Equal(("site", "https://example.invalid/", true, link.TriggerGuid, 7, 4, 4), (read.Text, read.Link, read.Enabled, read.TriggerGuid, read.Id, read.Start, read.Length));
            Assert.Null(Hyperlink.GetHyperlinks(new OldText()));
            Assert.Null(Hyperlink.GetHyperlinks(new object()));
            Assert.Null(Hyperlink.GetHyperlinks(null));
        }

        public sealed class OldBranching
        {
            public int BranchingType => 1;
            public Guid BranchGuid { get; } = Guid.NewGuid();
        }

        public sealed class OldScoring
        {
            public bool Correct => true;
            public int Points => 10;
            public Guid FeedbackGuid { get; } = Guid.NewGuid();
            public bool ShowFeedback => true;
            public bool IncludeInShuffle => false;
            public OldBranching BranchingData { get; } = new();
        }

        public sealed class OldChoice
        {
            public OldScoring Scoring = new();
            public string Text => "Paris";
            public Guid ShapeGuid { get; } = Guid.NewGuid();
            public Guid MatchShapeGuid => Guid.Empty;
            public double NumberA => 1.5;
            public double NumberB => 2.5;
            public int NumericCompareType => 2;

            public OldScoring GetScoringDataInstance() => Scoring;
        }

        [Fact]
        public void FreeFormChoiceCarriesItsScoringAndBranch()
        {
            var choice = new OldChoice();

            var read = new InteractionFreeFormChoice(choice);

            Assert.Equal(("Paris", choice.ShapeGuid, 1.5, 2.5, 2), (read.Text, read.ShapeGuid, read.NumberA, read.NumberB, read.NumericCompareType));
            var scoring = read.ScoringData;
            Assert.Equal((true, 10, choice.Scoring.FeedbackGuid, true, false), (scoring.Correct, scoring.Points, scoring.FeedbackGuid, scoring.ShowFeedback, scoring.IncludeInShuffle));
            Assert.Equal((1, choice.Scoring.BranchingData.BranchGuid), (scoring.BranchingData.BranchingType, scoring.BranchingData.BranchGuid));
        }

        public sealed class OldBrowserOptions
        {
            public int Action => 1;
            public int BrowserControls => 2;
            public int WindowSize => 3;
            public Size CustomWindowSize => new Size(640, 480);
        }

        public class OldTriggerData
        {
            public string OnStringEvent => "click";
            public string ActionName => "OpenUrl";
            public int ActionSubType => 0;
            public Guid JumpToSlideGuid => Guid.Empty;
            public Guid JumpToSceneGuid => Guid.Empty;
            public Guid ShowSubSlideGuid => Guid.Empty;
            public Guid HideSubSlideGuid => Guid.Empty;
            public Guid ClearInteractionGuid => Guid.Empty;
            public Guid SubmitInteractionGuid => Guid.Empty;
            public Guid ReviewInteractionGuid => Guid.Empty;
            public string Email => null;
            public string Open => "https://example.invalid/";
            public OldBrowserOptions OpenOptions => new();
            public object CustomActionData => null;
        }

        public class OldTrigger
        {
            public string Name => "Open site";
            public int Group => 0;
            public int TriggerType => 4;
            public Guid Guid { get; } = Guid.NewGuid();
            public OldTriggerData Data => new();
            public IEnumerable Conditions => null;
        }

        public sealed class OldHyperlinkTrigger : OldTrigger
        {
            public int SelectionStart => 4;
            public int SelectionLength => 4;
            public string LinkText => "site";
        }

        public sealed class OldPrintResultsTrigger : OldTrigger
        {
            public bool PromptForUserName => true;
        }

        [Fact]
        public void TriggerKindsAreToldByTheMembersTheirSourcesHave()
        {
            var plain = new Trigger(new OldTrigger());
            var link = new Trigger(new OldHyperlinkTrigger());
            var print = new Trigger(new OldPrintResultsTrigger());

            Assert.Equal((false, false, 0, null), (plain.IsHyperlinkTrigger, plain.IsPrintResultsTrigger, plain.SelectionStart, plain.LinkText));
            Assert.Equal((true, false, 4, 4, "site"), (link.IsHyperlinkTrigger, link.IsPrintResultsTrigger, link.SelectionStart, link.SelectionLength, link.LinkText));
            Assert.Equal((false, true), (print.IsHyperlinkTrigger, print.IsPrintResultsTrigger));
            Assert.Empty(plain.Conditions);
            Assert.Equal(("OpenUrl", "https://example.invalid/", new Size(640, 480)), (plain.Data.ActionName, plain.Data.Open, plain.Data.OpenOptions.CustomWindowSize));
            Assert.Null(plain.Data.CustomActionData);
        }
    }
}
