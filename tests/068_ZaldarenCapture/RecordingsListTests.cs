using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using ElbeLia;
using ElbeLia.Capture.Recording;
using Xunit;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Design.Document;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Tests.Capture
{
    public sealed class RecordingsListTests
    {
        // A story writes its recordings list as "recLst" and reads it back with the story's class
        // factory (a "rec" element is the story's recording); the story's save itself stops at the
        // theme colours under Mono, so the list is written and read as the story does it.
        [Fact]
        public void TheStorysRecordingsAreWrittenAndReadBackWithTheSelectedOne()
        {
            var savedFactory = Zaldaren.Design.Instances.ClassFactory;
            Zaldaren.Design.Instances.ClassFactory = new exClassFactory();
            try
            {
                using (var context = new EmptyStreamingContext())
                {
                    var recordings = new Recordings();
                    recordings.Add(new OldRecording(Recording("Sign in"), context));
                    var second = new OldRecording(Recording("Place an order"), context);
                    recordings.Add(second);
                    recordings.SelectedRecording = second;

                    var read = new Recordings(recordings.CreateXElement(new EmptyWriter(), "recLst"), context);

                    Assert.Equal(new[] { "Sign in", "Place an order" }, read.Select(recording => ((OldRecording)recording).Name));
                    Assert.Equal(second.Guid, read.SelectedRecording.Guid);
                    Assert.Equal(second.AssetGuid, ((OldRecording)read.SelectedRecording).AssetGuid);
                    Assert.Same(read, read.SelectedRecording.Owner);
                }
            }
            finally
            {
                Zaldaren.Design.Instances.ClassFactory = savedFactory;
            }
        }

        // A recording as a story keeps it: its movie's frames, its area and its (here no) events.
        private static XElement Recording(string name) => new XElement(OldRecording.LocalName,
            new XAttribute("g", Guid.NewGuid()),
            new XAttribute("recG", Guid.NewGuid()),
            new XAttribute("assetGuid", Guid.NewGuid()),
            new XElement("eventData", new Inputs().CreateXElement("inputs")),
            new Rectangle(0, 0, 800, 600).CreateXElement("recRect"),
            new XAttribute("startFrame", 0),
            new XAttribute("endFrame", 99),
            new XElement("audioLst"),
            new XElement("bgLst"),
            new XAttribute("name", name),
            new XAttribute("appName", "App"),
            new XElement("movie", new XAttribute("w", 800), new XAttribute("h", 600), new XAttribute("frames", 100), new XAttribute("fps", 10)));
    }
}
