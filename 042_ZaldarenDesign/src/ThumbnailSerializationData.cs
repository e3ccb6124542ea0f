using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Serialized by hand through GetObjectData so the stored names stay fixed no matter how the
    /// properties are renamed.
    /// </summary>
    [Serializable]
    internal sealed class ThumbnailSerializationData : ISerializable
    {
        private const string IdSerializationName = "id";
        private const string MaxDimensionSerializationName = "maxDimension";
        private const string ImageDataSerializationName = "imageData";


        /// <summary>
        /// Gets the thumbnail identifier.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the maximum dimension of the thumbnail, in pixels.
        /// </summary>
        public int MaxDimensionPixels { get; }

        /// <summary>
        /// Gets the thumbnail image data.
        /// </summary>
        public byte[] ImageData { get; }

        /// <summary>
        /// The array is kept as given, not copied, so the caller must not change it afterwards.
        /// </summary>
        public ThumbnailSerializationData(Guid id, int maxDimensionPixels, byte[] imageData)
        {
            Id = id;
            MaxDimensionPixels = maxDimensionPixels;
            ImageData = imageData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailSerializationData"/> class.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Streaming context.</param>
        private ThumbnailSerializationData(SerializationInfo info, StreamingContext context)
        {
            // All three values are required; a stream missing any of them throws here, unlike the
            // guid fallback in ThumbnailProvider.
            Id = (Guid)info.GetValue(IdSerializationName, typeof(Guid));
            MaxDimensionPixels = info.GetInt32(MaxDimensionSerializationName);
            // ImageData holds encoded image bytes, PNG when made by CreateSerializationData, not
            // raw pixels.
            ImageData = (byte[])info.GetValue(ImageDataSerializationName, typeof(byte[]));
        }

        /// <inheritdoc/>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdSerializationName, Id, typeof(Guid));
            info.AddValue(MaxDimensionSerializationName, MaxDimensionPixels);
            info.AddValue(ImageDataSerializationName, ImageData, typeof(byte[]));
        }
    }
}
