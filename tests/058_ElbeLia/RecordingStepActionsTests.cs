using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Castle.DynamicProxy;
using ElbeLia.Capture.Actions.Controller;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Actions.Model;
using ElbeLia.Capture.Actions.Model.ActionTypes;
using ElbeLia.Capture.Recording;
using Xunit;
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.InputEvents.Model.RawInputEvents;
using Zaldaren.Capture.Recording;
using Zaldaren.Design.Document;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Tests.Authoring
{
    [Collection(Zaldaren.Tests.Foundation.ProductContainerCollection.Name)]
    public sealed class RecordingStepActionsTests
    {
        private static readonly Rectangle RecordingArea = new Rectangle(0, 0, 800, 600);

        // A recording's events as the recorder turns its mouse and keyboard notifications into
        // them, kept in the recording as a story saves it and read back, are parsed as the recording
        // makes its step slides (InputParser over the movie's markers): a click, the typed text
        // and a drag, in that order.
        [Fact]
        public void ARecordingsEventsAreParsedIntoClickTypingAndDragSteps()
        {
            var events = new EventsRecorder();
            events.Click(new Point(100, 100));
            events.Type(Keys.H, Keys.I);
            events.Record(new MouseRawInputEvent(events.Next, (nint)0x201, new Point(200, 200), 60, Size.Empty, RecordingArea));
            events.Record(new MouseRawInputEvent(events.Next, (nint)0x202, new Point(400, 300), 70, new Size(200, 100), RecordingArea));

            var actions = Parse(events);

            Assert.Collection(actions,
                click => Assert.Equal(ActionType.LeftClick, Assert.IsType<SingleClickAction>(click).ActionType),
                typing => Assert.Equal("hi", Assert.IsType<KeyboardTypingAction>(typing).EndText),
                drag => Assert.Equal(ActionType.LeftDrag, Assert.IsType<MouseDragAction>(drag).ActionType));
            Assert.Equal(new Point(100, 100), actions[0].CursorPosition);
            Assert.Equal(new Point(200, 200), actions[2].CursorPosition);
        }

        // A recording stopped right after typing: the typed text is still its last step.
        [Fact]
        public void TypingThatEndsTheRecordingIsItsLastStep()
        {
            var events = new EventsRecorder();
            events.Click(new Point(100, 100));
            events.Type(Keys.O, Keys.K);

            var actions = Parse(events);

            Assert.Equal(2, actions.Count);
            Assert.Equal("ok", Assert.IsType<KeyboardTypingAction>(actions[1]).EndText);
        }

        // A Backspace right after Enter takes back the whole line break the Enter typed.
        [Fact]
        public void BackspaceAfterEnterRemovesTheWholeLineBreak()
        {
            var replay = new KeyReplay();
            foreach (var key in new[] { Keys.A, Keys.Enter, Keys.Back, Keys.B })
            {
                replay.KeyDown(new KeyStroke(key, false, false, false));
            }

            Assert.Equal("ab", replay.ToFullString());
            Assert.Equal("ab", replay.ToString());
        }

        // A recording saved before any cursor was read (no "frames" in it) reports no cursor for
        // a frame: (0,0), as for any frame it has not read yet.
        [Fact]
        public void ARecordingSavedWithoutCursorFramesReportsNoCursorPosition()
        {
            using (var context = new EmptyStreamingContext())
            {
                var recording = new OldRecording(Recording(new Inputs(), endFrame: 1000), context);

                recording.GetCursorPosition(5, out int x, out int y);

                Assert.Equal(0, x);
                Assert.Equal(0, y);
            }
        }

        // A step kept in the binary form (its window handles written as long numbers) is read
        // back with the same cursor position and handles.
        [Fact]
        public void AStepKeptInBinaryFormIsReadBack()
        {
            var events = new EventsRecorder();
            events.Click(new Point(100, 100));
            var click = Assert.IsType<SingleClickAction>(Parse(events)[0]);

            var streaming = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All);
            var info = new System.Runtime.Serialization.SerializationInfo(typeof(SingleClickAction), new System.Runtime.Serialization.FormatterConverter());
            click.GetObjectData(info, streaming);
            var copy = (SingleClickAction)Activator.CreateInstance(typeof(SingleClickAction),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { info, streaming }, null);

            Assert.Equal(click.CursorPosition, copy.CursorPosition);
            Assert.Equal(click.WindowHandle, copy.WindowHandle);
            Assert.Equal(click.ForegroundWindowHandle, copy.ForegroundWindowHandle);
        }

        private static IReadOnlyList<IAction> Parse(EventsRecorder events)
        {
            using (var context = new EmptyStreamingContext())
            {
                var recording = new OldRecording(Recording(events.Inputs, endFrame: 1000), context);
                var parser = new InputParser(recording, Editor());
                parser.Parse(recording.InputEvents.Inputs, (nint)1, (nint)2, recording.BackgroundColorLookup);
                return parser.Actions.AsReadOnly();
            }
        }

        /// <summary>Events as the recorder makes them from the mouse and keyboard notifications.</summary>
        private sealed class EventsRecorder
        {
            private int index;
            private int marker = 10;

            public Inputs Inputs { get; } = new Inputs();

            public int Next => ++index;

            public void Record(RawInputEventBase raw) => Inputs.AddInput(raw.CreateInputEvent(Inputs));

            public void Click(Point point)
            {
                Record(new MouseRawInputEvent(Next, (nint)0x201, point, marker += 2, Size.Empty, RecordingArea));
                Record(new MouseRawInputEvent(Next, (nint)0x202, point, marker += 2, Size.Empty, RecordingArea));
            }

            public void Type(params Keys[] keys)
            {
                foreach (var key in keys)
                {
                    Record(new KeyboardRawInputEvent(Next, marker += 2, true, new KeyStroke(key, false, false, false), 0, RecordingArea));
                    Record(new KeyboardRawInputEvent(Next, marker += 2, false, new KeyStroke(key, false, false, false), 0, RecordingArea));
                }
            }
        }

        // A recording as a story keeps it: its movie's frames, its area and its events.
        private static XElement Recording(Inputs inputs, int endFrame) => new XElement(OldRecording.LocalName,
            new XAttribute("g", Guid.NewGuid()),
            new XAttribute("recG", Guid.NewGuid()),
            new XAttribute("assetGuid", Guid.NewGuid()),
            new XElement("eventData", inputs.CreateXElement("inputs")),
            RecordingArea.CreateXElement("recRect"),
            new XAttribute("startFrame", 0),
            new XAttribute("endFrame", endFrame),
            new XElement("audioLst"),
            new XElement("bgLst"),
            new XAttribute("name", "Recording"),
            new XAttribute("appName", "App"),
            new XElement("movie", new XAttribute("w", 800), new XAttribute("h", 600), new XAttribute("frames", endFrame + 1), new XAttribute("fps", 10)));

        // The movie's editor (the FlashBack engine): a marker's frame, at ten frames a second.
        private static IFlashbackEditor Editor() => new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IFlashbackEditor>(new Movie());

        private sealed class Movie : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                switch (invocation.Method.Name)
                {
                    case nameof(IFlashbackEditor.FrameFromMarker):
                        invocation.ReturnValue = invocation.Arguments[0];
                        break;
                    case "get_" + nameof(IFlashbackEditor.FramesPerSecond):
                        invocation.ReturnValue = 10;
                        break;
                    default:
                        throw new NotSupportedException(invocation.Method.Name);
                }
            }
        }
    }
}
