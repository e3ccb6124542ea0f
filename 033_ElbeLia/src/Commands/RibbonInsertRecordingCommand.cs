/*
 * Runs from a recordings gallery. The first argument must be a RecordingsGalleryButton, and the
 * recording on that button's item is passed to InsertSlideDialog.InsertRecording.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands
{
	public sealed class RibbonInsertRecordingCommand : BaseCommand
	{
		internal RibbonInsertRecordingCommand()
		{
			Events = ProjectEvent.CurrentSlideChanged;
			Enabled = true;
		}

		public override string Text
		{
			get { return Properties.Resources.InsertRecording; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		protected override void OnExecute(params object[] values)
		{
			// Null or empty arguments end the command with no effect. So does a first value of
			// another type, or a button whose item has no recording.
			if (IsNullOrEmpty(values))
				return;

			var value = values[0] as RecordingsGalleryButton;
			if (value != null)
			{
				var recording = value.Item.Recording;

				if (recording != null)
				{
					// Any pending edit in the slide view is committed first, when a stage exists,
					// so it is applied before the recording is inserted.
					if (Stage != null)
					{
						Stage.SlideView.Commit(false);
					}
                    InsertSlideDialog.InsertRecording(recording);
				}
			}

		}

		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
