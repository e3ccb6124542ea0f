/*
 * A slide master strip that limits which masters can be selected and loaded, based on a role-based
 * mode. In Master mode, or for a null master, it defers to the base strip. In Content or Feedback
 * mode only masters whose role matches are selectable or loaded, and all others are silently
 * skipped. Changing the mode resets the strip and, if the slide master view is showing and a theme
 * is set, reloads that theme so the new filter applies at once.
 */
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;

namespace ElbeLia.Controls
{
	internal sealed class exSlideMasterStrip : SlideMasterStrip
	{
		private SlideMasterStripMode mode;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SlideMasterStripMode Mode
		{
			get { return mode; }
			set
			{
				// Assigning the current mode again does nothing, so there is no reset and no theme
				// reload.
				if (mode == value)
					return;

				mode = value;

				Reset();

				if (BaseCommand.View == ViewType.SlideMaster && Theme is { } theme)
					LoadTheme(theme);
			}
		}

		public override bool CanSelectMaster(IMasterSlide master)
		{
			// A null master or the Master (unrestricted) mode defers to the base rules. Any other unlisted mode
			// makes every master unselectable.
			if (master == null || Mode == SlideMasterStripMode.Master)
				return base.CanSelectMaster(master);

			switch (Mode)
			{
				case SlideMasterStripMode.Content:

					// The cast throws if a non-null master does not implement IHasRole.
					if (((IHasRole)master).Role == "Content")
						return true;

				break;
				case SlideMasterStripMode.Feedback:

					if (((IHasRole)master).Role == "Feedback")
						return true;
						break;
			}
			return false;
		}

		protected override void LoadMaster(IMasterSlide master)
		{
			if (master == null || Mode == SlideMasterStripMode.Master)
			{
				base.LoadMaster(master);
				return;
			}

			switch (Mode)
			{
				case SlideMasterStripMode.Content:

					if (((IHasRole)master).Role == "Content")
						base.LoadMaster(master);

				break;

				case SlideMasterStripMode.Feedback:

					if (((IHasRole)master).Role == "Feedback")
						base.LoadMaster(master);
				break;
			}
		}

		public exSlideMasterStrip(SlideView slideView) : base(slideView)
		{
			AccessibleName = "exSlideMasterStrip";
		}
	}
}
