/*
 * Keeps a paste position and its own copy of a chain of data blocks, so that a later paste can be
 * compared with it. PasteInfoTheSame returns false until CopyDataBlocks has stored blocks.
 */
namespace Zaldaren.Audio.Design
{
    public sealed class AudioPasteInfo
    {
        /// <summary>
        /// Starts at -1, and neither method assigns it, so callers set it directly.
        /// </summary>
        public long pasteatsample = -1;

        private DataBlock[] datablocks;

        public void CopyDataBlocks(DataBlock[] value)
        {
            datablocks = new DataBlock[value.Length];
            for (int x = 0; x < value.Length; x++)
            {
                datablocks[x] = new DataBlock(value[x].SourceFile, value[x].SourceFileSampleStart, value[x].SourceFileSampleEnd)
                {
                    Gain = value[x].Gain,
                    NormalizeNeg = value[x].NormalizeNeg,
                    NormalizePos = value[x].NormalizePos,
                    Id = value[x].Id
                };

                // The copies are linked to their neighbours in the new array, not to the caller's
                // blocks. With three blocks, copy 1 gets copy 0 as Previous, and copy 0 gets copy
                // 1 as Next.
                if (x > 0)
                {
                    datablocks[x].Previous = datablocks[x - 1];
                    datablocks[x - 1].Next = datablocks[x];
                }
            }
        }

        public bool PasteInfoTheSame(long pasteatsample, DataBlock[] value)
        {
            if (pasteatsample != this.pasteatsample)
                return false;

            if (datablocks == null)
                return false;

            if (value.Length != datablocks.Length)
                return false;

            for (int x = 0; x < datablocks.Length; x++)
            {
                // Blocks are matched by position on Id, gain and both normalize values, and the
                // source file and sample range are not compared.
                if (datablocks[x].Id != value[x].Id) return false;

                if (datablocks[x].Gain != value[x].Gain) return false;

                if (datablocks[x].NormalizeNeg != value[x].NormalizeNeg) return false;

                if (datablocks[x].NormalizePos != value[x].NormalizePos) return false;
            }

            return true;
        }
    }
}
