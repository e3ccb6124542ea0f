using System;
namespace Zaldaren.Audio.Design;

/// <summary>
///     This holds data about a block of audio
/// </summary>
/// <remarks>
///     This object is used to specify that a data block is either
///     silence or that it has an audio file associated with it.  All
///     values are in samples (each sample contains a left and right
///     amplitude depending if the file is stereo 16 bit or mono 8 bit).
///     This is a single block in a linked list of blocks.
///     See AudioProcesser.Blocks and AudioAlgorithm to see how this
///     builds a block of audio which is just a collection of these
///     blocks.  (See AudioAlgorithm.BuildBlocks)
/// </remarks>
public sealed class DataBlock
{
    /// <summary>
    ///     Constructor takes the source file and the sample range of the block.
    /// </summary>
    /// <param name="sourcefile">The source file (null for silence).</param>
    /// <param name="samplestart">The start sample in the source file.</param>
    /// <param name="sampleend">The end sample in the source file.</param>
    public DataBlock(SourceFile sourcefile, long samplestart, long sampleend)
    {
        Previous = null;
        Next = null;
        // A null source file makes this a silence block, which then uses the default rate fields
        // instead of the file's properties.
        this.sourcefile = sourcefile;
        SourceFileSampleEnd = sampleend;
        SourceFileSampleStart = samplestart;
    }

    /// <summary>
    ///     Returns the number of samples per second in this block
    /// </summary>
    /// <value>The samples per second.</value>
    public uint SamplesPerSecond => IsSilence || sourcefile.AudioProperties == null
        ? samplespersecond
        : sourcefile.AudioProperties.SamplesPerSecond;

    /// <summary>
    ///     Gets the bitrate of the block.
    /// </summary>
    /// <value>The bitrate.</value>
    public int Bitrate
    {
        get
        {
            // Silence blocks, and files with no audio properties, report the default bit depth of
            // 8.
            if (IsSilence || sourcefile.AudioProperties == null)
                return bitrate;
            return sourcefile.AudioProperties.Bits;
        }
    }

    private int bitrate = 8;

    /// <summary>
    ///     Gets or sets the id.
    /// </summary>
    /// <value>The id.</value>
    public Guid Id
    {
        get => id;
        set => id = value;
    }

    #region Normalizing Methods

    /// <summary>
    ///     Normalizes the value
    /// </summary>
    /// <param name="value">The byte array to normalize to</param>
    /// <returns>The normalized array.</returns>
    public byte[] Normalized16BitValue(byte[] value)
    {
        var normalize = new byte[value.Length];

        Span<byte> span = stackalloc byte[2];

        // The input is read as little-endian 16-bit pairs; the array length must be even, or
        // value[i + 1] goes past the end.
        for (var i = 0; i < value.Length; i += 2)
        {
            span[0] = value[i];
            span[1] = value[i + 1];

            var v = BitConverter.ToInt16(span);

            v = Normalized16BitValue(v);

            // TryWriteBytes uses the machine's byte order, which matches the little-endian read on
            // little-endian platforms.
            BitConverter.TryWriteBytes(normalize.AsSpan(i), v);
        }

        return normalize;
    }

    public byte[] Normalized8BitValue(byte[] value)
    {
        var normalize = new byte[value.Length];

        for (var i = 0; i < value.Length; i++)
            normalize[i] = (byte)Normalized8BitValue(value[i]);

        return normalize;
    }

    public short Get16BitGainedValue(short value)
    {
        // A Gain of 1 stands for "no gain", since setting 0 stores 1; the effect of a real Gain of
        // 1 (+1%) is therefore skipped.
        if (Gain != 1)
        {
            // Gain is a percentage added to the sample. For example, a Gain of 50 turns 1000 into
            // 1500, and the result is clamped to the 16-bit range.
            value = Convert.ToInt16(Math.Max(Math.Min(value + ((value * Gain) / 100), 32767), -32768));
        }

        return value;
    }

