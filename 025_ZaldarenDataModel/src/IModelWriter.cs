/*
 * Disposable writer over an XContainer, with read and write streams. Slide, slide master and slide
 * layout parts are created by part id, and each call returns its own IModelWriter. Media, data
 * part and feature references are added by name or id, and the reference methods return a string.
 */
using System.IO;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Package;

namespace Zaldaren.DataModel
{
    public interface IModelWriter : System.IDisposable
    {
         XContainer XContainer { get; }

        Stream Read();
        Stream Write();

        bool CanRunExperiment(IFeature feature);
        bool CanAddUnknownContent { get; }
        IModelWriterContext Context { get; }

        bool PartExists(string partId);

        void Add(XObject content);

        IModelWriter AddNewSlidePart(string partId);

        IModelWriter AddNewSlideMasterPart(string partId);

        IModelWriter AddNewSlideLayoutPart(string partId);

        IMediaDataPart AddMediaDataPart(MediaDataPartType partType, string targetName);

        string AddMediaReference(string targetName);
        string AddMediaReference(System.Guid mediaId);

        string TryAddMediaReference(System.Guid mediaId);

        string AddDataPartReference<T>(string targetName)
            where T : IDataPartReferenceRelationship;

        void AddFeatureReference(string manifestFeatureName);
    }
}
