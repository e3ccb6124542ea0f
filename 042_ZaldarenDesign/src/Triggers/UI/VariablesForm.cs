/*
 * Shows the project's variables in a grid, filtered by two tabs into user variables and built-in,
 * system or property variables, with actions to create, edit, copy, paste, delete and delete
 * unused variables. The form opens in one of two modes. ShowEditVariablesDialog clones the live
 * collection into a staging copy; every action edits that copy through EffectiveVariables, and on
 * OK the copy is written back to the live collection in one undo group. ShowAddReferenceDialog
 * works on the live collection and returns the Guid of the chosen row. Init, run on handle
 * creation, wires the grid, search box and custom scroll bar to one another, and a clipboard
 * subscription keeps the paste button current until Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Collections.Generic;

#nullable enable
namespace Zaldaren.Design.Triggers.UI
{
		using Resources = Zaldaren.Design.Properties.Resources;

		public sealed class VariablesForm : BaseDialogForm, IVariablesView
		{

				/// <summary>
				/// Picks the help content from addingReference, which ShowAddReferenceDialog sets
				/// before the dialog is shown.
				/// </summary>
				protected override InProductContentId? InProductContentId => addingReference ? Zaldaren.InProductContentId.VariableFormAddVariableReference : Zaldaren.InProductContentId.VariableFormManageVariables;

				protected override bool RemoveClientHorizontalPadding => true;

				/// <summary>
				/// Reads the clipboard on every access, so the result always reflects the current
				/// clipboard contents.
				/// </summary>
				private static bool HasCopiedData => ClipboardEx.GetDataObject().ContainsVariables();

				/// <summary>
				/// Set only by ShowAddReferenceDialog. Init passes it to the grid, double-click
				/// accepts the dialog instead of editing, and the delete-unused button is hidden.
				/// </summary>
				private bool addingReference;
				private readonly TabFocusManager tabFocusManager = new TabFocusManager();
				/// <summary>
				/// Bound to the search box in Init; LoadVariables clears its text on every reload.
				/// </summary>
				private readonly Zaldaren.Windows.Forms.ViewModel.SearchTextBox searchTextBoxVm = new Zaldaren.Windows.Forms.ViewModel.SearchTextBox();
				/// <summary>
				/// Static, so the last chosen tab carries over to later instances of the form.
				/// OnFormClosing writes it and OnLoad reads it.
				/// </summary>
				private static bool userVariablesTab = true;
				private IDisposable? clipboardSubscription;
				/// <summary>
				/// The key being handled by ProcessDialogKey, read by the grid through a lambda
				/// given in Init; it is 0 outside that call.
				/// </summary>
				private Keys currentKey;
				/// <summary>
				/// True shows User variables, false shows BuildIn, System and Property variables.
				/// Most buttons are enabled only when it is true.
				/// </summary>
				private bool showUserVariables;
				/// <summary>
				/// Set only by ShowAddReferenceDialog and may be null; when set, OnLoad picks its
				/// tab and selects it.
				/// </summary>
				private IVariable initiallySelectedVariable;
				/// <summary>
				/// Non-null only between BeginVariablesEditSession and EndVariablesEditSession.
				/// While set, every action edits this copy and MarkDirtyUnlessStaging does nothing.
				/// </summary>
				private Variables stagingVariables;
				/// <summary>
				/// Name of each variable keyed by Guid when the session starts, used on commit to
				/// find renamed variables.
				/// </summary>
				private Dictionary<Guid, string> variableNamesAtEditSessionStart;

				public VariablesForm()
				{
						InitializeComponent();

						// Listens to application messages whose event code has the
						// ClipboardChanged flag and refreshes the buttons, so paste becomes
						// available while the dialog is open.
						clipboardSubscription = ApplicationDispatcher.Messages.Observe<UICommandMessages.EventChanged>()
								.Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.ClipboardChanged))
								.Subscribe(_ => UpdateButtons());
				}

				protected override void Dispose(bool disposing)
				{
						if (disposing)
								components?.Dispose();

						// Released whether or not disposing is true, and cleared so a second
						// Dispose does not dispose it again.
						clipboardSubscription?.Dispose();
						clipboardSubscription = null;

						base.Dispose(disposing);
				}

				/// <summary>
				/// Reads the Guid stored in the Tag of the first cell of the first selected row. It
				/// returns Guid.Empty when no row is selected or the tag is null.
				/// </summary>
				public Guid SelectedVariableGuid
				{
						get
						{
								if (this.dataGrid.SelectedRows.Count > 0)
								{
										var result = dataGrid.SelectedRows[0].Cells[0].Tag;
										return result == null ? Guid.Empty : (Guid)result;
								}
								return Guid.Empty;
						}
				}

				/// <summary>
				/// Returns the staging copy during an edit session, otherwise the live project
				/// collection, so the same actions serve both dialog modes.
				/// </summary>
				private IVariables EffectiveVariables => stagingVariables ?? ProjectProvider.Current.Variables;

				/// <summary>
				/// Returns null when the clipboard holds no variables; the result is disposable and
				/// callers wrap it in using.
				/// </summary>
				private static IVariablesClipboardData? GetCopiedData()
				{
						IDataObject dataObject = ClipboardEx.GetDataObject();

						if (dataObject.ContainsVariables())
								return dataObject.TryGetVariablesClipboardData();

						return null;
				}

				protected override void OnSizeChanged(EventArgs e)
				{
						base.OnSizeChanged(e);
						// Keeps OK and Cancel at the right edge, e.g. Width 600 with two 80-wide
						// buttons gives Cancel.Left 508 and OK.Left 423.
						UpdateButtonPositions();
						UpdateScrollBar();
				}

				protected override void OnHandleCreated(EventArgs e)
				{
						base.OnHandleCreated(e);
						// Runs here rather than in the constructor, so the mode flags set by the
						// two Show methods before ShowDialog are already in place.
						Init();
						UpdateButtonPositions();
				}

			/// <summary>
			/// Stores the key for the grid while it is processed. Enter in the search box returns
			/// true, so the form's default Enter handling is skipped.
			/// </summary>
			protected override bool ProcessDialogKey(Keys keyData)
			{
				try
				{
					this.currentKey = keyData;

					if (keyData == Keys.Enter && this.searchText.Focused)
					{
						return true;
					}

					var result = base.ProcessDialogKey(keyData);

					// OS consumes the paste shortcut during the pre-processing phase
					// and tells specially listed controls like TextBox to paste using WM_PASTE.
					// When key processing has reached the form unhandled, a paste request should be performed.
					if (this.searchText.ContainsFocus == false && (int)keyData == (int)(Keys.Control | Keys.V))
						Paste();

					return result;
				}
				finally
				{
					// Cleared in finally, so the grid never sees a stale key, even if base
					// processing throws.
					this.currentKey = 0;
				}
			}

				protected override void OnLayout(System.Windows.Forms.LayoutEventArgs args)
				{
						base.OnLayout(args);

						// Layout can run before InitializeComponent assigns the tab buttons. The
						// project tab sits right after the user tab and may grow only up to
						// panelButtons, e.g. a user tab Right of 120 and a panelButtons Left of
						// 300 allow a width of 180.
						if (this.buttonProjectVariables is not null)
						{
								this.buttonProjectVariables.Left = this.buttonUserVariables.Right;
								this.buttonProjectVariables.MaximumSize = this.buttonProjectVariables.Size with
								{
										Width = panelButtons.Left - this.buttonProjectVariables.Left,
								};
						}
				}

				protected override void OnLoad(EventArgs e)
				{
						base.OnLoad(e);

						// Uses the remembered tab unless a variable is preselected. In that case a
						// User variable opens the user tab and any other type opens the other tab.
						var userVariables = userVariablesTab;
						var hasSelectedVariable = initiallySelectedVariable is not null;

						if (hasSelectedVariable)
								userVariables = initiallySelectedVariable.VariableType == VariableType.User;

						// SetFilter loads the grid first, so the preselected variable has a row to
						// select.
						SetFilter(userVariables);

						if (hasSelectedVariable)
								dataGrid.SetSelectedVariable(initiallySelectedVariable);
				}

				protected override void OnFormClosing(FormClosingEventArgs e)
				{
						base.OnFormClosing(e);

						userVariablesTab = this.buttonUserVariables.IsChecked;
				}


			void IVariablesView.ShowEditVariablesDialog()
			{
				// Edit mode allows several rows to be selected for copy and delete; the
				// add-reference mode sets this back to single selection.
				dataGrid.MultiSelect = true;

				var bounds = Settings.Default.VariablesFormBounds;

				// Restores the saved bounds only when they were saved before and are still visible
				// on a screen.
				if (bounds != Rectangle.Empty && new ScreenBoundsUtilities().IsVisible(bounds))
				{
					StartPosition = FormStartPosition.Manual;
					DesktopBounds = bounds;
				}

				ProjectFile.Current.SuspendDirty();
				// Stays false if BeginVariablesEditSession or ShowDialog throws, so
				// EndVariablesEditSession then discards the staging copy.
				bool committed = false;

				try
				{
					BeginVariablesEditSession();

					// Suppress undo registration while the staging collection is mutated;
					// the single Variables.Replace action registered on commit covers everything.
					using (ProjectProvider.Current.UndoManager.DisableUndoRegistration())
					{
						committed = ShowDialog() == DialogResult.OK;
					}
				}
				finally
				{
					// Dirty tracking resumes before EndVariablesEditSession, so its MakeDirty call
					// on commit takes effect. The undo suppression scope has closed by then, so
					// the commit's undo group is registered.
					ProjectFile.Current.ResumeDirty();
					EndVariablesEditSession(committed);
				}
			}



			/// <summary>
			/// Sets the mode fields before ShowDialog so Init and OnLoad see them. The out Guid is
			/// read from the selection whatever the dialog result, so callers check the result.
			/// </summary>
			DialogResult IVariablesView.ShowAddReferenceDialog(IWin32Window parent, string title, IVariable selectedVariable, out Guid userSelectedVariableGuid)
			{
				this.Text = title;
				initiallySelectedVariable = selectedVariable;
				addingReference = true;
				dataGrid.MultiSelect = false;
				var result = ShowDialog(parent);
				userSelectedVariableGuid = SelectedVariableGuid;

				return result;
			}

			private void Init()
			{
				this.searchText.SetViewModel(this.searchTextBoxVm, tabFocusManager);
				this.searchTextBoxVm.PlaceholderText = Resources.SearchVariables;

				this.buttonUserVariables.Text = Resources.Project;
				this.buttonProjectVariables.Text = Resources.BuiltIn;

				newButton.Image = StockResources.GetImage(StockImages.VariableAddFull);
				editButton.Image = StockResources.GetImage(StockImages.ManageVariables);
				copyButton.Image = StockResources.GetImage(StockImages.Copy);
				pasteButton.Image = StockResources.GetImage(StockImages.Paste);
				deleteButton.Image = StockResources.GetImage(StockImages.Delete);
				deleteUnusedVariablesButton.Image = StockResources.GetImage(StockImages.DeleteUnusedVariables);

				// The grid gets lambdas rather than values, so it reads the current key and the
				// current staging or live collection each time it asks.
				dataGrid.Initialize(
						new ComponentResourceManager(typeof(VariablesForm)),
						() => currentKey,
						() => EffectiveVariables);

				this.dataGrid.ShowCellToolTips = true;
				// The grid's own scroll bars are off; metroVScrollBar replaces them and is synced
				// both ways by the Scroll handlers below.
				this.dataGrid.ScrollBars = ScrollBars.None;
				this.dataGrid.AddingReference = addingReference;

				this.dataGrid.RowsAdded += (_, _) => UpdateScrollBar();
				this.dataGrid.RowsRemoved += (_, _) => UpdateScrollBar();
				// The scroll bar value counts visible rows, not grid indices, e.g. rows 1 and 2
				// hidden and a scroll to row 5 leave visible rows 0, 3 and 4 above it, so the
				// value is 3.
				this.dataGrid.Scroll += (_, e) => this.metroVScrollBar.Value = dataGrid.VisibleRows.Count(row => row.Index < e.NewValue);
				this.dataGrid.SelectionChanged += (_, _) => UpdateButtons();
				this.dataGrid.CellDoubleClick += dataGrid_CellDoubleClick;
				this.dataGrid.UserDeletingRow += dataGrid_UserDeletingRow;
				this.dataGrid.CopyRequested += (_, _) => CopySelected();

				this.metroVScrollBar.Scroll += (_, e) =>
				{
						// The reverse mapping skips NewValue visible rows and scrolls to the next
						// one, e.g. a value of 3 with rows 1 and 2 hidden scrolls to row 5.
						dataGrid.FirstDisplayedScrollingRowIndex = dataGrid.VisibleRows.Skip(e.NewValue).First().Index;
				};

				this.deleteButton.Tooltip = Resources.DeleteVarToolTip;
				this.pasteButton.Tooltip = Resources.PastVarToolTip;
				this.copyButton.Tooltip = Resources.CopyVarToolTip;
				this.editButton.Tooltip = Resources.EditVarToolTip;
				this.newButton.Tooltip = Resources.CreateVarToolTip;
				this.deleteUnusedVariablesButton.Tooltip = Resources.DeleteUnusedVariablesToolTip;

				UpdateButtons();
			}

			/// <summary>
			/// During an edit session the project is marked dirty once, on commit in
			/// EndVariablesEditSession, instead of once per action.
			/// </summary>
			private void MarkDirtyUnlessStaging()
			{
				if (stagingVariables is null)
				{
						ProjectProvider.Current.MakeDirty();
				}
			}

			/// <summary>
			/// Empties target and fills it with clones of source, keeping the order, inside
			/// BeginUpdate and EndUpdate. It is used live to staging at session start and staging
			/// to live on commit, so the two collections never share variable objects. Any item
			/// that is not a concrete Variable throws InvalidOperationException.
			/// </summary>
			private static void ReplaceContentsFrom(Variables target, Variables source)
			{
					if (target is null)
						throw new ArgumentNullException(nameof(target));

					if (source is null)
						throw new ArgumentNullException(nameof(source));

					target.BeginUpdate();
					try
					{
							// The items are copied to a list first, so removing them does not
							// disturb the loop.
							foreach (var variable in target
																									.AsReadOnly()
																									.ToList())
							{
									target.Remove(variable);
							}

							foreach (var variable in source.AsReadOnly())
							{
									if (variable is not Variable managedVariable)
											throw new InvalidOperationException("Variables collection must contain Variable instances.");

									// Add clones rather than borrowing the source item references.
									target.Add((Variable)managedVariable.Clone());
							}
					}
					finally
					{
							target.EndUpdate();
					}
			}

			/// <summary>
			/// Compares by position, so a reorder alone counts as a change, e.g. live [A, B]
			/// against staging [B, A] fails on the Guid at index 0 and returns true.
			/// </summary>
			private static bool HasChanges(Variables live, Variables staging)
			{
					var a = live.AsReadOnly();
					var b = staging.AsReadOnly();

					if (a.Count != b.Count)
							return true;

					return a.Where((t, i) => !VariablesEquivalent(t, b[i])).Any();
			}

			/// <summary>
			/// Random variables are compared on RandomMin and RandomMax and their Value is ignored;
			/// other variables are compared on Value and their range is ignored. Name and Value use
			/// ordinal comparison.
			/// </summary>
			private static bool VariablesEquivalent(IVariable a, IVariable b)
			{
					if (a.Guid != b.Guid)
							return false;

					if (!string.Equals(a.Name, b.Name, StringComparison.Ordinal))
							return false;

					if (a.VariableDataType != b.VariableDataType)
							return false;

					if (a.VariableType != b.VariableType)
							return false;

					if (a.IsRandom != b.IsRandom)
							return false;

					if (a.IsRandom)
							return a.RandomMin == b.RandomMin && a.RandomMax == b.RandomMax;

					return string.Equals(a.Value, b.Value, StringComparison.Ordinal);
			}

			private void BeginVariablesEditSession()
			{
					// When the project's collection is not a concrete Variables, no session starts
					// and EffectiveVariables falls back to the live collection.
					if (ProjectFile.Current.Variables is not Variables source)
					{
							return;
					}

					var sourceVariables = source.AsReadOnly();

					try
					{
							// ToDictionary throws ArgumentException when two variables share a
							// Guid, and then no staging copy is made.
							variableNamesAtEditSessionStart = sourceVariables.ToDictionary(v => v.Guid, v => v.Name);
					}
					catch (ArgumentException ex)
					{
							// Adds to the exception, for each duplicated Guid, its count, the
							// number of distinct objects by reference, and its variable, data and
							// runtime types as JSON. The throw below then rethrows the original
							// exception with its stack.
							ex.Data["VariablesEditVariableCount"] = sourceVariables.Count;
							ex.Data["VariablesEditDuplicateGuids"] = Newtonsoft.Json.JsonConvert.SerializeObject(sourceVariables
									.GroupBy(variable => variable.Guid)
									.Where(group => group.Count() > 1)
									.Select(group => new
									{
											Guid = group.Key,
											Count = group.Count(),
											DistinctObjectCount = group.Distinct(ReferenceEqualityComparer.Instance).Count(),
											VariableTypes = group.Select(variable => variable.VariableType.ToString()).Distinct().ToArray(),
											DataTypes = group.Select(variable => variable.VariableDataType.ToString()).Distinct().ToArray(),
											Runtimes = group.Select(variable => variable.GetType().FullName).Distinct().ToArray()
									}));
							throw;
					}

					// The flag is set only on the staging copy. Rename notifications for the live
					// collection are sent on commit.
					stagingVariables = new Variables(ProjectProvider.Current) { SuppressLiveRenameNotifications = true };
					ReplaceContentsFrom(stagingVariables, source);
					LoadVariables();
			}

			private void EndVariablesEditSession(bool committed)
			{
					try
					{
							// Cancel, a missing session or a non-Variables live collection leave
							// the live collection untouched. Window bounds are saved only on OK.
							if (!committed || stagingVariables is null || ProjectFile.Current.Variables is not Variables live)
									return;

							Settings.Default.VariablesFormBounds = DesktopBounds;
							Settings.Default.Save();

							if (!HasChanges(live, stagingVariables))
									return;

							// Live is added to the undo group before it is overwritten, so undoing
							// restores the whole collection as it was before the commit.
							using (var group = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.EditVariableTransactionName)) {
							// Single undo action for the new add/remove/edit/reorder
							group.Add(live);
							ReplaceContentsFrom(live, stagingVariables);

							if (variableNamesAtEditSessionStart is not null)
							{
								foreach (var variable in live.AsReadOnly())
								{
										// Only variables present at session start are checked, and
										// a change of letter case alone does not count, e.g. score
										// to Score sends nothing, while score to points sends a
										// notification with oldName score.
										if (variableNamesAtEditSessionStart.TryGetValue(variable.Guid, out var oldName) &&
												String.Compare(oldName, variable.Name, StringComparison.OrdinalIgnoreCase) != 0)
										{
												live.NotifyVariableRenamed(variable, oldName);
										}
								}
							}
						}

						ProjectProvider.Current.MakeDirty();
						ProjectProvider.Current.ResizeTextboxesForRenderingEngine();

						// Repaints the slide view only when the main form is a MainForm with a
						// SlideView, so the slides show the changed variables.
						if (MainFormBase.Current is not MainForm mainForm || mainForm.SlideView is not SlideView slideView)
								return;

						slideView.Invalidate(true);
				}
				finally
				{
					// Cleared in finally, so even after a failed commit the form goes back to
					// using the live collection, and the grid is reloaded from it while the form
					// still has a handle.
					stagingVariables = null;
					variableNamesAtEditSessionStart = null;

					if (IsHandleCreated)
						LoadVariables();
				}
			}

			private void UpdateScrollBar()
			{
					// OnSizeChanged can run before InitializeComponent creates the grid.
					if (this.dataGrid == null)
							return;

					var visibleRows = dataGrid.Rows
							.OfType<DataGridViewRow>()
							.Where(row => row.Visible)
							.ToList();

					var totalRowHeight = visibleRows.Sum(row => row.Height);
					var hasVisibleRows = visibleRows.Count > 0;

					// Shown when the header plus all visible rows is taller than the grid, e.g. a
					// 300-pixel grid, a 30-pixel header and 20 rows of 25 pixels (530 in total)
					// show it. LargeChange is then 270 / 25 = 10 rows (integer division) and
					// Maximum is 20.
					metroVScrollBar.Visible = dataGrid.Height < (dataGrid.ColumnHeadersHeight + totalRowHeight);

					if (!metroVScrollBar.Visible || !hasVisibleRows)
							return;

					this.metroVScrollBar.LargeChange = (this.dataGrid.Height - dataGrid.ColumnHeadersHeight) / visibleRows[0].Height;
					this.metroVScrollBar.Maximum = visibleRows.Count;
			}

			private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
			{
					// Index -1 is the column header row.
					if (e.RowIndex <= -1)
							return;

					if (addingReference)
							this.DialogResult = DialogResult.OK;
					else
							EditSelected();
			}

			/// <summary>
			/// Variable = null opens the editor for a new variable. On OK the new variable is added
			/// to EffectiveVariables, the grid is reloaded and the variable selected. The random
			/// settings are copied whether or not Random is set.
			/// </summary>
			private void NewVariable()
			{
				using (var variableEditor = new VariableEditor(variablesContext: EffectiveVariables))
				{
					variableEditor.Variable = null;

					if (variableEditor.ShowDialog() != DialogResult.OK)
						return;

					var v = new Variable(variableEditor.VariableName, variableEditor.VariableDataType, variableEditor.VariableValue);

						v.IsRandom = variableEditor.Random;
						v.RandomMin = variableEditor.RandomMin;
						v.RandomMax = variableEditor.RandomMax;

					EffectiveVariables.Add(v);

					LoadVariables();
					dataGrid.SetSelectedVariable(v);

					MarkDirtyUnlessStaging();
				}
			}

			/// <summary>
			/// Cancels any in-cell edit, then needs exactly one selected variable. It also checks
			/// editButton.Enabled, so double-clicking follows the same rules as the button.
			/// </summary>
			private void EditSelected()
			{
					dataGrid.CancelEdit();

					if (dataGrid.MultipleVariablesSelected)
							return;

					var variable = dataGrid.SelectedVariables.FirstOrDefault();
					if (variable == null)
							return;

					if (!editButton.Enabled)
							return;

					var variableEditor = new VariableEditor(EffectiveVariables);

					// RandomMin and RandomMax are copied only when Random is on, so turning it off
					// keeps the old range on the object; VariablesEquivalent then ignores it.
					void ApplyEditorResultsToVariable()
					{
							variable.Name = variableEditor.VariableName;
							variable.VariableDataType = variableEditor.VariableDataType;
							variable.Value = variableEditor.VariableValue;
							variable.IsRandom = variableEditor.Random;

							if (variable.IsRandom)
							{
									variable.RandomMin = variableEditor.RandomMin;
									variable.RandomMax = variableEditor.RandomMax;
							}
					}

					try
					{
							variableEditor.Variable = variable;
							dataGrid.EditingControl?.Hide();

							if (variableEditor.ShowDialog() != DialogResult.OK)
									return;

							// Separate undo write isn't required since the whole variables
							// manager is snapshotted in the undo record
							if (stagingVariables is null)
							{
									using (var group = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.EditVariableTransactionName))
									{
											group.Add(variable);
											ApplyEditorResultsToVariable();
									}
							}
							else
							{
									ApplyEditorResultsToVariable();
							}

							MarkDirtyUnlessStaging();
							LoadVariables();
							dataGrid.SetSelectedVariable(variable);

					}
					finally
					{
							variableEditor?.Dispose();
					}
			}

			/// <summary>
			/// Copies nothing unless every selected variable passes CanCopy; one variable that
			/// cannot be copied blocks the whole selection.
			/// </summary>
			private void CopySelected()
			{
					var variables = dataGrid.SelectedVariables.ToList();

					// Animations, media, and paths variables cannot be copied.
					if (variables.Any() && variables.All(@var => @var.CanCopy()))
					{
							Variable.CopyList(variables);
					}
			}

			private void Paste()
			{
					// The paste button is enabled only on the user tab with variables on the
					// clipboard, so Ctrl+V from ProcessDialogKey follows the same rule.
					if (!pasteButton.Enabled || !HasCopiedData)
							return;

					using (var data = GetCopiedData())
					{
							if (data != null && data.Variables.Any())
							{
									var newVariables = new List<IVariable>();

									foreach (var copiedVariable in data.Variables)
									{
											// Each pasted variable is a clone, renamed against
											// EffectiveVariables, which already holds the earlier
											// pasted clones, and forced to type User whatever type
											// it was copied as.
											var newVariable = (IVariable)copiedVariable.Clone();
											newVariables.Add(newVariable);

											newVariable.SetName(GetUniqueName(newVariable));
											newVariable.VariableType = VariableType.User;

											EffectiveVariables.Add(newVariable);
									}

									MarkDirtyUnlessStaging();

									// Change notifications are sent only after every clone has
									// been added, and the pasted variables become the new
									// selection.
									foreach (var newVariable in newVariables)
											EffectiveVariables.NotifyVariableChanged(newVariable);

									LoadVariables();
									dataGrid.SelectedVariables = newVariables;
							}
					}

					UpdateButtons();

					// From a unique name based on the variable being pasted
					string GetUniqueName(IVariable newVariable)
					{
							// Regex to extract suffix and root name
							var match = new Regex(@"_(?<suffix>\d+)$").Match(newVariable.Name);
							// A trailing _digits suffix gives the root and the start of the
							// counter, otherwise the counter starts at 1. The loop keeps trying
							// until a name is free, e.g. Score taken gives Score_1, and Score_7
							// taken gives Score_8 if that is free.
							var suffixCount = match.Success ? int.Parse(match.Groups["suffix"].Value) : 1;
							var rootName = match.Success ? newVariable.Name.Substring(0, match.Index) : newVariable.Name;

							// Start with the original name
							string testName = newVariable.Name;

							// Append or update suffix
							while (EffectiveVariables.FindByName(testName))
							{
									testName = $"{rootName}_{suffixCount++}";
							}

							return testName;
					}
			}

			private void DeleteSelected()
			{
					var variablesToDelete = dataGrid.SelectedVariables.ToList();

					// Remembers the row above the first selected one, e.g. row 4 selected leads to
					// row 3 being selected after the reload.
					var selectedIndex = dataGrid.SelectedRows.Count > 0
							? dataGrid.SelectedRows[0].Index - 1
							: 0;

					// Variables inside animations, media, and paths cannot be deleted.
					if (!variablesToDelete.Any() || variablesToDelete.Any(@var => !@var.CanDelete()))
							return;
					// All stops at the first variable the user or a reference refuses, and then
					// nothing is removed; the grid is reloaded either way.
					if (variablesToDelete.All(Confirm))
					{
							foreach (var var in variablesToDelete)
									EffectiveVariables.Remove(var);

							MarkDirtyUnlessStaging();
					}

					LoadVariables();
					dataGrid.SetSelectedIndex(selectedIndex);
			}

			private void DeleteUnusedVariables()
			{
					// The reference list is refreshed first so UseCount is current. The candidates
					// are every deletable, unused variable in EffectiveVariables, not only the
					// rows shown.
					EffectiveVariables.RefreshRefList();

					var unusedVariables = EffectiveVariables
							.Where(variable => variable.CanDelete() && variable.UseCount == 0)
							.ToList();

					if (!unusedVariables.Any())
					{
							MessageBoxEx.Show(
									Resources.NoUnusedVariablesToDelete,
									Resources.Variables,
									MessageBoxButtons.OK,
									MessageBoxIcon.Information,
									null);
							return;
					}

					// One variable uses the singular message, otherwise the count is put into the
					// plural message.
					var confirmationMessage = unusedVariables.Count == 1
							? Resources.DeleteUnusedVariableConfirmation
							: string.Format(Resources.DeleteUnusedVariablesConfirmation, unusedVariables.Count);

					if (MessageBoxEx.Show(
							confirmationMessage,
							Zaldaren.Resources.Properties.Resources.Delete,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) != DialogResult.Yes)
					{
							return;
					}

					foreach (var variable in unusedVariables)
							EffectiveVariables.Remove(variable);

					MarkDirtyUnlessStaging();
					LoadVariables();
			}

			private void UpdateButtons()
			{
					// Delete-unused is shown only on the user tab of the edit dialog. Edit is the
					// only action allowed on the other tab, for one variable that can be edited or
					// renamed.
					var userOnlyButtonsVisible = !addingReference && showUserVariables;
					this.deleteUnusedVariablesButton.Visible = userOnlyButtonsVisible;
					this.deleteUnusedVariablesButton.Enabled = userOnlyButtonsVisible;

					this.newButton.Enabled = showUserVariables;

					var selectedVariables = dataGrid.SelectedVariables.ToList();
					var firstSelectedVariable = selectedVariables.FirstOrDefault();

					this.editButton.Enabled =
							!dataGrid.MultipleVariablesSelected &&
							firstSelectedVariable != null &&
							(firstSelectedVariable.CanEdit() || firstSelectedVariable.CanRename());

					// Animations, media, and paths variables cannot be copied.
					this.copyButton.Enabled =
							selectedVariables.Any() &&
							selectedVariables.All(@var => @var.CanCopy()) &&
							showUserVariables;

					this.pasteButton.Enabled = HasCopiedData && showUserVariables;
					// Variables inside animations, media, and paths cannot be deleted.
					this.deleteButton.Enabled = selectedVariables.Any() && selectedVariables.All(@var => @var.CanDelete()) && showUserVariables;

					UpdateToolTips();
			}

			private void UpdateToolTips()
			{
					// Reads the clipboard again to pick singular or plural wording, e.g. two
					// copied variables give the plural paste tooltip.
					using var data = GetCopiedData();
					var pastItemCount = data?.Variables.Count ?? 0;
					this.pasteButton.Tooltip = pastItemCount > 1 ? Resources.PasteTheCopiedVariables : Resources.PasteTheCopiedVariable;

					var isMulti = this.dataGrid.SelectedVariables.Count() > 1;
					this.copyButton.Tooltip = isMulti ? Resources.CopyTheSelectedVariables : Resources.CopyVarToolTip;
					this.deleteButton.Tooltip = isMulti ? Resources.DeleteTheSelectedVariables : Resources.DeleteVarToolTip;
			}

			private void UpdateButtonPositions()
			{
					if (this.cancelButton != null && this.okButton != null)
					{
							this.cancelButton.Location = new Point(this.Width - 12 - this.cancelButton.Width, 10);
							this.okButton.Location = new Point(this.cancelButton.Left - 5 - this.okButton.Width, 10);
					}
			}

			private void LoadVariables()
			{
					// Clearing the search first keeps the rows just loaded from being filtered by
					// an old search text.
					this.searchTextBoxVm.Text = string.Empty;

					this.dataGrid.LoadVariables(GetVariablesToList());

					UpdateScrollBar();
					this.Focus();
			}

			private IEnumerable<IVariable> GetVariablesToList()
			{
					var variables = EffectiveVariables;

					variables.RefreshRefList();

					// The tab flag decides which variable types are listed, and an unknown
					// VariableType throws. ToList takes a snapshot, so later changes to the
					// collection do not alter the returned list.
					return variables.Where(variable =>
							variable.VariableType switch
							{
									VariableType.BuildIn or VariableType.System or VariableType.Property => !showUserVariables,
									VariableType.User => showUserVariables,
									_ => throw new ArgumentOutOfRangeException()
							})
					.ToList();
			}

			private void newButton_Click(object sender, System.EventArgs e)
			{
					NewVariable();
			}

			private void editButton_Click(object sender, System.EventArgs e)
			{
					EditSelected();
			}

			private void copyButton_Click(object sender, EventArgs e)
			{
					CopySelected();
			}

			private void pasteButton_Click(object sender, EventArgs e)
			{
					Paste();
			}

			private void deleteButton_Click(object sender, System.EventArgs e)
			{
					DeleteSelected();
			}

			private void deleteUnusedVariablesButton_Click(object sender, System.EventArgs e)
			{
					DeleteUnusedVariables();
			}

			private void dataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
			{
					// Animations, media, and paths variables cannot be deleted.
					var variablesToDelete = dataGrid.SelectedVariables
							.ToList();

					if (variablesToDelete.Any() && variablesToDelete.All(@var => @var.CanDelete()))
							DeleteSelected();

					// The grid's own row removal is always cancelled. Deleting goes through
					// DeleteSelected, which removes the variables from the collection and reloads
					// the grid.
					e.Cancel = true;
			}
		private void searchText_TextChanged(object sender, EventArgs e)
		{
			var selectionReset = false;

			foreach (var row in dataGrid.Rows.OfType<DataGridViewRow>())
			{
				var isSelected = row.Selected;
				// Case-insensitive substring match on the first cell; a blank search shows every
				// row. A null cell value compares as false and hides the row.
				var matchesFilter = String.IsNullOrWhiteSpace(this.searchText.Text) || ((string)row.Cells[0].Value)?.IndexOf(this.searchText.Text, StringComparison.InvariantCultureIgnoreCase) >= 0;
				row.Visible = matchesFilter;

				selectionReset = selectionReset || (isSelected && !matchesFilter);
			}

			// Selects the first row when a selected row has been hidden, so the selection never
			// points only at hidden rows.
			if (selectionReset)
			{
				dataGrid.SelectFirstRow();
			}

			UpdateScrollBar();
		}

		private void buttonUserVariables_Click(object sender, EventArgs e)
		{
			SetFilter(true);
		}

		private void buttonProjectVariables_Click(object sender, EventArgs e)
		{
			SetFilter(false);
		}

		/// <summary>
		/// Clears the hover state before the rows are replaced, then reloads and updates the
		/// buttons for the new tab.
		/// </summary>
		private void SetFilter(bool showUserVariablesOnly)
		{
			dataGrid.ClearHoveredRow();
			showUserVariables = showUserVariablesOnly;
			buttonProjectVariables.IsChecked = !showUserVariablesOnly;
			buttonUserVariables.IsChecked = showUserVariablesOnly;

			LoadVariables();
			UpdateButtons();
		}

			/// <summary>
			/// An unused variable is deleted without a prompt. Otherwise any referencing
			/// IVariableUser may refuse, which shows its reason and returns false. Then, unless the
			/// workspace setting turns confirmation off, a Yes/No box with a don't-ask-again option
			/// decides.
			/// </summary>
			private bool Confirm(IVariable var)
			{
					if (var.UseCount == 0)
					{
							return true;
					}

					EffectiveVariables.RefreshRefList();

					foreach (var item in EffectiveVariables.UseList ?? Array.Empty<VariableReferenceItem>())
					{
							if (item.VariableGuid != var.Guid)
									continue;

							if (item.Object is IVariableUser user && !user.CanDelete(var, out var reason))
							{
									MessageBoxEx.Show(reason, Zaldaren.Resources.Properties.Resources.Delete, MessageBoxButtons.OK, MessageBoxIcon.Information);
									return false;
							}
					}

					var showConfirmation = Workspace.ConfirmVariableDelete;
					if (!showConfirmation)
							return true;

					showConfirmation = false;
					var result = MessageBoxEx.Show(
							var.UseCount == 1
									? string.Format(Zaldaren.Resources.Properties.Resources.ConfirmVariableDeleteSingleUseX, var.Name)
									: string.Format(Zaldaren.Resources.Properties.Resources.ConfirmVariableDeleteMultiUseXX, var.Name, var.UseCount),
							Zaldaren.Resources.Properties.Resources.Confirmation,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question,
							ref showConfirmation,
							Zaldaren.Resources.Properties.Resources.DontAskAgain);

					if (result is DialogResult.Cancel or DialogResult.No)
							return false;

					// Stores the negation of the value the message box writes back, and only after
					// Yes; No or Cancel leave the setting unchanged.
					Workspace.ConfirmVariableDelete = !showConfirmation;
					return true;
			}

			#region - Windows Form Designer generated code -

			private IContainer components = null;
			private PanelEx panelTabs;
			private MetroToolButton deleteButton;
			private MetroToolButton deleteUnusedVariablesButton;
			private MetroToolButton pasteButton;
			private MetroToolButton copyButton;
			private MetroToolButton editButton;
			private MetroToolButton newButton;
			private VariablesDataGridView dataGrid;
			private PanelEx panelVariables;
			private MetroVScrollBar metroVScrollBar;
			private SearchTextBox searchText;
		private DialogTabButton buttonProjectVariables;
		private DialogTabButton buttonUserVariables;
		private Panel panelButtons;

			/// <summary>
			/// Designer layout: builds the tabs, toolbar, grid and scroll bar and wires the click
			/// and TextChanged handlers. ShowCellToolTips and MultiSelect are later changed by Init
			/// and by the two Show methods.
			/// </summary>
			private void InitializeComponent()
			{
					components = new Container();

					ComponentResourceManager resources = new ComponentResourceManager(typeof(VariablesForm));

					DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
					DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();

					this.panelTabs = new PanelEx();
					this.panelButtons = new Panel();
					this.searchText = new SearchTextBox();
					this.newButton = new MetroToolButton();
					this.editButton = new MetroToolButton();
					this.copyButton = new MetroToolButton();
					this.deleteButton = new MetroToolButton();
					this.deleteUnusedVariablesButton = new MetroToolButton();
					this.pasteButton = new MetroToolButton();
					this.buttonProjectVariables = new DialogTabButton();
					this.buttonUserVariables = new DialogTabButton();
					this.dataGrid = new VariablesDataGridView();
					this.panelVariables = new PanelEx();
					this.metroVScrollBar = new MetroVScrollBar();

					this.bottomPanel.SuspendLayout();
					this.panelTabs.SuspendLayout();
					this.panelButtons.SuspendLayout();
					((ISupportInitialize)(this.dataGrid)).BeginInit();
					this.panelVariables.SuspendLayout();
					this.SuspendLayout();

					resources.ApplyResources(this.bottomPanel, "bottomPanel");
					resources.ApplyResources(this.cancelButton, "cancelButton");
					resources.ApplyResources(this.okButton, "okButton");
					resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
					this.panelTabs.BackColor = Color.Transparent;
					this.panelTabs.Controls.Add(this.panelButtons);
					this.panelTabs.Controls.Add(this.buttonProjectVariables);
					this.panelTabs.Controls.Add(this.buttonUserVariables);
					resources.ApplyResources(this.panelTabs, "panelTabs");
					this.panelTabs.Name = "panelTabs";

					resources.ApplyResources(this.panelButtons, "panelButtons");
					this.panelButtons.Controls.Add(this.searchText);
					this.panelButtons.Controls.Add(this.newButton);
					this.panelButtons.Controls.Add(this.editButton);
					this.panelButtons.Controls.Add(this.copyButton);
					this.panelButtons.Controls.Add(this.deleteButton);
					this.panelButtons.Controls.Add(this.deleteUnusedVariablesButton);
					this.panelButtons.Controls.Add(this.pasteButton);
					this.panelButtons.Name = "panelButtons";

					resources.ApplyResources(this.searchText, "searchText");
					this.searchText.Name = "searchText";
					this.searchText.TextChanged += searchText_TextChanged;

					resources.ApplyResources(this.newButton, "newButton");
					this.newButton.Name = "newButton";
					this.newButton.Click += newButton_Click;

					resources.ApplyResources(this.editButton, "editButton");
					this.editButton.Name = "editButton";
					this.editButton.Click += editButton_Click;

					resources.ApplyResources(this.copyButton, "copyButton");
					this.copyButton.Name = "copyButton";
					this.copyButton.Click += copyButton_Click;

					resources.ApplyResources(this.deleteButton, "deleteButton");
					this.deleteButton.Name = "deleteButton";
					this.deleteButton.Click += deleteButton_Click;

					resources.ApplyResources(this.deleteUnusedVariablesButton, "deleteUnusedVariablesButton");
					this.deleteUnusedVariablesButton.Name = "deleteUnusedVariablesButton";
					this.deleteUnusedVariablesButton.Click += deleteUnusedVariablesButton_Click;

					resources.ApplyResources(this.pasteButton, "pasteButton");
					this.pasteButton.Name = "pasteButton";
					this.pasteButton.Click += pasteButton_Click;

					resources.ApplyResources(this.buttonProjectVariables, "buttonProjectVariables");
					this.buttonProjectVariables.IsChecked = false;
					this.buttonProjectVariables.Name = "buttonProjectVariables";
					this.buttonProjectVariables.Click += buttonProjectVariables_Click;

					resources.ApplyResources(this.buttonUserVariables, "buttonUserVariables");
					this.buttonUserVariables.IsChecked = false;
					this.buttonUserVariables.Name = "buttonUserVariables";
					this.buttonUserVariables.UseVisualStyleBackColor = true;
					this.buttonUserVariables.Click += buttonUserVariables_Click;

					this.dataGrid.AllowUserToAddRows = false;
					this.dataGrid.AllowUserToResizeRows = false;
					dataGridViewCellStyle1.Font = new Font(MetroTheme.SymbolsFontname, 13F);
					dataGridViewCellStyle1.BackColor = Color.FromArgb(247, 248, 250);
					this.dataGrid.DefaultCellStyle = dataGridViewCellStyle1;
					this.dataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
					this.dataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
					this.dataGrid.BackgroundColor = SystemColors.Window;
					this.dataGrid.BorderStyle = BorderStyle.None;
					this.dataGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
					this.dataGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
					this.dataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
					dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
					dataGridViewCellStyle2.BackColor = Color.FromArgb(228, 232, 239);
					dataGridViewCellStyle2.Font = new Font(MetroTheme.SymbolsFontname, 13F);
					dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
					dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
					dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
					dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
					this.dataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
					this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
					resources.ApplyResources(this.dataGrid, "dataGrid");
					this.dataGrid.EnableHeadersVisualStyles = false;
					this.dataGrid.GridColor = Color.FromArgb(167, 173, 183);
					this.dataGrid.MultiSelect = true;
					this.dataGrid.Name = "dataGrid";
					this.dataGrid.RowHeadersVisible = false;
					this.dataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
					this.dataGrid.RowTemplate.Height = 25;
					this.dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
					this.dataGrid.ShowCellErrors = false;
					this.dataGrid.ShowCellToolTips = false;
					this.dataGrid.ShowRowErrors = false;
					this.panelVariables.Controls.Add(this.dataGrid);
					this.panelVariables.Controls.Add(this.metroVScrollBar);
					resources.ApplyResources(this.panelVariables, "panelVariables");
					this.panelVariables.Name = "panelVariables";

					resources.ApplyResources(this.metroVScrollBar, "metroVScrollBar");
					this.metroVScrollBar.Name = "metroVScrollBar";

					this.CausesValidation = false;
					resources.ApplyResources(this, "$this");
					this.Controls.Add(this.panelVariables);
					this.Controls.Add(this.panelTabs);
					this.FormBorderStyle = FormBorderStyle.Sizable;
					this.Name = "VariablesForm";
					this.ShowHelpLink = true;
					this.Controls.SetChildIndex(this.bottomPanel, 0);
					this.Controls.SetChildIndex(this.panelTabs, 0);
					this.Controls.SetChildIndex(this.panelVariables, 0);
					this.bottomPanel.ResumeLayout(false);
					this.panelTabs.ResumeLayout(false);
					this.panelTabs.PerformLayout();
					this.panelButtons.ResumeLayout(false);
					((ISupportInitialize)(this.dataGrid)).EndInit();
					this.panelVariables.ResumeLayout(false);
					this.ResumeLayout(false);
			}

			#endregion

			/// <summary>
			/// Passed to the search box in Init. It never draws a focus rectangle and ignores Tab
			/// and mouse-down.
			/// </summary>
			private sealed class TabFocusManager : ITabFocusManager
			{
				public bool DrawFocusRectangle => false;

				public void TabPressed() { }

				public void MouseDown() { }
			}
		}
}
