/*
 * Dialog for editing raw xAPI JSON in an AvalonEdit text editor. The static show method creates
 * the dialog and an XApiAdvancedEditorViewModel. It hands the view model callbacks that close with
 * success, set and read the text, replace the selection, and select a line range, so the view
 * model drives the editor without touching it directly. On load, a Verb menu is filled with every
 * XApiVerb, sorted by display name, and each item is bound to the view model's InsertVerb command.
 * Syntax colours come from an embedded highlighting definition and are then recoloured with the
 * triggers list palette.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using Zaldaren.Wpf;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ElbeLia.Triggers.Internal.View;

#nullable enable

internal partial class XApiAdvancedEditorDialog : DialogWindow {
	public XApiAdvancedEditorDialog() {
		InitializeComponent();
		// The menu is built in Loaded because DataContext is only assigned after construction, in
		// ShowXApiAdvancedEditorDialog.
		this.Loaded += (_, _) => {
			var viewModel = (XApiAdvancedEditorViewModel)DataContext;
			foreach (XApiVerb verb in Enum.GetValues(typeof(XApiVerb))
				.Cast<XApiVerb>()
				.OrderBy(verb => verb.GetDisplayName(true))) {
				this.VerbMenuItem.Items.Add(new MenuItem {
					Header = verb.GetDisplayName(true),
					CommandParameter = verb,
					Command = viewModel.InsertVerb
				});
			}
		};
		this.ApplySyntaxHighlighting();
	}

	private void ApplySyntaxHighlighting() {
		var assembly = Assembly.GetExecutingAssembly();
		// The lookups below expect this embedded definition to declare the named colours String,
		// Variable, Bool, Number, Null, FieldName and Punctuation.
		const string resourceName = "ElbeLia.Triggers.Internal.View.Resources.XApiSyntaxHighlighting.xshd";
		using Stream? stream = assembly.GetManifestResourceStream(resourceName);
		using var reader = new XmlTextReader(stream!);
		this.TextEditor.SyntaxHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
		this.TextEditor.SyntaxHighlighting.GetNamedColor("String").Foreground = new SimpleHighlightingBrush(TriggersListStyles.ValueFontColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("Variable").Foreground = new SimpleHighlightingBrush(TriggersListStyles.VariableFontColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("Bool").Foreground = new SimpleHighlightingBrush(TriggersListStyles.EventFontColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("Number").Foreground = new SimpleHighlightingBrush(TriggersListStyles.EventFontColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("Null").Foreground = new SimpleHighlightingBrush(TriggersListStyles.UnassignedColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("FieldName").Foreground = new SimpleHighlightingBrush(TriggersListStyles.ObjectFontColor.ToWpfColor());
		this.TextEditor.SyntaxHighlighting.GetNamedColor("Punctuation").Foreground = new SimpleHighlightingBrush(TriggersListStyles.ItemFontColor.ToWpfColor());
		this.TextEditor.Options.EnableHyperlinks = false;
		this.TextEditor.FontFamily = StorylineFonts.CodeEditorFontFamily;
	}

	/// <summary>
	/// Returns true if the user clicks the OK button, false if the user clicks the cancel button or
	/// closes the dialog in any other fashion
	/// </summary>
	/// <param name="jsonSource"></param>
	/// <param name="trigger"></param>
	/// <param name="parentWindow"></param>
	/// <returns></returns>
	public static bool ShowXApiAdvancedEditorDialog(ref string jsonSource, ref string displayName, ITrigger? trigger, System.Windows.Forms.IWin32Window parentWindow) {
		var dialog = new XApiAdvancedEditorDialog();
		// The five callbacks, in order, do the following: close with DialogResult true; replace
		// the whole text; read the text; replace the selection and focus the editor; and select a
		// line range.
		var viewModel = new XApiAdvancedEditorViewModel(jsonSource, displayName, trigger,
			() => {
				dialog.DialogResult = true;
				dialog.Close();
			},
			text => {
				dialog.TextEditor.Text = text;
			}, () => dialog.TextEditor.Text, selectedText => {
				dialog.TextEditor.SelectedText = selectedText;
				dialog.TextEditor.Focus();
			}, (start, end) => dialog.SelectLineRange(start, end));
		dialog.DataContext = viewModel;
		// Only the success callback sets DialogResult to true. Cancelling or closing the dialog
		// any other way leaves both ref arguments unchanged and returns false.
		var result = dialog.ShowCenteredDialog(parentWindow.Handle);
		if (result == true) {
			jsonSource = viewModel.RawJson;
			displayName = viewModel.DisplayName;
			return true;
		}
		return false;
	}

	private void SelectLineRange(int startLine, int endLine) {
		// startLine is not clamped the way endLine is, so it must be an existing line in the
		// document.
		var startOffset = this.TextEditor.Document.GetLineByNumber(startLine).Offset;
		// An end line past the last line is clamped to the end of the text; for 10 characters the
		// offset is 10.
		var endOffset = endLine > this.TextEditor.LineCount ? this.TextEditor.Text.Length : this.TextEditor.Document.GetLineByNumber(endLine).EndOffset;
		this.TextEditor.SelectionStart = startOffset;
		// Math.Max stops the length going negative when the end comes before the start. For
		// example, a start offset of 20 and an end offset of 12 gives an empty selection at offset
		// 20.
		this.TextEditor.SelectionLength = Math.Max(0, endOffset - startOffset);
		this.TextEditor.Focus();
	}
}
