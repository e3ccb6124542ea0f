namespace Zaldaren.SwfSource.Tags.Video
{
    /// <summary>
    /// <see cref="AudioData"/> stub containing raw data.
    /// </summary>
    /// <remarks>If you have mp3/nellymoser/whatever stream data, extend the <see cref="AudioData"/> class with the proper chunk parser.</remarks>
    public sealed class RawAudioData : AudioData
    {
        private byte[] _rawData;
        /// <summary>
        /// <see cref="AudioData.WriteData"/> implementation.
        /// </summary>
        /// <param name="writer">stream to write data to.</param>
        protected override void WriteData(BitStreamWriter writer)
        {
            // Aligns to a byte boundary first, because the raw bytes go directly to the underlying
            // stream and would otherwise land before pending bits.
            writer.Align();
            // The data is written as-is with no length prefix; a null RawData fails here.
            writer.Stream.Write(_rawData, 0, _rawData.Length);
        }
        /// <summary>
        /// Raw data that will be written to the flv stream.
        /// </summary>
        public byte[] RawData
        {
            get
            {
                return _rawData;
            }
            set
            {
                _rawData = value;
            }
        }
    }
}
