/*
 * Holds project cursor image entries as children and declares ProjectCursorImageInfoModel as its
 * child type. It is not sealed, so CursorListModel derives from it.
 */
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("projCursors")]
    [ChildElementInfo(typeof(ProjectCursorImageInfoModel))]
    public class ProjectCursorsModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ProjectCursorsModel>(deep);
        }
    }
}
