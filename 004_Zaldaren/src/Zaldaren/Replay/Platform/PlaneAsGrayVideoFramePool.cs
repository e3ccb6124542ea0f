namespace Zaldaren.Replay.Platform {
    class PlaneAsGrayVideoFramePool : CountedPool<PlaneAsGrayVideoFrame> {
        readonly int planeOffset;

        /// <summary>
        /// planeOffset becomes the plane index of every frame this pool creates. All of them share
        /// it.
        /// </summary>
        public PlaneAsGrayVideoFramePool(int limit, int planeOffset) : base(limit) {
            this.planeOffset = planeOffset;
        }

        /// <summary> Creates a new new planeAsGrayVideoFrame. </summary>
        /// <param name="collector"> The collector. </param>
        /// <returns> A PlaneAsGrayVideoFrame. </returns>
        protected override PlaneAsGrayVideoFrame Create(IPoolCountedCollector<PlaneAsGrayVideoFrame> collector) {
            return new PlaneAsGrayVideoFrame(collector, planeOffset);
        }
    }
}
