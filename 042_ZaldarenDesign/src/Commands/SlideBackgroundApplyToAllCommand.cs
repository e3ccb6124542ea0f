/*
 * Applies the current slide's background to everything that shares its master role. Inside one
 * undo group it copies the appearance into each default-theme master with that role and resets
 * those masters' layouts. It then resets every matching slide and sub-slide across all scenes so
 * they fall back to the master. The stage is redrawn afterwards.
 */
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class SlideBackgroundApplyToAllCommand : BaseCommand
	{
		internal SlideBackgroundApplyToAllCommand()
		{
			Shortcut = System.Windows.Forms.Shortcut.None;

			Events = ProjectEvent.None;
		}

        public override string Text => string.Empty;
        public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
			ISlideBase current = ProjectProvider.CurrentSlideBase;

			if (current is not null)
			{
				using (new WaitCursor())
				{
					using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.SlideBackgroundApplyToAllCommandTransactionName))
					{
						ITheme theme = Project.DefaultTheme;

						// Matching is by role string, so every master in the default theme with
						// the same role is updated, not only the current slide's own master.
						string role = current.MasterSlide.Role;

						foreach (IMasterSlide masterSlide in theme.MasterSlides)
						{
							if (masterSlide.Role == role)
							{
								// When the current appearance still uses defaults, the master
								// keeps its own appearance, but layouts and slides are still reset
								// below.
								if (current.Appearance.UsesDefaults == false)
								{
									// Each object is added to the undo group before it changes, so
									// undo can restore its earlier state.
									undoGroup.Add(masterSlide.Appearance);
									masterSlide.Appearance.CopyFrom(current.Appearance);
									masterSlide.Appearance.Change();
								}

								foreach (ILayout layout in masterSlide.Layouts)
								{
									undoGroup.Add(layout.Appearance);
									layout.ResetAppearance();
								}
							}
						}

						foreach (IScene scene in Project.GetAllScenes())
						{
							foreach (ISlide slide in scene.Slides)
							{
								if (slide.MasterSlide.Role == role)
								{
									undoGroup.Add(slide.Appearance);
									slide.ResetAppearance();
								}

								if (slide.HasSubSlides)
								{
									foreach (ISubSlide childSlide in slide.SubSlides)
									{
										if (childSlide.MasterSlide.Role == role)
										{
											undoGroup.Add(childSlide.Appearance);
											childSlide.ResetAppearance();
										}
									}
								}
							}
						}
					}

					Stage.Invalidate();
				}
			}
		}

		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = Project is not null;
		}
	}
}
