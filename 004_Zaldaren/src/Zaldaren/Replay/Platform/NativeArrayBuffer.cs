/*
 * Adds a capacity to the native buffer block and performs the actual buffer swap, freeing the old
 * buffer with av_free before storing the new pointer.
 */
using System;

namespace Zaldaren.Replay.Platform
{
    internal partial class NativeArrayBuffer : NativeBlockBase
    {
        private int capacity;

        /// <summary>
        /// Capacity is zeroed here, and memory pressure is left to the caller; NativeBlockBase sets
        /// it before calling.
        /// </summary>
        public unsafe void resetPtr(PixelData* p)
        {
            Module1.av_free(this.pointer);

            this.pointer = p;
            this.capacity = 0;
        }

        public int Capacity
        {
            get
            {
                return this.capacity;
            }
        }

        public unsafe void resetCapacity(PixelData* p, Int32 capacity)
        {
            // The pressure is set to the capacity value, so a buffer with capacity 4096 registers
            // 4096 bytes with the GC.
            this.MemoryPressure = capacity;

            Module1.av_free(this.pointer);

            this.pointer = p;

            this.capacity = 0;

            this.capacity = capacity;
        }
    }
}
