/*
 * Marks the project dirty and repaints the stage in one call.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Internal;

internal sealed class ProjectInvalidator : IProjectInvalidator
{
	private readonly IProject project;
	private readonly ILayeredImage stage;

	public ProjectInvalidator(IProject project, ILayeredImage stage)
	{
		this.project = project;
		this.stage = stage;
	}

	public void Invalidate()
	{
		project.MakeDirty(false);
		// The stage may be null, and then only the dirty flag is set.
		stage?.Invalidate();
	}
}
