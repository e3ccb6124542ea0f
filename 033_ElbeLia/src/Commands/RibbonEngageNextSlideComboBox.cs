/*
 * Ribbon combo box that lists every ShowNextSlideButtonOptions value and edits the next-slide
 * button option of the single selected Engage shape. Update checks and selects the item that
 * matches the shape's current option. Choosing an item writes its option to the shape and then
 * resyncs the checks. Each item shows the localized description of its option.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Reactive;
using Zaldaren.Design;
using ElbeLia.Shapes;
using Zaldaren;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageNextSlideComboBox : RibbonComboBox
	{
		public RibbonEngageNextSlideComboBox()
		{
			DisplaySize = new Size(145, 22);

			foreach (ShowNextSlideButtonOptions option in Enum.GetValues(typeof(ShowNextSlideButtonOptions)))
			{
				Items.Add(new RibbonEngageNextSlideComboItem(option));
			}

			// The drop-down height allows 17 pixels per item plus 4; for example, three options
			// give 3 * 17 + 4 = 55.
			DropDownSize = new Size(155, Items.Count * 17 + 4);
		}

		protected override Size MeasureCore(RenderingContext context)
		{
			// Returns the same fixed size as DisplaySize, whatever the rendering context.
			return new Size(145, 22);
		}

		public void Update()
		{
			SetCheckedItem();
		}

		private void SetCheckedItem()
		{
			// With no slide, or with zero or several shapes selected, the checks are left as they
			// were.
			if (ProjectProvider.CurrentSlideBase == null ||
			    ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
				return;

			if (ProjectProvider.CurrentSlideBase.SelectedShapes[0] is IEngageWebObjectShape shape)
			{
				foreach (RibbonEngageNextSlideComboItem item in Items)
				{
					// Every item is rewritten. If no item matches the shape's option, none is
					// checked and SelectedItem keeps its previous value.
					item.Checked = shape.NextSlideButtonOption == item.ButtonOptions;

					if (item.Checked)
					{
						SelectedItem = item;
					}
				}
			}
		}

		protected override void OnSelectedItemChanged(EventArgs e)
		{
			base.OnSelectedItemChanged(e);

			if (ProjectProvider.CurrentSlideBase == null ||
			    ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
				return;

			if (SelectedItem is RibbonEngageNextSlideComboItem engageItem)
			{
				if (ProjectProvider.CurrentSlideBase.SelectedShapes[0] is IEngageWebObjectShape shape)
				{
					// The option is written before SetCheckedItem runs, so the checks reflect the
					// new value.
					shape.NextSlideButtonOption = engageItem.ButtonOptions;
				}
			}

			SetCheckedItem();
		}
	}

	public sealed class RibbonEngageNextSlideComboItem : GalleryButton
	{
		public RibbonEngageNextSlideComboItem(ShowNextSlideButtonOptions options)
		{
			MinimumSize = new Size(150, 13);
			Padding = new Zaldaren.Ribbon.WidgetEdges(2, 1, 2, 1);
			ButtonOptions = options;
		}


		public ShowNextSlideButtonOptions ButtonOptions { get; set; }

		public override string Text
		{
			// The caption always comes from the localized description of ButtonOptions.
			get { return CommonUtils.GetLocalizedDescription(ButtonOptions); }
			set { base.Text = value; }
		}
	}
}
