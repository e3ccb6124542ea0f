namespace Zaldaren.ThreeSixty.Model {
    using System;

    /// <summary>
    /// Represents an error raised when backfill usage can't be calculated without source content.
    /// </summary>
    [Serializable]
    public class TranslationBackfillSourceContentRequiredException : Exception {
        /// <summary>
        /// As a public const, this text is copied into referencing assemblies when they compile, so
        /// changing it needs those assemblies rebuilt. The parameterless constructor always passes
        /// it as the exception message.
        /// </summary>
        public const string SourceContentRequiredMessage = "Source content is required to determine Universal Credits backfill usage";

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationBackfillSourceContentRequiredException"/> class.
        /// </summary>
        public TranslationBackfillSourceContentRequiredException()
            : base(SourceContentRequiredMessage) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationBackfillSourceContentRequiredException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected TranslationBackfillSourceContentRequiredException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }
    }
}
