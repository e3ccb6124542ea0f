using System;
using System.Drawing;
using System.Threading;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Model;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The background thumbnail renderer the slides and shapes hand their thumbnail requests to.
    /// </summary>
    public sealed class ThumbnailFactoryTests
    {
        [Fact]
        public void ARequestIsRenderedOnTheWorkerAndCalledBack()
        {
            var source = new Source();
            IAsyncResult calledBack = null;
            using var done = new ManualResetEventSlim();

            var request = ThumbnailFactory.Instance.GetThumbnailAsync(source, result => { calledBack = result; done.Set(); }, "state", 64, Guid.NewGuid());
            var thumbnail = (IThumbnail)ThumbnailFactory.Instance.EndInvoke(request);

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Same(request, calledBack);
            Assert.Equal("state", request.AsyncState);
            Assert.Equal(64, thumbnail.PreferredSize);
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, source.RenderThreadId);
            Assert.True(ThumbnailFactory.StateIsEqual(request.AsyncState, "state"));
        }

        [Fact]
        public void AFailedRenderIsThrownByEndInvoke()
        {
            var source = new Source { Fail = true };

            var request = ThumbnailFactory.Instance.GetThumbnailAsync(source, null, null, 32, Guid.NewGuid());

            var error = Assert.Throws<InvalidOperationException>(() => ThumbnailFactory.Instance.EndInvoke(request));
            Assert.Equal("no picture", error.Message);
        }

        private sealed class Source : IThumbnailSource
        {
            public bool Fail { get; set; }

            public int RenderThreadId { get; private set; }

            public int ThumbnailVersion => 1;

            public event EventHandler ThumbnailChanged { add { } remove { } }

            public IThumbnail CreateThumbnail(int maxSize)
            {
                RenderThreadId = Thread.CurrentThread.ManagedThreadId;
                if (Fail)
                {
                    throw new InvalidOperationException("no picture");
                }

                return new Thumbnail(maxSize);
            }
        }

        private sealed class Thumbnail(int preferredSize) : IThumbnail
        {
            public Image Image { get; } = new Bitmap(preferredSize, preferredSize);

            public int Width => Image.Width;

            public int PreferredSize { get; } = preferredSize;

            public bool IsValid => true;

            public IThumbnail Clone(int maxSize) => new Thumbnail(maxSize);

            public object Clone() => Clone(PreferredSize);

            public void Dispose() => Image.Dispose();
        }
    }
}
