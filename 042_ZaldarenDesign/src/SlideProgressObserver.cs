/*
 * Calls ProjectFile.NotifyProgress once for every SlideLoaded message dispatched, until Dispose
 * ends the subscription.
 */
using System;

namespace Zaldaren.Design
{
    public class SlideProgressObserver : IDisposable
    {
        private readonly IDisposable slideProgress;

        public SlideProgressObserver(ApplicationDispatcher.IMessageDispatcher dispatcher)
        {
            slideProgress = dispatcher.GetObservable<Zaldaren.DataModel.Design.Slides.SlideModel.Messages.SlideLoaded>().Subscribe(_ => ProjectFile.NotifyProgress());
        }

        public void Dispose()
        {
            slideProgress?.Dispose();
        }
    }
}
