/*
 * A ribbon combo box offering the two timer start modes of the current quiz. Update and
 * SetCheckedItem copy the quiz's TimerMode into the items' checked state and into SelectedItem. A
 * user selection writes the chosen mode back to the quiz inside an undo group, then resyncs the
 * checks.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Design.Commands;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using ElbeLia.Properties;
using Zaldaren.Undo;
using Zaldaren.Collections;
using ElbeLia.Shared.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal sealed class RibbonResultSlidesStartTimerCombo : RibbonComboBox
	{
		public RibbonResultSlidesStartTimerCombo()
		{
			DisplaySize = new Size(100, 18);
			ShowScrollBar = false;
			Items.Add(new RibbonResultSlidesStartTimerComboItem(TimerMode.StartOnFirstInteraction));
			Items.Add(new RibbonResultSlidesStartTimerComboItem(TimerMode.StartOnCourseStart));
			// The drop-down width is calculated from the items; the height is fixed for the two
			// entries.
			DropDownSize = new Size(CalculatedDropDownWidth, 54);
		}

		/// <summary>
		/// Update the combo state
		/// </summary>
		public void Update()
		{
			SetCheckedItem();
		}

		private void SetCheckedItem()
		{
			var quiz = RibbonTabResultCommand.GetQuiz();
			// With no quiz, the items keep whatever check state they already had.
			if (quiz != null)
			{
				// The cast in the loop holds because the constructor adds only
				// RibbonResultSlidesStartTimerComboItem instances.
				foreach (RibbonResultSlidesStartTimerComboItem item in Items)
				{
					if (quiz.TimerMode == item.TimerMode)
					{
						item.Checked = true;
						SelectedItem = item;
					}
					else
					{
						item.Checked = false;
					}
				}
			}
		}

		protected override void OnSelectedItemChanged(EventArgs e)
		{
			base.OnSelectedItemChanged(e);
			var selectedItem = SelectedItem as RibbonResultSlidesStartTimerComboItem;
			var quiz = RibbonTabResultCommand.GetQuiz();
			// The mode comparison means that re-selecting the current mode, including a selection
			// made by SetCheckedItem, records no undo group.
			if (quiz != null && quiz.TimerMode != selectedItem.TimerMode)
			{

				using (var group = quiz.UndoManager.BeginUndoGrouping(ElbeLia.Shared.Properties.Resources.StartTimer))
				{
					// The quiz is added to the group before its TimerMode changes, so the group
					// holds the quiz in its earlier state.
					group.Add(quiz);
					quiz.TimerMode = selectedItem.TimerMode;
				}
			}
			// The checks are resynced on every selection, whether or not the quiz changed.
			SetCheckedItem();

		}
	}

	internal sealed class RibbonResultSlidesStartTimerComboItem : GalleryButton
	{
		private readonly TimerMode timerMode;

		internal RibbonResultSlidesStartTimerComboItem(TimerMode timerMode)
		{
			this.timerMode = timerMode;
			MinimumSize = new Size(96, 22);
			Padding = new WidgetEdges(2, 2, 2, 2);
		}

		public TimerMode TimerMode
		{
			get { return timerMode; }
		}

		public override string Text
		{
			get
			{ 
				// Any mode other than StartOnFirstInteraction shows the first-slide label. The
				// setter passes the text to the base, but this getter never reads it.
				switch (timerMode)
				{
					case TimerMode.StartOnFirstInteraction:
						return ElbeLia.Shared.Properties.Resources.WithFirstQuestion;
					default:
						return ElbeLia.Shared.Properties.Resources.WithFirstSlide;
				} 
			}
			set
			{
				base.Text = value;
			}
		}
	}
}
