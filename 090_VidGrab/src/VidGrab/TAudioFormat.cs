/*
 * Declares the audio encoder's output format choices as a plain enum. No member has an explicit
 * value, so af_default is 0 and the rest count up in listed order. af_8000_8b_1ch is 1 and
 * af_48000_16b_2ch is 28.
 */
namespace VidGrab
{
    /// <summary>
    /// Audio Format type for audio encoder.
    /// </summary>
    public enum TAudioFormat
    {
        /// <summary>
        /// default source format
        /// </summary>
        af_default,
        /// <summary>
        /// Inserting or reordering any member shifts the number of every member after it.
        /// </summary>
        af_8000_8b_1ch,
        af_8000_8b_2ch,
        af_8000_16b_1ch,
        af_8000_16b_2ch,
        af_11025_8b_1ch,
        af_11025_8b_2ch,
        af_11025_16b_1ch,
        af_11025_16b_2ch,
        af_16000_8b_1ch,
        af_16000_8b_2ch,
        af_16000_16b_1ch,
        af_16000_16b_2ch,
        af_22050_8b_1ch,
        af_22050_8b_2ch,
        af_22050_16b_1ch,
        af_22050_16b_2ch,
        af_32000_8b_1ch,
        af_32000_8b_2ch,
        af_32000_16b_1ch,
        af_32000_16b_2ch,
        af_44100_8b_1ch,
        af_44100_8b_2ch,
        af_44100_16b_1ch,
        af_44100_16b_2ch,
        af_48000_8b_1ch,
        af_48000_8b_2ch,
        af_48000_16b_1ch,
        af_48000_16b_2ch
    };
}
