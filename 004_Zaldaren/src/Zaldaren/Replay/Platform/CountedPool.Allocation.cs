using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Replay.Platform {
    // The other half of CountedPool: at most limit items are out at once (Allocate waits on the
    // semaphore); an item whose count falls to zero comes back through the collector onto the
    // free stack and frees a place. After Close, items that come back are disposed.
    public abstract partial class CountedPool<T> {
        protected unsafe CountedPool(int limit) {
            this.semaphore = new Interop.SemaphoreHandle(new Semaphore(limit, limit));
            this.freeStack = new Stack<T>();
            this.poolCollector = new Collector(this);
        }

        /// <summary> Takes a free item, or creates one, waiting while limit items are out. </summary>
        public T Allocate() {
            this.semaphore.op_MemberSelection().WaitOne();
            lock (this.poolCollector) {
                if (this.freeStack.Count != 0) {
                    return this.freeStack.Pop();
                }
            }
            return Create(this.poolCollector);
        }

        /// <summary> Detaches the collector and disposes the free items. </summary>
        public void Close() {
            lock (this.poolCollector) {
                this.poolCollector.pool = null;
                while (this.freeStack.Count != 0) {
                    (this.freeStack.Pop() as IDisposable)?.Dispose();
                }
            }
            this.poolCollector.Dispose();
        }

        private partial class Collector {
            public unsafe Collector(CountedPool<T> pool) {
                this.critSec = new AutoCritSec(null);
                this.pool = pool;
            }

            public virtual void Collect(T t) {
                lock (this) {
                    CountedPool<T> owner = this.pool;
                    if (owner != null) {
                        owner.freeStack.Push(t);
                        owner.semaphore.op_MemberSelection().Release();
                        return;
                    }
                }
                (t as IDisposable)?.Dispose();
            }
        }
    }
}