    public short Normalized16BitValue(short value)
    {
        // a little short cut for silence
        if (value == 0)
            return 0;


        var v = Get16BitGainedValue(value);

        // we need to calculate the ratio to base on
        // lets do the negative value first.
        if (value < 0)
        {
            // avoid division by-zero error
            if (NormalizeNeg == -32768F || NormalizeNeg == 0)
                return v;


            // This scales the negative peak NormalizeNeg up to -32768. For example, with a peak of
            // -16384, a sample of -8192 becomes -16384.
            var negative = (v * -32768) / NormalizeNeg;

            // limit output
            if (negative < -32768)
                return -32768;

            return (short)negative;
        }

        // Avoid a division by zero error
        if (NormalizePos == 32767F || NormalizePos == 0)
            return v;

        // This scales the positive peak NormalizePos up to 32767. For example, with a peak of
        // 16383, a sample of 8000 becomes about 16000.
        var positive = (v * 32767) / NormalizePos;

        // Don't allow the positive peak to go past 32767.
        if (positive > 32767)
            return 32767;

        return (short)positive;
    }

    public short Get8BitGainedValue(short value)
    {
        if (Gain != 1)
        {
            // 8-bit samples are unsigned, centred on 127; gain moves a sample away from that
            // centre by the given percentage.
            int intvalue = value;
            // From Center to high
            if (value < 127)
            {
                intvalue -= ((127 - value) * Gain) / 100;
            }
            // From Center to low
            else
            {
                intvalue += ((value - 127) * Gain) / 100;
            }

            // Limit
            intvalue = Math.Min(intvalue, 255);
            intvalue = Math.Max(intvalue, 0);

            value = Convert.ToInt16(intvalue);
        }

        return value;
    }

    public short Normalized8BitValue(short value)
    {
        var v = Get8BitGainedValue(value);

        // When both values are at the 8-bit defaults, only gain is applied.
        if (NormalizeNeg == 127 && NormalizePos == 127)
            return v;

        // Middle value, Avoid everything
        if (value == 127)
            return 127;

        // we need to calculate the ratio to base on
        // lets do the upper part first.
        float ratio;

        if (value > 127)
        {
            // The ratio grows by NormalizePos / 255, so a value of 127 gives a ratio of about 1.5.
            ratio = 1.0f + (NormalizePos / 255);

            return (short)Math.Clamp(127 + ((v - 127) * ratio), 0f, 255f);
        }

        ratio = 1.0f + (NormalizeNeg / 127);

        // Results here are clamped to 0..255, so a large ratio cannot push the value below 0
        // before the cast.
        return (short)Math.Clamp(127 - ((127 - v) * ratio), 0f, 255f);
    }


    /// <summary>
    ///     Normalization for negative values
    /// </summary>
    public float NormalizeNeg
    {
        get
        {
            // calculate it first
            if (normalizeneg == -1000000)
            {
                if (Bitrate == 8)
                    normalizeneg = 127;
                else
                    normalizeneg = -32768;
            }

            return normalizeneg;
        }
        set => normalizeneg = value;
    }

    private float normalizeneg = -1000000;

    public int Gain
    {
        get => gain;
        set
        {
            // A gain of 0 is stored as 1, which the gain methods treat as "no change".
            if (value == 0)
            {
                gain = 1;

                return;
            }

            // Gain is kept between -1000 and 1000 percent.
            if (value <= -1000)
            {
                gain = -1000;

                return;
            }

            if (value >= 1000)
            {
                gain = 1000;

                return;
            }

            gain = value;
        }
    }

    /// <summary>
    ///     Normalization for positive values
    /// </summary>
    public float NormalizePos
    {
        get
        {
            // calculate it first
            if (normalizepos == 1000000)
            {
                if (Bitrate == 8)
                    normalizepos = 127;
                else
                    normalizepos = 32767;
            }

            return normalizepos;
        }
        set => normalizepos = value;
    }

    private int gain = 1;
    private float normalizepos = 1000000;

    #endregion


    /// <summary>
    ///     Returns true if we should _generate_ silence (no file)
    /// </summary>
    /// <value><c>true</c> if this instance is silence; otherwise, <c>false</c>.</value>
    public bool IsSilence => sourcefile == null;

