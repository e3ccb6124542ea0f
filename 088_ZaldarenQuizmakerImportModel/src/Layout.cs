/*
 * A Question built from a layout object that also records the layout's InternalGuid.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class Layout : Question
{
	public Layout(object layout, QuizProject project)
        : base(layout, project)
    {
        this.InternalGuid = GetProperty<Guid>(layout, "InternalGuid");
    }

    public Guid InternalGuid { get; private set; }
}
