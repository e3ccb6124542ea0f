/*
 * Builds and refreshes the context menu shown for text being edited in a shape: clipboard entries,
 * exit, font and paragraph items, text style submenus, hyperlink commands, an optional custom item
 * from the slide view, and format and AI entries. The constructor stores the editor and view and
 * builds the items once. Before each display, OnBeforePopup sets visibility from the current shape
 * and selection and rebuilds the style submenus. The hyperlink handlers look up the selection's
 * link id in the editor's hyperlink list and find the matching trigger in its trigger list.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups.Context
{
	#region Imports

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Zaldaren.Configuration;
	using Zaldaren.Design.Commands;
	using Zaldaren.Design.Commands.Ribbon;
	using Zaldaren.Design.Commands.Ribbon.TextStyles;
	using Zaldaren.Design.Properties;
	using Zaldaren.Design.Shapes;
	using Zaldaren.Design.TextStyles.Model;
	using Zaldaren.Design.Triggers;
	using Zaldaren.Design.UI.Ribbon.Widgets;
	using Zaldaren.Drawing;
	using Zaldaren.Model;
	using Zaldaren.Model.Text;
	using Zaldaren.Model.Text.TextStyles;
	using Zaldaren.Resources;
	using Zaldaren.Timeline;
	using Zaldaren.Undo;
	using Zaldaren.Video;
	using Zaldaren.Video.Encoder;
	using Zaldaren.Windows.Forms;
	using Zaldaren.Windows.Forms.Ribbon;
	using Zaldaren.Ribbon;

	using FontDialog = Zaldaren.Design.UI.FontDialog;
	using Resources = Zaldaren.Design.Properties.Resources;

	#endregion

	[ToolboxItem(false)]
	public sealed class TextContextPopup : RibbonMenuContextPopup
	{
		private RibbonMenuItem exitmenuitem;
		private RibbonMenuItem fontmenuitem;
		private RibbonMenuItem paragraphmenuitem;
		private RibbonMenuItem newhyperlinkmenuitem;
		private RibbonMenuItem edithyperlinkmenuitem;
		private RibbonMenuItem openhyperlinkmenuitem;
		private RibbonMenuItem copyhyperlinkmenuitem;
		private RibbonMenuItem removehyperlinkmenuitem;
		/// <summary>
		/// These two stay null when the editor does not support text styles, which is why
		/// RefreshTextStylesMenus checks them.
		/// </summary>
		private RibbonMenu applyStylesMenu;
		private RibbonMenu updateStyleMenu;
		/// <summary>
		/// Stays null, with the separator, when the slide view is absent or offers no custom item;
		/// OnBeforePopup only checks referencesMenu.
		/// </summary>
		private RibbonMenu referencesMenu;
		private RibbonSeparator referencesSeparator;
		private RibbonMenu clipboardMenu;
		private PasteGallery pasteGallery;

		private readonly ITextEditor textEditor;
		private readonly SlideView slideView;

		private IHyperlinkList Hyperlinks { get { return textEditor.Hyperlinks; } }

		private ITriggerList Triggers { get { return textEditor.Triggers; } }

		private ITextFormatter Shape { get { return textEditor.Shape; } }

		/// <summary>
		/// AddClipboardItems puts the clipboard menu and paste gallery at positions 0 and 1.
		/// AddReferenceItem runs later and also inserts at 0 and 1, so when it adds the custom
		/// item, that item and its separator end up above the clipboard entries.
		/// </summary>
		private void InitializeComponent()
		{
			ItemSpacing = 0;

			AddClipboardItems();

			exitmenuitem = AddItem(Resources.ExitMenuItemText, "Text", Exit_Activate);
			fontmenuitem = AddItem(Resources.AndFontDotDotDot , "Text", Font_Activate);
			fontmenuitem.Image = Zaldaren.Resources.Properties.Resources.FontDialog;
			paragraphmenuitem = AddItem(Resources.AndParagraphDotDotDot, "Text", Paragraph_Activate);
			paragraphmenuitem.Image = Zaldaren.Resources.Properties.Resources.ParagraphDialog;

			if (textEditor.SupportsTextStyles)
			{
				var styles = AddItem(Resources.ApplyStyle, "TextStyles", (EventHandler)null);
				applyStylesMenu = new RibbonMenu();
				styles.Items.Add(applyStylesMenu);

				var update = AddItem(Resources.UpdateStyleFromSelection, "TextStyles", (EventHandler)null);
				updateStyleMenu = new RibbonMenu();
				update.Items.Add(updateStyleMenu);

				AddItem(Resources.CreateCustomStyleFromSelection, "TextStyles", (_,_) => Command.GetCommand<AddTextStyleCommand>().Execute()); 
			}

			newhyperlinkmenuitem = AddItem(Resources.AndHyperlinkDotDotDot, "Hyperlink", NewHyperlink_Activate);
			newhyperlinkmenuitem.Image = StockResources.GetSharedImage(StockImages.Link);

			edithyperlinkmenuitem = AddItem(Resources.EditHyperlinkCommandText, "Hyperlink", EditHyperlink_Activate);
			edithyperlinkmenuitem.Image = StockResources.GetSharedImage(StockImages.Link);

			openhyperlinkmenuitem = AddItem(Resources.OpenHyperlinkCommandText, "Hyperlink", OpenHyperlink_Activate);
			copyhyperlinkmenuitem = AddItem(Resources.CopyHyperlinkCommandText, "Hyperlink", CopyHyperlink_Activate);
			removehyperlinkmenuitem = AddItem(Resources.RemoveHyperlinkCommandText, "Hyperlink", RemoveHyperlink_Activate);
			removehyperlinkmenuitem.Image = Zaldaren.Resources.Properties.Resources.HyperlinkRemove;

			AddReferenceItem();

			AddItem("FormatShape", "Shape");

			if (Features.AiAssistantSubscription.IsAvailable())
			{
				AddItem("InsertAiTtsContextMenu", "AiTts");
			}
		}

		private void AddReferenceItem()
		{
			// A null slideView gives null here through the null-conditional call, so nothing is
			// added.
			var result = slideView?.GetCustomContextMenuItem();
			if (result == null)
			{
				return;
			}

			result.GroupName = "Custom";
			referencesMenu = new RibbonMenu();
			referencesMenu.Items.Add(result);
			referencesSeparator = new RibbonSeparator();
			Items.Insert(0, referencesMenu);
			Items.Insert(1, referencesSeparator);
		}

		private void RefreshTextStylesMenus()
		{
			if (textEditor.SupportsTextStyles && applyStylesMenu != null && updateStyleMenu != null)
			{
				AddStyles(applyStylesMenu, Command.GetCommand<ApplyTextStyleCommand>());
				AddStyles(updateStyleMenu, Command.GetCommand<UpdateTextStyleCommand>());
			}

			return;
			// Rebuilds a submenu from scratch on every popup. The existing items are disposed,
			// walking backward, before the list is cleared. Then a built-in header is added,
			// followed by the non-custom styles, and the custom header and custom styles only when
			// any exist. Hyperlink styles are left out of both groups.
			void AddStyles(RibbonMenu menu, ICommand command)
			{
				for (var i = menu.Items.Count - 1; i >= 0; i--)
				{
					menu.Items[i].Dispose();
				}
				menu.Items.Clear();

				menu.Items.Add(new RibbonMenuItemHeader(Resources.BuiltIn));
				var styles = FormatterContext.EditingTextStyles;
				Color? defaultColor = null;
				Color? backgroundColor = null;

				// Only while notes are being edited are the default and background colors filled
				// in and passed to each item; otherwise both stay null.
				if (FormatterContext.EditingNotes)
				{
					RibbonTextStylesPopup.GetDefaultNotesColors(out defaultColor, out backgroundColor);
				}

				foreach (var textStyle in styles.Where(textStyle => !textStyle.IsHyperlinkStyle && !textStyle.Type.IsCustom()))
				{
					menu.Items.Add(new TextStyleContextMenuItem(textStyle, command, defaultColor, backgroundColor));
				}

				if (styles.HasCustomStyles())
				{
					menu.Items.Add(new RibbonMenuItemHeader(Resources.Custom));
					foreach (var textStyle in styles.Where(textStyle => !textStyle.IsHyperlinkStyle && textStyle.Type.IsCustom()))
					{
						menu.Items.Add(new TextStyleContextMenuItem(textStyle, command, defaultColor, backgroundColor));
					}
				}
			}
		}

		private void NewHyperlink_Activate(object sender, EventArgs e)
		{
			var command = Command.GetCommand("RibbonHyperlink") as RibbonHyperlinkCommand;
			// When this editor is the slide view's in-place editor, the command runs as is; any
			// other editor is passed to AddEditHyperlink.
			if (textEditor == BaseCommand.SlideView.InplaceEditor)
				command.Execute();
			else
				command.AddEditHyperlink(textEditor);
		}

		private void EditHyperlink_Activate(object sender, EventArgs e)
		{
			var command = Command.GetCommand("RibbonHyperlink") as RibbonHyperlinkCommand;
			if (textEditor == BaseCommand.SlideView.InplaceEditor)
				command.Execute();
			else
				command.AddEditHyperlink(textEditor);
		}

		private void OpenHyperlink_Activate(object sender, EventArgs e)
		{
			var linkId = textEditor.Control.Document.Selection.LinkId;
			// A missing or empty link id means the selection holds no hyperlink, so nothing opens.
			if (!linkId.HasValue || linkId.Value == Guid.Empty) return;

			var hyperlink = Hyperlinks[linkId.Value];

			if (hyperlink == null) return;
			if (textEditor == null) return;

			var trigger = textEditor.Triggers.Find(hyperlink.TriggerGuid);
			if (trigger == null) return;

			// OpenLink reporting false leads to a warning box instead of silent failure.
			if (!CommonUtils.OpenLink(trigger.Data.Open))
			{
				MessageBoxEx.ShowWarning("The address of this site is not valid.  Check the address and try again.");
			}
		}

		private void CopyHyperlink_Activate(object sender, EventArgs e)
		{
			var textRange = textEditor.Control.Document.Selection;
			var linkId = textRange.LinkId;
			if (!linkId.HasValue || linkId.Value == Guid.Empty) return;

			var hyperlink = Hyperlinks[linkId.Value];

			if (hyperlink == null) return;

			var trigger = Triggers.Find(hyperlink.TriggerGuid);
			if (trigger == null) return;

			// The copy uses the selected hyperlink's text together with its trigger.
			hyperlink.CopyToClipboard(textRange.Hyperlink.Text, trigger);
		}

		private void RemoveHyperlink_Activate(object sender, EventArgs e)
		{
			var linkId = textEditor.Control.Document.Selection.LinkId;
			if (!linkId.HasValue || linkId.Value == Guid.Empty) return;

			var hyperlink = Hyperlinks[linkId.Value];

			var shape = Shape as ITextBox;

			// Everything is done inside one undo group. The shape, hyperlink and trigger are added
			// to the group before they are changed or removed.
			using (var undo = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.RemoveHyperlink))
			{
				if (shape != null) undo.Add(shape);
				if (hyperlink != null)
				{
					undo.Add(hyperlink);

					var trigger = Triggers.Find(hyperlink.TriggerGuid);
					if (trigger != null)
					{
						undo.Add(trigger);
						Triggers.Remove(trigger);
					}
				}

				// The id is removed from the editor's hyperlink list and from the document's
				// hyperlinks even when the lookup above found no hyperlink.
				Hyperlinks.Remove(linkId.Value);

				textEditor.Control.Document.Hyperlinks.Remove(linkId.Value);

				// Runs after the document change so the shape receives the document state without
				// the link.
				if (shape != null) shape.EditText = textEditor.Control.Document.State;
			}
		}

		private delegate void ExitTextDelegate();
		private void ExitText()
		{
			textEditor.Control.Control.Hide();
		}

		private void Exit_Activate(object sender, EventArgs e)
		{
			// BeginInvoke posts the hide to the control's message queue, so it runs after the
			// current menu handling. BeginInvoke needs a window handle, hence the check.
			if (textEditor.Control.Control.IsHandleCreated)
				textEditor.Control.Control.BeginInvoke(new ExitTextDelegate(ExitText));
		}

		private void Font_Activate(object sender, EventArgs e)
		{
			FontDialog.Show(BaseCommand.SlideView.InplaceEditor);
		}

		private void Paragraph_Activate(object sender, EventArgs e)
		{
			ParagraphDialog.Show(BaseCommand.SlideView.InplaceEditor);
		}

		protected internal override void OnBeforePopup(BeforePopupEventArgs e)
		{
			base.OnBeforePopup(e);

			// Exit, font and paragraph are only offered when the editor has a shape.
			exitmenuitem.Visible = textEditor.Shape != null;
			fontmenuitem.Visible = textEditor.Shape != null;
			paragraphmenuitem.Visible = textEditor.Shape != null;

			clipboardMenu.RefreshItems();
			pasteGallery.RefreshItems();

			if (referencesMenu != null)
			{
				referencesMenu.RefreshItems();
				// The references menu and its separator follow the visibility of their single
				// custom item after it refreshes.
				referencesMenu.Visible = referencesMenu.Items[0].Visible;
				referencesSeparator.Visible = referencesMenu.Items[0].Visible;
			}

			RefreshTextStylesMenus();

			var hyperlinks = Hyperlinks;

			var textRange = textEditor.Control.Document.Selection;
			var hasHyperlink = textRange.LinkId.HasValue && textRange.LinkId != Guid.Empty;

			var canHyperlink = true;
			// When the shape is not an IShape, canHyperlink stays true.
			if (textEditor.Shape is IShape shape) canHyperlink = shape.CanHyperlink;

			// New appears only when no link is selected and is greyed out if the shape forbids
			// hyperlinks. For example, if a link is selected and canHyperlink is false, all five
			// hyperlink items are hidden.
			newhyperlinkmenuitem.Visible = !hasHyperlink && hyperlinks != null;
			newhyperlinkmenuitem.Enabled = canHyperlink;

			edithyperlinkmenuitem.Visible = canHyperlink && hasHyperlink && hyperlinks != null;
			openhyperlinkmenuitem.Visible = canHyperlink && hasHyperlink && hyperlinks != null;
			copyhyperlinkmenuitem.Visible = canHyperlink && hasHyperlink && hyperlinks != null;
			removehyperlinkmenuitem.Visible = canHyperlink && hasHyperlink && hyperlinks != null;
		}

		private void AddClipboardItems()
		{
			// The assignment inside Insert both stores the field and places the clipboard menu
			// first, with the paste gallery second.
			Items.Insert(0, clipboardMenu = new RibbonMenu());
			clipboardMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("Cut"), "Clipboard", false));
			clipboardMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("Copy"), "Clipboard", false));

			Items.Insert(1, pasteGallery = new PasteGallery());
		}

		#region Construction

		/// <summary>
		/// The fields must be set before InitializeComponent because it reads
		/// textEditor.SupportsTextStyles and the slide view's custom item.
		/// </summary>
		public TextContextPopup(ITextEditor textEditor, SlideView slideView)
		{
			this.textEditor = textEditor;
			this.slideView = slideView;
			InitializeComponent();
		}
		#endregion
	}
}
