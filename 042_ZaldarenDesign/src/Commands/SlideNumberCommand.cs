/*
 * Status text showing where the user is in the project. A layout reports master text, and a slide
 * in a scene reports "slide X of Y". Otherwise it reports the current scene's position or, with
 * only a project open, the project's scene count. ToolTipTitle follows the same branch order with
 * matching titles. The scene text and scene count are virtual, so a subclass may supply its own.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class SlideNumberCommand : BaseCommand
	{
		public SlideNumberCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;

			Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged;
			Visible = false;
		}

		public override string Text
		{
			get
			{
				if (ProjectProvider.CurrentSlide is not null)
				{
					// A current slide that is neither a layout nor in a scene falls through these
					// branches and yields an empty string.
					if (ProjectProvider.CurrentSlide is IBaseLayout blayout)
					{
						return Resources.SlideMasterText;
                    }
					else if (ProjectProvider.CurrentSlide.Scene is not null)
					{
						// Index is zero-based, so the third slide of five shows as 3 of 5.
						return string.Format(Resources.SlideXofY, ProjectProvider.CurrentSlide.Index + 1, ProjectProvider.CurrentSlide.Scene.Slides.Count);
					}
				}
				else if (ProjectProvider.CurrentScene is not null)
				{
					return SceneNumberText;
				}
				else if (HasProject)
				{
					int count = NumberOfScenes;

					// A single scene uses its own text instead of the counted format.
					if (count == 1)
					{
						return Resources.OneScene;
					}

					return string.Format(Resources.ManyScenes, count);
				}

				return string.Empty;
			}
		}

		public override string ToolTipTitle
		{
			get
			{
                if (ProjectProvider.CurrentSlide is not null)
                {
                    if (ProjectProvider.CurrentSlide is IBaseLayout blayout)
                    {
                        return Resources.SlideMasterToolTip;
                    }
                    else if (ProjectProvider.CurrentSlide.Scene is not null)
                    {
                        return Resources.SlideNumber;
                    }
                }
                else if (ProjectProvider.CurrentScene is not null)
				{
					return Resources.SceneNumber;
				}
				else if (HasProject)
				{
					return Resources.NumberOfScenes;
				}
				return string.Empty;
			}
		}

		protected virtual string SceneNumberText => string.Format(Resources.SceneXofY, ProjectProvider.CurrentScene.Index + 1, ProjectProvider.CurrentScene.Scenes.Count);

		protected virtual int NumberOfScenes => ProjectProvider.Current.Scenes.Count;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{ 
			Enabled = true;
			// Enabled is always set to true, while visibility tracks whether a project is open.
			Visible = HasProject;
			Refresh();
		}
	}
}