    /// <summary>
    ///     Counts this block and all the blocks following it.
    /// </summary>
    public int ChildrenCount
    {
        get
        {
            var count = 0;
            DataBlock child = this;

            // Only the blocks after this one are walked; earlier blocks are not counted.
            while (child != null)
            {
                count++;
                child = child.Next;
            }

            return count;
        }
    }

    /// <value>The next.</value>
    public DataBlock Next { get; set; }


    /// <value>The previous.</value>
    public DataBlock Previous { get; set; }


    private uint samplespersecond;

    /// <summary>
    /// The length of the block, in seconds
    /// </summary>
    /// <value>The duration.</value>
    public float Duration => SamplesPerSecond > 0 ? SamplesCount / (float)SamplesPerSecond : 0;

    /// <summary>
    ///     Gets the number of samples in this block, from the sample range
    ///     in the source file.
    /// </summary>
    public long SamplesCount => SourceFileSampleEnd - SourceFileSampleStart;

    /// <summary>Multiplier, based on the bitrate of the source file (8 = 1, 16 = 2)</summary>
    private uint Multiplier
    {
        get
        {
            // Any depth other than 16 counts as one byte per sample.
            if (Bitrate == 16)
                return 2;

            return 1;
        }
    }

    /// <summary>
    ///     The size of the data samples (left + right)
    /// </summary>
    public uint DataSize => (uint)(SamplesCount * Multiplier);

    /// <summary>
    ///     Size of the file is the DataSize plus the RIFF header (44 bytes)
    /// </summary>
    public uint FileSize
    {
        get
        {
            // An empty block reports a size of 0 instead of a header with no data.
            if (DataSize > 0)
                return DataSize + 44;

            return 0;
        }
    }

    /// <summary>
    ///     Sample location in the original source file
    /// </summary>
    public long SourceFileSampleStart { get; set; }

    /// <summary>Sample location in the original source file</summary>
    public long SourceFileSampleEnd { get; set; }

    /// <summary>The file this block is from. (null if silence)</summary>
    /// <value>The source file.</value>
    /// <remarks>
    ///     We need to keep this around in case the user splits the block
    ///     into smaller blocks so it is easy to create a block from a portion of
    ///     this block.
    /// </remarks>
    public SourceFile SourceFile => sourcefile;
    private readonly SourceFile sourcefile;

    /// <summary>
    ///     Use this to ensure you get the correct sample number from this file.
    ///     Because we can split blocks, it is important that we provide the correct
    ///     sample range relative to how the user has modified this block .. at
    ///     runtime.  This only returns samples that are relative to the actual SourceFile
    /// </summary>
    /// <param name="tosample">The to sample.</param>
    public long RelativeTo(long tosample)
    {
        // The walk through Previous costs time in proportion to the number of earlier blocks.
        long prevsamples = 0;
        DataBlock node;

        // Go from 0 to the beginning of this node
        // Getting all of the previous sample counts
        // from blocks.  Then from the source start of this
        // node, to the requested sample.
        for (node = Previous; node != null; node = node.Previous)
            prevsamples += node.SamplesCount;

        // This turns a position in the whole chain into a position in this block's source file.
        // For example, with 1000 samples in earlier blocks and a start of 500, a request for 1200
        // gives 700.
        var retsample = tosample - prevsamples + SourceFileSampleStart;

        // This is safe because we only allow you to create blocks
        // that are more than 50ms long.. hmm.. 20ms long (8/17/04)
        // 50 ms * 16 = 800 ... and at 44,100 SAMPLES per second
        // that's 35,280 bytes per second..
        // {800 / 44100} * 35280 = 639 bytes.  So this is safe.
        if (retsample < 100)
            retsample = 0;

        return retsample;
    }

    /// <summary>
    ///     Gets the abs start of this block in relation to the beginning
    ///     of the file.
    /// </summary>
    public long GetAbsStart()
    {
        long prevsampleslength = 0;

        // walk through my children
        for (DataBlock node = Previous; node != null; node = node.Previous)
            prevsampleslength += node.SamplesCount;

        // Sums only the lengths of earlier blocks; this block's own start in its source file is
        // not included.
        return prevsampleslength;
    }


    private System.Guid id = Guid.NewGuid();
}
