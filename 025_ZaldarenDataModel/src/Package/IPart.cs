/*
 * Describes one XML part of a package. It is itself a container of child parts, exposes its
 * content as an XDocument, and can add media data parts of a given MediaDataPartType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Package
{
    public interface IPart : IPartContainer
    {
        Uri Uri { get; }

        string ContentType { get; } // MIME content type  of part including attributes

        string RelationshipType { get; }

        // True if the part has been loaded.
        bool Loaded { get; }

        XDocument Document { get; set; }

        long Copy(IMediaDataPart mediaDataPart);

        Stream Read();

        Stream Write();

        /// <summary>
        /// Receives the package, the parent part, the target URI, the relationship id and a map of
        /// parts already loaded, keyed by URI.
        /// </summary>
        void Load(
            IPackage openXmlPackage,
            IPart parent,
            Uri uriTarget,
            string id, // Relationship id
            Dictionary<Uri, IPart> loadedParts);

        /// <summary>
        /// Receives the package, the parent part, a content type and a target extension.
        /// </summary>
        void CreateInternal(
            IPackage parentPackage,
            IPart parent,
            string contentType,
            string targetExt);

        IMediaDataPart AddMediaDataPart(MediaDataPartType mediaDataPartType, string targetName);

        void Save();

        void Destroy();
    }
}
