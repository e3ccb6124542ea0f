/*
 * A scene's id, name and list of slide metadata.
 */
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface ISceneMetadata
{
    string Id { get; }

    string Name { get; }

    IList<ISlideMetadata> SlideMetadatas { get; }
}
