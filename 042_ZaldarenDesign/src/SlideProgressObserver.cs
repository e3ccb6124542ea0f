using System;

namespace Zaldaren.Design
{
    public class SlideProgressObserver : IDisposable
    {
        private readonly IDisposable slideProgress;

        public SlideProgressObserver(ApplicationDispatcher.IMessageDispatcher dispatcher)
        {
            slideProgress = ApplicationDispatcher.Messages.Observe(dispatcher).Subscribe(_ => ProjectFile.NotifyProgress());
        }

        public void Dispose()
        {
            slideProgress?.Dispose();
        }
    }
}
