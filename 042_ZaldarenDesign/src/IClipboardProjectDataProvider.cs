/*
 * Source of the project references carried by clipboard content: asset, layout, variable and
 * extra-data guids. Each kind has a call that updates, renames or replaces the referenced item.
 * UpgradeAutofit returns a bool and DowngradeAutofit returns nothing, and ScaleText applies a
 * scale factor to text.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Design.Triggers;
namespace Zaldaren.Design;

public interface IClipboardProjectDataProvider
{
    IProject Project { get; }

    List<Guid> GetAssetGuids();

    void UpdateAsset(Guid oldAssetGuid, IAsset newAsset);

    List<Guid> GetLayoutGuids(IProject project);
    void UpdateGuids(GuidChangedEventArgs e);

    List<Guid> GetVariableGuids();
    void UpdateVariable(IVariable oldVariable, IVariable newVariable);
    void RenameVariable(IVariable variable, string oldName, string newName);
    IEnumerable<Guid> GetExtraDataGuids(IProject project);
    object GetExtraDataObject(Guid guid);
    void UpdateExtraData(object extraDataObject, Guid guid);

    bool UpgradeAutofit();
    void DowngradeAutofit();

    void ScaleText(float scale);
}
