/*
 * Runs the trigger wizard dialog to create or edit triggers, including hyperlink triggers and
 * player frame links, and records accepted results in undo history. Editing works on a clone with
 * undo registration turned off. On OK, the original takes the clone's data inside an undo group
 * whose snapshot entry can put back the pre-wizard state and owner position. Creating builds a new
 * trigger and shows the dialog, then either rolls the trigger back or registers its creation for
 * undo. Each dialog gets its own Autofac lifetime scope, made from shared and caller-specific
 * registrations, and its window bounds persist in Settings.Default between sessions.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Automation;
using ElbeLia.Triggers.Properties;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Autofac;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Action = Zaldaren.Design.Triggers.Action;
using DesignTrigger = Zaldaren.Design.Triggers.ITrigger;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using Resources = ElbeLia.Triggers.Properties.Resources;
using IHyperlink = Zaldaren.Model.Text.IHyperlink;

namespace ElbeLia.Triggers.Internal
{
    internal sealed class TriggerWizardView : ITriggerWizardView
    {
        private readonly ISelection selection;
        private readonly ITriggerInitializer triggerInitializer;
        private readonly IUndoManagerProvider undoManagerProvider;
        private readonly ITriggerWrapperFactory triggerWrapperFactory;
        private readonly ITriggerChangedRulesService triggerChangedRulesService;
        private readonly ITriggerGroupManager triggerGroupManager;
        private readonly ITriggerWizardAutomationState triggerWizardAutomationState;
        private readonly ILegacyAnalytics analytics;
        private readonly Serilog.ILogger logger;

        public TriggerWizardView(ISelection selection, ITriggerInitializer triggerInitializer, IUndoManagerProvider undoManagerProvider,
            ITriggerWrapperFactory triggerWrapperFactory, ITriggerChangedRulesService triggerChangedRulesService,
            ITriggerGroupManager triggerGroupManager, ITriggerWizardAutomationState triggerWizardAutomationState, ILegacyAnalytics analytics, Serilog.ILogger logger)
        {
            this.selection = selection;
            this.triggerInitializer = triggerInitializer;
            this.undoManagerProvider = undoManagerProvider;
            this.triggerWrapperFactory = triggerWrapperFactory;
            this.triggerChangedRulesService = triggerChangedRulesService;
            this.triggerGroupManager = triggerGroupManager;
            this.triggerWizardAutomationState = triggerWizardAutomationState;
            this.analytics = analytics;
            this.logger = logger;
        }     
        
        /// <summary>
        /// Editing an existing trigger always uses EditingMode.Edit, which is passed to
        /// DefaultBlockSelector and the automation state.
        /// </summary>
        public bool Edit(ITrigger trigger, IWin32Window parentWindow)
        {
            return Edit(trigger, parentWindow, EditingMode.Edit);
        }

        private bool Edit(ITrigger trigger, IWin32Window parentWindow, EditingMode editingMode)
        {
            var wasTriggerOK = false;
            var undoManager = undoManagerProvider.UndoManager;
            // Owner and index are read before the dialog opens, so the undo snapshot can return
            // the trigger to this exact collection and position.
            var originalOwner = trigger.LegacyTrigger.ITrigger;
            var originalIndex = trigger.LegacyTrigger.Index;

            ITrigger clone;
            using (undoManager.DisableUndoRegistration())
            {
                // The clone is made with registration off so copying leaves no undo entries. The
                // wizard only changes the clone, so cancelling leaves the original untouched.
                clone = (ITrigger)trigger.Clone();
            }

            // Enabled is forced to true while the wizard runs. The saved value is written back
            // only if ShowDialog returns normally.
            var enabled = clone.Enabled;
            clone.Enabled = true;
            // The lambda captures wasTriggerOK rather than its current value, so whenever
            // BeginUpdate calls it, it sees the dialog's final outcome.
            using (triggerGroupManager.BeginUpdate(() => !wasTriggerOK))
            { 
                try
                {
                    using (undoManager.DisableUndoRegistration())
                    {
                        wasTriggerOK = ShowDialog(clone, parentWindow, editingMode);
                    }
                    clone.Enabled = enabled;
                }
                finally
                {
                    // The data is applied in finally, but only after ShowDialog has returned true.
                    // A cancelled or failed dialog never touches the original trigger.
                    if (wasTriggerOK)
                    {
                        ApplyTriggerEditData(trigger, clone, originalOwner, originalIndex);
                    }
                }

                if (wasTriggerOK)
                {
                    // Analytics are recorded only for accepted edits, after the data has been
                    // applied.
                    analytics.Track("trigger-user-action-v2", TriggerAnalyticProvider.Get(trigger, TriggerAnalyticUserAction.WizardEdit));
                }
                return wasTriggerOK;
            }
        }

        public bool EditHyperlink(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, IHyperlink hyperlink, IWin32Window parentWindow)
        {
            // The wizard is seeded with the hyperlink's visible text before it opens.
            hyperlinkTrigger.LinkText = hyperlink.Text;
            // The open target is prefilled from the link text only when no target is set yet and
            // the text parses as an absolute ftp, http or https URI. Plain words, relative paths
            // or other schemes leave it empty.
            if (ShouldReplaceUrlTarget()) hyperlinkTrigger.Data.Open = hyperlink.Text;
            // The wrapper is built around the hyperlink trigger with the provider's Owner, and
            // EditingMode.Hyperlink selects hyperlink-specific behaviour in the dialog.
            var wasTriggerOK = Edit(triggerWrapperFactory.Create(hyperlinkTrigger, _ => null, triggerProvider.Owner), parentWindow, EditingMode.Hyperlink);
            bool ShouldReplaceUrlTarget()
            {
                return string.IsNullOrEmpty(hyperlinkTrigger.Data.Open) && Uri.TryCreate(hyperlink.Text, UriKind.Absolute, out var uri) &&
                       (uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            }

            if (wasTriggerOK)
            {
                // On OK, the hyperlink's text is replaced by the custom action string the wizard
                // left in the trigger's data.
                hyperlink.Text = hyperlinkTrigger.Data.CustomActionData.StringData;
            }

            return wasTriggerOK;
        }

        public void CreateNew(IWin32Window parentWindow)
        {
            // The provider is the first selected shape on the current slide if that shape is an
            // ITriggerProvider, otherwise the slide itself. With no current slide it is null.
            var currentProvider = triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide?.SelectedShapes.FirstOrDefault() as ITriggerProvider
                                          ?? (ITriggerProvider)triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide;
            ITrigger wrapper = null;
            var wasTriggerOK = false;

            using (triggerGroupManager.BeginUpdate(() => !wasTriggerOK))
            {

                // Declared outside try so the finally block can roll back whatever was created. It
                // stays null if creation throws, and RollbackNewTrigger then does nothing.
                ITriggerBase inputTrigger = null;

                try
                {
                    // Creation, initialization and the dialog all run without undo registration.
                    // The undo entries for an accepted trigger are added afterwards by
                    // ApplyTriggerCreateData.
                    using (this.undoManagerProvider.UndoManager.DisableUndoRegistration())
                    {
                        inputTrigger = TriggerBaseCreator.Create();
                        wrapper = this.triggerWrapperFactory.Create(inputTrigger, _ => null, null, (DesignTrigger)currentProvider);
                        triggerInitializer.Initialize(wrapper);
                        wasTriggerOK = ShowDialog(wrapper, parentWindow);
                    }
                }
                finally
                {
                    // Rollback runs both on cancel and when any step above throws, because
                    // wasTriggerOK is still false in either case.
                    if (!wasTriggerOK)
                    {
                        RollbackNewTrigger(inputTrigger, currentProvider);
                    }
                    else
                    {
                        // The undo entries are registered first. The new trigger then becomes the
                        // current selection, and the initializer stores its state through
                        // SetLastState.
                        ApplyTriggerCreateData(wrapper);
                        selection.CurrentTrigger = wrapper;
                        triggerInitializer.SetLastState(wrapper);
                    }
                }

                if (wasTriggerOK)
                {
                    analytics.Track("trigger-user-action-v2", TriggerAnalyticProvider.Get(wrapper, TriggerAnalyticUserAction.WizardCreate));
                }
            }
        }

        /// <summary>
        /// Removes an abandoned new trigger without leaving undo entries.
        /// </summary>
        private void RollbackNewTrigger(ITriggerBase trigger, ITriggerProvider currentProvider)
        {
            if (trigger == null)
                return;

            using (this.undoManagerProvider.UndoManager.DisableUndoRegistration())
            {
                // A provider that handles rollback itself takes precedence, and the generic
                // removal from the owner collection is then skipped.
                if (currentProvider is ITriggerBeforeRollbackAction beforeRollbackAction)
                {
                    beforeRollbackAction.Rollback(trigger);
                    return;
                }

                // A trigger that never got attached to an owner has nothing to remove.
                var ownerTrigger = trigger.ITrigger;
                if (ownerTrigger == null)
                    return;

                ownerTrigger.Triggers.Remove(trigger);
            }
        }

        private void ApplyTriggerCreateData(ITrigger wrapper)
        {
            var undoManager = this.undoManagerProvider.UndoManager;
            var trigger = wrapper.LegacyTrigger;
            var ownerShape = trigger.ITrigger;

            // When an undo group is already open, entries go straight into the history through
            // IHistory.Add instead of opening a nested group. Otherwise a new group labelled
            // NewTrigger collects them.
            if (undoManager.IsGrouping)
            {
                RegisterTriggerCreate(undoManager, trigger, ownerShape, data => ((IHistory)undoManager).Add((IHistoryData)data, null));
                return;
            }

            using (var undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.NewTrigger))
            {
                RegisterTriggerCreate(undoManager, trigger, ownerShape, undoGroup.Add);
            }
        }

        /// <summary>
        /// Undo entry that toggles between two states. The first Restore saves the live trigger
        /// state, restores the pre-wizard state and returns the trigger to its original owner and
        /// index. The next Restore puts the saved live state back, moves the trigger to
        /// postApplyOwner and clears the saved state. The state argument passed to Restore is
        /// ignored.
        /// </summary>
        private sealed class PreWizardSnapshotHistoryData : IHistoryData, System.Runtime.Serialization.ISerializable
        {
            private readonly ITriggerBase wrappedTrigger;
            private readonly IHistoryState preWizardState;
            private readonly DesignTrigger originalOwner;
            private readonly int originalIndex;
            private readonly DesignTrigger postApplyOwner;
            /// <summary>
            /// Null means the next Restore acts as an undo. Non-null means an undo has happened and
            /// the next Restore acts as a redo.
            /// </summary>
            private IHistoryState liveStateBeforeUndo;

            public PreWizardSnapshotHistoryData(ITriggerBase wrappedTrigger, IHistoryState preWizardState,
                DesignTrigger originalOwner, int originalIndex, DesignTrigger postApplyOwner)
            {
                this.wrappedTrigger = wrappedTrigger;
                this.preWizardState = preWizardState;
                this.originalOwner = originalOwner;
                this.originalIndex = originalIndex;
                this.postApplyOwner = postApplyOwner;
            }

            public IHistoryState Save()
            {
                // The saved state is produced through GetObjectData below, so it holds the wrapped
                // trigger's serialized data.
                return HistoryState.FromISerializable(this);
            }

            public void Restore(IHistoryState state)
            {
                if (liveStateBeforeUndo is null)
                {
                    liveStateBeforeUndo = wrappedTrigger.Save();
                    wrappedTrigger.Restore(preWizardState);
                    // Only the undo direction restores the original index. The redo direction only
                    // makes sure of the owner, leaving the position wherever Add places it.
                    EnsureTriggerOwnership(wrappedTrigger, originalOwner, originalIndex);
                    return;
                }

                wrappedTrigger.Restore(liveStateBeforeUndo);
                EnsureTriggerOwnership(wrappedTrigger, postApplyOwner);
                liveStateBeforeUndo = null;
            }

            /// <summary>
            /// Serialization is delegated entirely to the wrapped trigger, which must implement
            /// ISerializable or the cast throws.
            /// </summary>
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                ((System.Runtime.Serialization.ISerializable)wrappedTrigger).GetObjectData(info, context);
            }
        }

        private void ApplyTriggerEditData(ITrigger trigger, ITrigger clone, DesignTrigger originalOwner, int originalIndex)
        {
            var undoManager = this.undoManagerProvider.UndoManager;
            // Saved before ApplyData runs, so this is the trigger's state from before the wizard's
            // changes. The owner is also read at this point and becomes the redo target.
            var history = trigger.LegacyTrigger.Save();
            var postApplyOwner = trigger.LegacyTrigger.ITrigger;
            var snapshot = new PreWizardSnapshotHistoryData(trigger.LegacyTrigger, history, originalOwner, originalIndex, postApplyOwner);

            if (undoManager.IsGrouping)
            {
                // The snapshot and both owner collections are registered before the clone's data
                // is applied.
                RegisterWizardEditUndo(snapshot, originalOwner?.Triggers, postApplyOwner?.Triggers, data => ((IHistory)undoManager).Add((IHistoryData)data, null));
                trigger.ApplyData(clone);
                return;
            }

            // The undo group is disposed in finally so it is closed even if ApplyData throws.
            IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.EditTrigger);
            try
            {
                RegisterWizardEditUndo(snapshot, originalOwner?.Triggers, postApplyOwner?.Triggers, undoGroup.Add);
                trigger.ApplyData(clone);
            }
            finally
            {
                undoGroup?.Dispose();
            }
        }

        private static void RegisterTriggerCreate(IUndoManager undoManager, ITriggerBase trigger, DesignTrigger ownerShape, Action<object> add)
        {
            using (undoManager.DisableUndoRegistration())
            {
                // The trigger is removed so the owner collection is first registered without it,
                // then added back. For example, with originalIndex 2, if Add leaves it at index 3,
                // MoveToIndex(3, 2) restores its slot. A negative original index skips the move.
                if (ownerShape?.Triggers is { } ownerTriggers)
                {
                    var originalIndex = trigger.Index;
                    ownerShape.Triggers.Remove(trigger);
                    add(ownerTriggers);
                    ownerShape.Triggers.Add(trigger);
                    if (originalIndex >= 0 && trigger.Index != originalIndex)
                    {
                        ownerShape.Triggers.MoveToIndex(trigger.Index, originalIndex);
                    }
                }   
            }

            // These additions run with registration enabled. The trigger is registered, then the
            // owner collection a second time, now containing the trigger.
            add(trigger);
            TrackTriggerCollectionForUndo(ownerShape?.Triggers, add);
        }

        /// <summary>
        /// The snapshot is registered first, followed by the original and then the post-apply owner
        /// collection. Null collections are skipped by TrackTriggerCollectionForUndo.
        /// </summary>
        private static void RegisterWizardEditUndo(PreWizardSnapshotHistoryData snapshot, ITriggerCollection originalCollection, ITriggerCollection postApplyCollection, Action<object> add)
        {
            add(snapshot);
            TrackTriggerCollectionForUndo(originalCollection, add);
            TrackTriggerCollectionForUndo(postApplyCollection, add);
        }

        private static void TrackTriggerCollectionForUndo(ITriggerCollection collection, Action<object> add)
        {
            if (collection is not null)
            {
                add(collection);
            }
        }

        /// <summary>
        /// A null owner leaves the trigger as is. The trigger is moved only when its current owner
        /// is a different object. The default index of -1 skips repositioning.
        /// </summary>
        private static void EnsureTriggerOwnership(ITriggerBase trigger, DesignTrigger owner, int index = -1)
        {
            if (owner is null)
            {
                return;
            }

            if (!ReferenceEquals(trigger.ITrigger, owner))
            {
                trigger.ITrigger?.Triggers.Remove(trigger);
                owner.Triggers.Add(trigger);
            }

            if (index >= 0 && trigger.Index != index)
            {
                owner.Triggers.MoveToIndex(trigger.Index, index);
            }
        }
        /// <summary>
        /// Rectangle.Contains needs the whole saved rectangle inside one screen's bounds. A window
        /// that spans two monitors or lies partly off-screen fails the check.
        /// </summary>
        private static bool IsWindowOnAnyScreen()
        {
            return Screen.AllScreens.Any(screen => screen.Bounds.Contains(Settings.Default.Bounds));
        }

        /// <summary>
        /// Wraps the general ShowDialog with only the shared registrations. Its default mode is
        /// EditingMode.New, which CreateNew relies on.
        /// </summary>
        private bool ShowDialog(ITrigger trigger, IWin32Window parentWindow, EditingMode editingMode = EditingMode.New)
        {
            return ShowDialog(trigger, parentWindow, c =>
            {
                RegisterCommonComponents(c, trigger, editingMode);
            }, editingMode);
        }

        /// <summary>
        /// Adds the player frame registrations on top of the shared ones. The "OnClick" keyed lines
        /// match the OnStringEvent set in CreateNewPlayerFrameLink, and the view model gets
        /// Player_Tab as its first constructor argument.
        /// </summary>
        private bool ShowPlayerFrameLinkDialog(ITrigger trigger, IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData, EditingMode editingMode)
        {
            return ShowDialog(trigger, parentWindow,
                    c =>
                    {
                        RegisterCommonComponents(c, trigger, editingMode);
                        c.RegisterInstance(playerFrameLink).AsSelf().SingleInstance();
                        c.RegisterInstance(playerData).As<IPlayerData>().SingleInstance();
                        c.RegisterType<LinkAlignmentBlock>().SingleInstance();
                        c.RegisterType<PlayerFrameClickTriggerLines>().Keyed<ITriggerLines>("OnClick");
                        c.RegisterType<TriggerWizardViewModel>()
                            .WithParameter(new PositionalParameter(0, Resources.Player_Tab));
                        c.RegisterType<Zaldaren.Resolver>()
                            .As<Zaldaren.IResolver>()
                            .SingleInstance();
                    }, editingMode);
        }

        /// <summary>
        /// Everything here lives in the per-dialog lifetime scope. SingleInstance types are shared
        /// within one dialog only, while the block and editor view models, registered without
        /// SingleInstance, are created fresh on each resolve.
        /// </summary>
        private static void RegisterCommonComponents(ContainerBuilder c, ITrigger trigger, EditingMode editingMode)
        {
            // The edited trigger is registered as an instance so the view models and helpers in
            // this scope can resolve it.
            c.RegisterInstance(trigger);
            c.RegisterType<CurrentWizardLines>().AsSelf().SingleInstance();
            c.RegisterType<EditingCoordinator>().AsSelf().SingleInstance();
            c.RegisterType<DefaultBlockSelector>()
                .WithParameter(new TypedParameter(typeof(EditingMode), editingMode))
                .SingleInstance();
            c.RegisterType<BlockEditorFactory>()
                .AsSelf().SingleInstance();
            c.RegisterType<BlockViewModelFactory>()
                .AsSelf().SingleInstance();
            c.RegisterType<LineActionFactory>()
                .AsSelf().SingleInstance();
            c.RegisterType<TextEntryBlockViewModel>();
            c.RegisterType<VisibleBlockViewModel>();
            c.RegisterType<EditableBlockViewModel>();
            c.RegisterType<JavaScriptBlockViewModel>();
            c.RegisterType<XApiAdvancedBlockViewModel>();
            c.RegisterType<CreateElseActionBlockViewModel>();
            c.RegisterType<LineCreateViewModel>();
            c.RegisterType<MultipleOptionBlockViewModel>();
            c.RegisterType<ConditionCreateViewModel>();
            c.RegisterType<MultipleOptionLineCreateViewModel>();
            c.RegisterType<StringValueBlockEditorViewModel>();
            c.RegisterType<ComboBoxBlockEditorViewModel>();
            c.RegisterType<UrlValueBlockEditorViewModel>();
            c.RegisterType<NumericValueBlockEditorViewModel>();
            c.RegisterType<HotKeyBlockEditorViewModel>();
            c.RegisterType<ConditionCreateBlockEditorViewModel>();
            c.RegisterType<TimeValueBlockEditorViewModel>();
        }

        private bool ShowDialog(ITrigger trigger, IWin32Window parentWindow, Action<ContainerBuilder> registrations, EditingMode editingMode = EditingMode.New)
        {
            // The wait cursor is disposed in the Loaded handler, so it stays visible until the
            // dialog has actually appeared.
            var waitCursor = new WaitCursor();
            // Returns the working area of the monitor holding the parent window, or null when
            // GetWindowRect fails.
            Rectangle? GetWorkingArea()
            {
                var r = default(RECT);

                return user32.GetWindowRect(parentWindow.Handle, ref r) ?
                    Screen.GetWorkingArea((Rectangle)r) : (Rectangle?)null;
            }

            // When the dialog grows past the bottom of the working area, Top is animated upward by
            // the overlap over 0.3 seconds. For example, Top 600 with ActualHeight 500 against
            // Bottom 1040 gives an overlap of 60 and a new Top of 540.
            static void AdjustTopPosition(Window wizardDialog, Rectangle workingArea, SizeChangedEventArgs args)
            {
                if (args.HeightChanged && wizardDialog.IsVisible)
                {
                    var overlap = (wizardDialog.Top + wizardDialog.ActualHeight) - workingArea.Bottom;
                    if (overlap > 0)
                    {
                        var animation = new System.Windows.Media.Animation.DoubleAnimation(wizardDialog.Top - overlap, TimeSpan.FromSeconds(0.3));
                        wizardDialog.BeginAnimation(Window.TopProperty, animation);
                    }
                }
            }
            // The change scope wraps the entire dialog, and its Canceled flag is set from the
            // result before the scope is disposed.
            using (var _ = triggerChangedRulesService.BeginChange(trigger))
            { 
                // The lifetime scope, and every singleton registered in it, is disposed once the
                // dialog closes.
                using (var scope = ContainerFactoryBase.Container.BeginLifetimeScope(registrations))
                {
                    // The current wizard lines are updated before the view model is resolved,
                    // which may depend on them.
                    scope.Resolve<CurrentWizardLines>().Update();
                    var wizardDialog = new TriggerWizard()
                    {
                        DataContext = scope.Resolve<TriggerWizardViewModel>()
                    };
                    wizardDialog.Loaded += (sender, args) =>
                    {
                        waitCursor.Dispose();
                        scope.Resolve<DefaultBlockSelector>().EditBlockIfRequired();
                    };
                    if (trigger.Project.IsMultiLanguageProject)
                    {
                        wizardDialog.MinWidth = 520;
                    }

                    // Saved position and width are reused only when they are non-empty and fully
                    // on a screen. Height is never restored, so the dialog sizes itself.
                    if (Settings.Default.Bounds != Rectangle.Empty && IsWindowOnAnyScreen())
                    {
                        wizardDialog.WindowStartupLocation = WindowStartupLocation.Manual;
                        wizardDialog.Left = Settings.Default.Bounds.Left;
                        wizardDialog.Top = Settings.Default.Bounds.Top;
                        wizardDialog.Width = Settings.Default.Bounds.Width;
                    }

                    // MaxHeight caps the dialog at the monitor's working area, and the SizeChanged
                    // handler keeps its bottom edge on that monitor.
                    if(GetWorkingArea() is {} workingArea)
                    {
                        wizardDialog.MaxHeight = workingArea.Height; 

                        wizardDialog.SizeChanged += (dialog, args) => AdjustTopPosition(wizardDialog, workingArea, args);
                    }

                    // Setting the Win32 owner ties the WPF dialog to the Windows Forms parent
                    // window, so it stays on top of it as a modal child.
                    new System.Windows.Interop.WindowInteropHelper(wizardDialog)
                    {
                        Owner = parentWindow.Handle
                    };

                    // The active wizard is registered for automation only while the dialog is
                    // modal, and it is cleared even if ShowDialog throws.
                    triggerWizardAutomationState.SetActiveWizard(wizardDialog, editingMode);
                    try
                    {
                        // ShowDialog returns a nullable bool, and only an explicit false counts as
                        // cancelled here.
                        _.Canceled = wizardDialog.ShowDialog() == false;
                    }
                    finally
                    {
                        triggerWizardAutomationState.ClearActiveWizard(wizardDialog);
                    }

                    // Bounds are stored after every close, whether the dialog was accepted or
                    // cancelled.
                    Settings.Default.Bounds = new Rectangle((int)wizardDialog.Left, (int)wizardDialog.Top, (int)wizardDialog.ActualWidth, (int)wizardDialog.ActualHeight);
                    try
                    {
                        Settings.Default.Save();
                    }
                    catch (ConfigurationErrorsException ex) when (ex.GetBaseException() is IOException ioException && ioException.IsDiskFull())
                    {
                        logger.Warning(ex, "Unable to save trigger wizard bounds because the disk is full.");
                    }
                    // Only an explicit true DialogResult counts as acceptance.
                    return wizardDialog.DialogResult == true;
                }
            }
        }

        public bool CreateNewPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData)
        {
            var inputTrigger = TriggerBaseCreator.Create();
            // The reassignment scope lasts for the whole dialog and is disposed once it closes.
            using (playerFrameLink.ReassignOwnerForWizardBehavior(inputTrigger))
            {
                var wrapper = WrapTriggerForPlayerFrame(inputTrigger);
                // OnClick selects the PlayerFrameClickTriggerLines registered under that key in
                // ShowPlayerFrameLinkDialog.
                wrapper.OnStringEvent = "OnClick";
                return ShowPlayerFrameLinkDialog(wrapper, parentWindow, playerFrameLink, playerData, EditingMode.New);
            }
        }

        public bool EditPlayerFrameLink(IWin32Window parentWindow, PlayerFrameLink playerFrameLink, IPlayerData playerData)
        {
            // First throws if the link has no triggers, so a link must already hold at least one
            // trigger to be edited.
            var trigger = playerFrameLink.Triggers.First();
            using (playerFrameLink.ReassignOwnerForWizardBehavior(trigger))
            {
                var wrapper = WrapTriggerForPlayerFrame(trigger);
                return ShowPlayerFrameLinkDialog(wrapper, parentWindow, playerFrameLink, playerData, EditingMode.Edit);
            }
        }

        private ITrigger WrapTriggerForPlayerFrame(ITriggerBase inputTrigger)
        {
            // Player frame links offer only these five actions.
            var actions = new List<Action>
            {
                Action.jumpToSlide,
                Action.jumpToFileUrl,
                Action.jumpToScene,
                Action.sendEmail,
                Action.PauseTimeline
            };
            // JavaScript execution is offered only when the current project's player type is
            // "unified".
            if (((IPlayerFrameData)((IPlayerDataProvider)ProjectProvider.Current).PlayerData).PlayerType == "unified")
            {
                actions.Add(Action.executeJavaScript);
            }
            var actionList = actions.Select(TriggerActions.FindByAction);
            // The supported actions limit the choices the wizard shows for this wrapper. No owner
            // is passed to the factory.
            return this.triggerWrapperFactory.Create(inputTrigger, _ => null, null, supportedActions: actionList);
        }
    }
}
