namespace Zaldaren.Replay.Platform {
    /// <summary>
    /// Reference counted object that is handed back to its collector instead of being
    /// deallocated once it is no longer referenced.
    /// </summary>
    public class PoolCounted<TDerived> : ReferenceCounted {
        private readonly IPoolCountedCollector<TDerived> collector;

        /// <summary> Initializes a new instance of the <see cref="PoolCounted{TDerived}" /> class. </summary>
        /// <param name="collector"> The collector. </param>
        public PoolCounted(IPoolCountedCollector<TDerived> collector) {
            // A null collector makes the object act as plain ReferenceCounted and be disposed when
            // its count reaches zero.
            this.collector = collector;
        }

        /// <summary> Returns the object to its collector, or deallocates it if there is none. </summary>
        protected override void Deallocate() {
            IPoolCountedCollector<TDerived> owner = collector;
            if (owner != null) {
                // Handing the object back keeps its native buffers for reuse. The cast requires
                // TDerived to be the runtime type of this object.
                owner.Collect((TDerived) (object) this);
            } else {
                base.Deallocate();
            }
        }
    }
}
