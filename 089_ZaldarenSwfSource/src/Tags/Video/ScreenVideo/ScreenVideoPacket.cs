/*
 * Builds, writes and reads one screen video packet: a byte-aligned header holding block and image
 * sizes, followed by a grid of image blocks. FromBitmap cuts the current frame into blocks of
 * (BlockSize + 1) * 16 pixels, taking bands from the bottom of the image upward and going left to
 * right within each band; when a previous frame is given, unchanged blocks get empty data. Write
 * emits the header and then each block in list order. Read parses the header, derives the block
 * count from the sizes and reads that many blocks, so the list's order and count must match that
 * grid.
 */
using System;
using Zaldaren.Drawing;

namespace Zaldaren.SwfSource.Tags.Video.ScreenVideo
{
    public sealed class ScreenVideoPacket : VideoPacket
    {
        #region Private Members

        private BlockSize _blockWidth;
        private ushort _imageWidth;
        private BlockSize _blockHeight;
        private ushort _imageHeight;
        private ImageBlockCollection _imageBlocks = new ImageBlockCollection();

        #endregion

        #region Constructor

        public ScreenVideoPacket()
        {
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// previous may be null, in which case every block keeps its pixel data; otherwise both
        /// bitmaps must have the same size, or an Exception is thrown.
        /// </summary>
        public static ScreenVideoPacket FromBitmap(System.Drawing.Bitmap previous, System.Drawing.Bitmap current, BlockSize blockWidth, BlockSize blockHeight)
        {
            if (previous != null)
            {
                if (current.Width != previous.Width || current.Height != previous.Height)
                {
                    throw new Exception("Width and height must match");
                }
            }

            ScreenVideoPacket p = new ScreenVideoPacket();

            p._blockHeight = blockHeight;
            p._blockWidth = blockWidth;
            // Sizes are stored as ushort, but Write keeps only their low 12 bits, so a width of
            // 4096 would be written as 0.
            p._imageHeight = (ushort)current.Height;
            p._imageWidth = (ushort)current.Width;

            // y is the exclusive bottom edge of the current band, counting down from the image
            // height. Example: height 100 with 16-pixel blocks gives bands at 100, 84, 68, 52, 36,
            // 20 and 4, the last covering rows 0 to 3: seven bands, as Read expects.
            for (int y = p._imageHeight; y > 0; y -= ((byte)blockHeight + 1) * 16)
            {
                int minY = Math.Max(y - ((byte)blockHeight + 1) * 16, 0);
                for (int x = 0; x < p._imageWidth; x += ((byte)blockWidth + 1) * 16)
                {

                    // The last block in a band is cut off at the image's right edge.
                    int maxX = Math.Min(x + ((byte)blockWidth + 1) * 16, current.Width);

                    ImageBlock b = new ImageBlock();

                    // Three bytes per pixel, sized to the block after any clipping.
                    b.Data = new byte[(y - minY) * (maxX - x) * 3];

                    int index = 0;
                    bool hasChange = previous == null;
                    // Rows are stored from the block's bottom row upward, each row left to right.
                    for (int z = y - 1; z >= minY; z--)
                    {
                        for (int w = x; w < maxX; w++)
                        {
                            System.Drawing.Color cu = current.GetPixel(w, z);

                            // Each pixel is stored in blue, green, red order.
                            b.Data[index] = cu.B;
                            b.Data[index + 1] = cu.G;
                            b.Data[index + 2] = cu.R;

                            // Comparison stops at the first differing pixel, but copying continues
                            // for the rest of the block.
                            if (previous != null && !hasChange && previous.GetPixel(w, z) != cu)
                            {
                                hasChange = true;
                            }

                            index += 3;
                        }
                    }

                    // Without a previous frame hasChange starts true, so every block keeps its
                    // data.
                    if (!hasChange)
                    {
                        // Same image block as last frame.
                        b.Data = new byte[0];
                    }

                    p.ImageBlocks.Add(b);
                }
            }

            return p;
        }

        #endregion

        #region Properties

        public BlockSize BlockWidth
        {
            get { return _blockWidth; }
            set { _blockWidth = value; }
        }

        public ushort ImageWidth
        {
            get { return _imageWidth; }
            set { _imageWidth = value; }
        }

        public BlockSize BlockHeight
        {
            get { return _blockHeight; }
            set { _blockHeight = value; }
        }

        public ushort ImageHeight
        {
            get { return _imageHeight; }
            set { _imageHeight = value; }
        }

        public ImageBlockCollection ImageBlocks
        {
            get { return _imageBlocks; }
            set { _imageBlocks = value; }
        }

        #endregion

        public override void Write(BitStreamWriter writer)
        {
            // The header begins on a byte boundary.
            writer.Align();

            // The high nibble holds the block-size code and the low nibble bits 8 to 11 of the
            // width; the next byte holds the width's low eight bits. Example: code 1 and width 320
            // give 0x11 then 0x40.
            writer.Write((byte)(((byte)_blockWidth & ((1 << 4) - 1)) << 4 | (_imageWidth & 0xf00) >> 8));
            writer.Write((byte)_imageWidth);

            writer.Write((byte)(((byte)_blockHeight & ((1 << 4) - 1)) << 4 | (_imageHeight & 0xf00) >> 8));
            writer.Write((byte)_imageHeight);

            foreach (ImageBlock b in _imageBlocks)
            {
                writer.Write(b);
            }
        }

        public override void Read(BitStreamReader reader)
        {
            // Reads back the same 4-bit code and 12-bit size fields, width first and then height.
            _blockWidth = (BlockSize)(byte)reader.ReadBits(4);
            _imageWidth = (ushort)reader.ReadBits(12);
            _blockHeight = (BlockSize)(byte)reader.ReadBits(4);
            _imageHeight = (ushort)reader.ReadBits(12);

            reader.Align();

            int blockWidth = ((byte)_blockWidth + 1) * 16;
            int blockHeight = ((byte)_blockHeight + 1) * 16;

            // Ceiling division: a width of 100 with 32-pixel blocks gives 3 + 1 = 4 columns.
            int blocksXCount = (_imageWidth / blockWidth) + ((_imageWidth % blockWidth) != 0 ? 1 : 0);
            int blocksYCount = (_imageHeight / blockHeight) + ((_imageHeight % blockHeight) != 0 ? 1 : 0);

            int imageBlocks = blocksXCount * blocksYCount;

            // Blocks are appended to whatever ImageBlocks already holds; nothing here clears it
            // first.
            for(int i = 0 ; i < imageBlocks ; i++)
            {
                // Each block is read into a new instance that is added to ImageBlocks.
                ImageBlock b = new ImageBlock();

                reader.Read(b);
                _imageBlocks.Add(b);
            }
        }
    }
}
