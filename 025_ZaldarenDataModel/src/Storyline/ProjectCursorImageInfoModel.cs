/*
 * Extends a cursor image entry with an asset guid and a flag marking cursors added by the user,
 * and reports that asset as a media reference.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Collections.Generic;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("projCur")]
    public sealed class ProjectCursorImageInfoModel : CursorImageInfoModel
    {
        /// <summary>
        /// Adds the base entries first, then AssetGuid. Because the target is a set, an asset that
        /// is already listed or shared by several cursors is kept only once.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add(AssetGuid);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ProjectCursorImageInfoModel>(deep);
        }

        [Schema("assetG")]
        public GuidValue AssetGuid { get; set; } = System.Guid.Empty;

        [Schema("user")]
        public BooleanValue AddedByUser { get; set; } = false;
    }
}
