namespace Zaldaren.IO.Packaging
{
    using System.Resources;

    internal interface IDataTransform
    {
        // Summary:
        //     Processes a stream through a content encoding transform and returns the result
        System.IO.Stream GetTransformedStream(System.IO.Stream encodedDataStream, System.Collections.IDictionary transformContext);
        /// <summary>
        /// Tells whether the transform's settings are fixed.
        /// </summary>
        bool FixedSettings { get; }
        //
        // Summary:
        //     Is the content encoding transform ready to be used?
        bool IsReady { get; }
        //
        // Summary:
        //     Gets an object (any object) that identifies the transform that retrieved it.
        object TransformIdentifier { get; }
    }
}
