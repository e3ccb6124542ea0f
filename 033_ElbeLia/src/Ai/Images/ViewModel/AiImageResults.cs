/*
 * Holds one batch of generated images together with their generation data and a display file name
 * made from the description. It enumerates the images, and disposing the batch disposes all of
 * them together.
 */
using System.Linq;
using System.Collections;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Utils;
using System;
using System.Collections.Generic;

namespace ElbeLia.Ai.Images.ViewModel
{
    internal sealed class AiImageResults : IDisposable, IEnumerable<AiImageResult>
    {
        public List<AiImageResult> Images { get; }
        public AiImageGenerationData GenerationData { get; }
        public string FileName { get; }

        public AiImageResults(IEnumerable<AiImageResult> images, AiImageGenerationData generationData)
        {
            // The incoming sequence is enumerated once into a new list owned by this object.
            Images = new List<AiImageResult>(images);
            GenerationData = generationData;
            FileName = LabelHelper.MakeDisplayName(generationData.Description);
        }

        /// <summary>
        /// Every image in the list is disposed, including any that other code still references.
        /// </summary>
        public void Dispose()
        {
            foreach (var image in Images)
                image.Dispose();
        }

        public IEnumerator<AiImageResult> GetEnumerator() => Images.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Each access builds a new empty instance instead of sharing one.
        /// </summary>
        public static AiImageResults Empty => new AiImageResults(Enumerable.Empty<AiImageResult>(), AiImageGenerationData.Empty);
    }
}
