/*
 * Inserts or replaces a variable reference in slide text after the user picks a variable in the
 * add-reference dialog. Outside in-place editing, it appends %Name% to a single inline-editable
 * text box. During in-place editing, it first finds the variable under the caret so the dialog can
 * preselect it. It then does one of three things: hands slide number variables to the slide number
 * command, inserts a styled replacement value, or types %Name% over the selection.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model.Text;
using ElbeLia.Shared;
using Autofac;
using System;
using System.Linq;

namespace ElbeLia.Commands
{
    public class RibbonReferenceCommand :
        NewReferenceCommand
    {
        internal RibbonReferenceCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = SR.GetSharedImage(SharedImages.TriggerReference16Png);
            QuickAccessKey = "R";
            Events |= ProjectEvent.None | ProjectEvent.None;
            ShowF1 = false;
            Enabled = true;
            FormatterContext.Change += FormatterContext_Change;
        }

        #region Properties

        public override string Text => ElbeLia.Properties.Resources.Reference;

        public override string ToolTipTitle => ElbeLia.Properties.Resources.ReferenceToolTip;

        #endregion

        private void FormatterContext_Change(object sender, EventArgs e) => Update();

        protected override void OnExecute(params object[] values)
        {

            var shapes = FormatterContext.Shapes;

            // Not editing in place, so the reference goes at the end of the shape's text rather
            // than at a caret.
            if (!EditingText)
            {
                // Requires exactly one selected shape, and it must be a text box that allows
                // inline editing.
                if (shapes.Count == 1 && shapes[0] is ITextBoxBase && shapes[0].CanInlineEdit)
                {
                    if (ViewDialog(Guid.Empty, out var guid) && guid != Guid.Empty)
                    {
                        var variable = Project.Variables.Find(guid);

                        if (variable != null)
                        {
                            var editor = SlideView.InplaceEditor;

                            // The in-place editor's document does the conversion. The shape's
                            // stored text is loaded as state, the reference is appended to the
                            // plain text, and the resulting state is written back to the shape.
                            editor.Control.Document.State = shapes[0].Text;
                            editor.Control.Document.Text += $"%{variable.Name}%";

                            shapes[0].Text = editor.Control.Document.State;
                            shapes[0].Invalidate();
                        }
                    }
                }
            }
            else // in place
            {
                var editor = SlideView.InplaceEditor;
                // Paired with EndEdit in the finally block, which also runs on the early returns
                // below.
                editor.BeginEdit();
                try
                {
                    var initialSelectedVariableGuid = Guid.Empty;

                    // get existing value
                    if (!string.IsNullOrEmpty(editor.Control.Document.Selection.VariableName))
                    {
                        // A variable name on the selection wins. If no variable has that name, the
                        // empty guid stays and the dialog preselects nothing.
                        initialSelectedVariableGuid = Project.Variables.GetVariableByName(editor.Control.Document.Selection.VariableName)?.Guid ?? initialSelectedVariableGuid;
                    }
                    else // search for an existing 
                    {
                        // Splitting on percent signs puts each name between markers in its own
                        // entry; for example, "Hi %Score% now" gives "Hi ", "Score" and " now".
                        // Every entry, including the text between references, is tried as a
                        // variable name.
                        var ar = System.Text.RegularExpressions.Regex.Split(editor.Control.Document.Text, "%");
                        if (ar.Length > 0)
                        {
                            for (var i = 0; i < ar.Length; i++)
                            {
                                var name = ar[i];
                                if (Project.Variables.FindByName(ar[i], ref name))
                                {
                                    var ts = $"%{ar[i]}%";
                                    // The caret counts as inside an occurrence from its opening
                                    // marker through the position just after its closing one. For
                                    // example, "%Score%" at index 3 (length 7) matches carets 3 to
                                    // 10.
                                    var index = editor.Control.Document.Text.IndexOf(ts);
                                    var selection = editor.Control.Document.Selection;
                                    while (index != -1)
                                    {
                                        if (selection.Start >= index && selection.Start <= index + ts.Length)
                                        {
                                            var variable = Project.Variables.GetVariableByName(name);
                                            if (variable != null)
                                            {
                                                initialSelectedVariableGuid = variable.Guid;
                                                editor.Control.Select(index, ts.Length);
                                                editor.Invalidate();
                                                // This leaves only the occurrence loop; later
                                                // segments are still checked, so a later match can
                                                // replace the preselected guid.
                                                break;
                                            }
                                        }

                                        index = editor.Control.Document.Text.IndexOf(ts, index + 1);
                                    }
                                }
                            }
                        }
                    }

                    // Kept so the code can tell whether the dialog returned a different variable.
                    var oldGuid = initialSelectedVariableGuid;
                    if (ViewDialog(initialSelectedVariableGuid, out var selectedGuid))
                    {
                        initialSelectedVariableGuid = selectedGuid;
                        if (initialSelectedVariableGuid != Guid.Empty)
                        {
                            // Slide number variables are inserted by the slide number command, and
                            // nothing more happens here.
                            if (ElbeLia.SlideNumbers.SlideNumberVariables.Contains(initialSelectedVariableGuid))
                            {
                                Commands.SlideNumberCommands.RibbonInsertSlideNumberCommand.InsertReference(initialSelectedVariableGuid, ElbeLia.Properties.Resources.Reference, false);
                                return;
                            }

                            var variableName = Project.Variables.GetVariableRefName(initialSelectedVariableGuid);

                            if (!string.IsNullOrEmpty(variableName))
                            {
                                if (oldGuid != initialSelectedVariableGuid)
                                {
                                    if (EditingText)
                                    {
                                        var editorEx = editor.Control;

                                        // The replacement happens in one editor transaction. The
                                        // selection receives the variable's replacement value for
                                        // this slide, and that range is styled as a boxed
                                        // reference named after the variable. The range is marked
                                        // valid only when validation returns Valid, and the caret
                                        // then moves to its end.
                                        editorEx.BeginTransaction();
                                        try
                                        {
                                            var range = editor.Control.Document.Selection;
                                            var start = range.Start;
                                            var (replacementValue, validation) = ContainerFactoryBase.Container.Resolve<IVariableProviderService>().GetReplacementValue(variableName, SlideView.Slide);
                                            range.Text = replacementValue;
                                            var r = editorEx.Document.GetRange(start, start + range.Length);
                                            r.SetBoxedStyle(variableName, validation == VariableReplacementValidation.Valid, true);
                                            editor.Control.Select(start + range.Length, 0);


                                        }
                                        finally
                                        {
                                            editor.Control.EndTransaction();

                                        }

                                        return;

                                    }
                                    // Otherwise the selection is overwritten with the literal
                                    // %Name% text and the caret is placed after it.
                                    editor.Control.Document.Selection.Text = $"%{variableName}%";
                                    editor.Control.Select(editor.Control.Document.Selection.Start + editor.Control.Document.Selection.Length, 0);
                                }

                            }
                        }
                    }
                }
                finally
                {
                    // Runs on every path, including early returns and exceptions, so focus returns
                    // to the editor and the edit session ends.
                    editor.Control.Control.Focus();
                    editor.EndEdit();

                    // Repaints the editor and its children only when it is hosted in a parent
                    // control.
                    if (editor.Control.Control.Parent != null)
                    {
                        editor.Control.Control.Invalidate(true);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            // Shown only when a project is open and a slide is being edited. Enabling also
            // requires the formatter context to allow a reference.
            Visible = HasProject && EditingSlide;
            Enabled = Visible && FormatterContext.CanReference;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            FormatterContext.Change -= FormatterContext_Change;
        }

        /// <summary>
        /// Shows the add-reference dialog and preselects the project variable whose guid matches
        /// the argument, using the replace title when one is found. Returns true only for OK with a
        /// non-empty guid; the resolved view is disposed afterwards.
        /// </summary>
        private static bool ViewDialog(Guid initialSelectedVariableGuid, out Guid selectedGuid)
        {
            selectedGuid = Guid.Empty;

            using (var view = ContainerFactoryBase.Container.Resolve<IVariablesView>())
            {
                var item = Zaldaren.Design.ProjectProvider.Current.Variables.FirstOrDefault(variable => variable.Guid == initialSelectedVariableGuid);
                var result = view.ShowAddReferenceDialog(MainForm, item == null ? ElbeLia.Properties.Resources.References : ElbeLia.Properties.Resources.ReplaceReference, item, out selectedGuid);
                if (result != System.Windows.Forms.DialogResult.OK)
                    return false;

                return selectedGuid != Guid.Empty;
            }
        }
    }
}
