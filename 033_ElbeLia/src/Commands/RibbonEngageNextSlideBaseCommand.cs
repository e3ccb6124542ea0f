/*
 * Abstract base for the next-slide button commands. It listens for slide, selection and history
 * changes. It exposes a check that is true only when exactly one shape is selected, that shape is
 * an Engage shape, and its major version is 2 or lower.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
	public abstract class RibbonEngageNextSlideBaseCommand : BaseCommand
	{
		public RibbonEngageNextSlideBaseCommand()
		{
			Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
		}

		protected bool EngageWebObjectSupportsNextSlideButton
		{
			get
			{
				if (ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentSlideBase.SelectedShapes.Count == 1)
				{
					if (ProjectProvider.CurrentSlideBase.SelectedShapes[0] is IEngageWebObjectShape shape)
					{
						// Example: major version 2 gives true and major version 3 gives false.
						return shape.EngageVersionMajor <= 2;
					}
				}

				return false;
			}
		}
	}
}
