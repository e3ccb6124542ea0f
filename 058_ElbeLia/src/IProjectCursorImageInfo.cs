/*
 * A cursor image stored in a project, with asset use and consumption, clipboard data, and a flag
 * for user-added entries.
 */
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia;

public interface IProjectCursorImageInfo : ICursorImageInfo, IAssetUser, IAssetConsumer, IClipboardProjectDataProvider
{
    bool AddedByUser { get; }
}
