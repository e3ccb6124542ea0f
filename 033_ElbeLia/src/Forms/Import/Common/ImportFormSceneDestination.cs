/*
 * Lists localized scene destinations for imports: the source's scene, a new scene, or the current
 * scene.
 */
using Zaldaren.Attributes;

namespace ElbeLia.Forms.Import.Common;

[LocalizableDescription(typeof(ImportFormSceneDestinationInfo))]
public enum ImportFormSceneDestination
{
    SameAsSource,

    NewScene,

    CurrentScene
}
