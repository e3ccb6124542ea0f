/*
 * Supplies fixed fixtures for triage probe runs and post-processes their results. The fixtures are
 * a focus-only context request, canned JSON replies for three context tools, and builders that
 * turn test shapes and slides into a current slide and a one-scene project. The probe tool call
 * log is split into per-step routing decisions, and tool calls are reduced to an ordered list of
 * distinct names. The isolation scope snapshots the chat manager's conversation and routing state
 * in its constructor, clears that state for the probe run, and puts it back on Dispose, so it
 * belongs in a using block around the run.
 */
using Zaldaren.DataModel.Design.Shapes;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.Dev.TriageTesting;
using ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model.AI;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;

namespace ElbeLia.AI.Chat
{
using Agent = ElbeLia.AI.Chat.Agents.Agent;
using ShapeModel = ElbeLia.AI.Chat.ProjectModel.ShapeModel;
    internal sealed partial class ChatManager : IChatManager
    {
        /// <summary>
        /// Requests the storyline view and selected shape ids, but narrows slide context to the
        /// focus and to selected shapes only. A probe therefore sees only what is selected.
        /// </summary>
        private static readonly StorylineContextArgs TriageFocusContextArgs = new StorylineContextArgs
        {
            CurrentStorylineView = true,
            SelectedShapeIds = true,
            CurrentSlideBaseContextArgs = new SlideBaseContextArgs
            {
                FocusOnly = true,
                ShapeContextArgs = new ShapeContextArgs
                {
                    Selected = true,
                    SelectedShapesOnly = true,
                },
            },
        };

        /// <summary>
        /// Lazy defers serialization until the first lookup, then reuses the same dictionary. The
        /// comparer makes tool name lookup case-insensitive, so "getslidecontexttool" finds the
        /// same entry as "GetSlideContextTool".
        /// </summary>
        private static readonly Lazy<Dictionary<string, string>> ProbeToolResultStubsByToolName = new Lazy<Dictionary<string, string>>(() =>
        {
            var stubs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // One master holds three layouts, and each layout's MasterSlideId points back to
            // "master-content-1". The slide stubs below reference these same ids, so the canned
            // replies agree with each other.
            stubs["GetMasterSlidesContextTool"] = JsonHelper.SerializeToJson(new[]
            {
                new MasterSlideModel
                {
                    SlideKind = SlideKind.Master,
                    Id = "master-content-1",
                    Role = "Content",
                    Layouts = new[]
                    {
                        new LayoutModel
                        {
                            SlideKind = SlideKind.Layout,
                            Id = "layout-title-1",
                            Role = "Title",
                            ShowTitle = true,
                            MasterSlideId = "master-content-1",
                        },
                        new LayoutModel
                        {
                            SlideKind = SlideKind.Layout,
                            Id = "layout-title-only-1",
                            Role = "Title Only",
                            ShowTitle = true,
                            MasterSlideId = "master-content-1",
                        },
                        new LayoutModel
                        {
                            SlideKind = SlideKind.Layout,
                            Id = "layout-content-1",
                            Role = "Content",
                            ShowTitle = true,
                            MasterSlideId = "master-content-1",
                        },
                    },
                },
            });

            // Two slides share the master above. "slide-1-3" uses the Title layout and "slide-4-3"
            // uses the Title Only layout, matching layout ids from the master stub.
            stubs["GetSlidesContextTool"] = JsonHelper.SerializeToJson(new[]
            {
                new SlideModel
                {
                    SlideKind = SlideKind.Slide,
                    Id = "slide-1-3",
                    DisplayName = "1.3 Overview",
                    AppliedMasterSlide = new BaseLayoutReference { Id = "master-content-1", DisplayName = "Clean", Role = "Content" },
                    AppliedLayout = new BaseLayoutReference { Id = "layout-title-1", DisplayName = "Title", Role = "Title" },
                },
                new SlideModel
                {
                    SlideKind = SlideKind.Slide,
                    Id = "slide-4-3",
                    DisplayName = "4.3 Untitled Slide",
                    AppliedMasterSlide = new BaseLayoutReference { Id = "master-content-1", DisplayName = "Clean", Role = "Content" },
                    AppliedLayout = new BaseLayoutReference { Id = "layout-title-only-1", DisplayName = "Title Only", Role = "Title Only" },
                },
            });

            // Detailed reply for "slide-1-3" on a 1280x720 canvas. It holds a title shape with
            // text and a picture shape with no PlainText.
            stubs["GetSlideContextTool"] = JsonHelper.SerializeToJson(new SlideModel
            {
                SlideKind = SlideKind.Slide,
                Id = "slide-1-3",
                Width = 1280,
                Height = 720,
                Shapes = new ShapeModelBase[]
                {
                    new ShapeModel
                    {
                        Id = "shape-title-1",
                        TypeName = "Title 1",
                        PlainText = "Slide Title",
                        X = 60f,
                        Y = 40f,
                        Width = 800f,
                        Height = 80f,
                    },
                    new ShapeModel
                    {
                        Id = "shape-picture-1",
                        TypeName = "Picture 1",
                        X = 100f,
                        Y = 200f,
                        Width = 300f,
                        Height = 200f,
                    },
                },
            });

            return stubs;
        });

        /// <summary>
        /// Copies each test shape one-for-one into a ShapeModel, keeping input order. A shape
        /// flagged IsVideoMediaTarget also yields a video media target with the same id and start
        /// mode "FromTrigger". Empty results become null, not empty arrays. Example: shape A
        /// flagged video and shape B with entrance "Fade" give Shapes [A, B], where only B carries
        /// one animation target and MediaTargets is [A]. With no flagged shapes, MediaTargets is
        /// null.
        /// </summary>
        private static SlideModel BuildProbeCurrentSlide(IReadOnlyList<TriageTestContextShape> contextShapes)
        {
            var mediaTargets = contextShapes
                .Where(shape => shape.IsVideoMediaTarget)
                .Select(shape => new MediaTargetContextModel
                {
                    Id = shape.Id,
                    Name = shape.TypeName,
                    Kind = MediaTargetKind.Video,
                    StartMode = "FromTrigger",
                })
                .ToArray();

            return new SlideModel
            {
                SlideKind = SlideKind.Slide,
                Id = "probe-slide-1",
                Shapes = contextShapes
                    .Select<TriageTestContextShape, ShapeModelBase>(shape => new ShapeModel
                    {
                        Id = shape.Id,
                        TypeName = shape.TypeName,
                        PlainText = shape.PlainText,
                        X = shape.X,
                        Y = shape.Y,
                        Width = shape.Width,
                        Height = shape.Height,
                        AnimationTargets = string.IsNullOrEmpty(shape.EntranceAnimationName)
                            ? null
                            : new[]
                            {
                                new AnimationTargetModel
                                {
                                    // Id and Kind are both the fixed text "entrance", so a shape
                                    // carries at most this one animation target, named after its
                                    // entrance animation.
                                    Id = "entrance",
                                    Kind = "entrance",
                                    Name = shape.EntranceAnimationName,
                                },
                            },
                    })
                    .ToArray(),
                MediaTargets = mediaTargets.Length != 0 ? mediaTargets : null,
            };
        }

        /// <summary>
        /// Wraps all test slides in a single scene at index 0. SlideCount equals the list count,
        /// and each slide carries only its id and display name. An empty list yields a scene with
        /// zero slides and SlideCount 0.
        /// </summary>
        private static ProjectContext BuildProbeProject(IReadOnlyList<TriageTestContextSlide> contextSlides)
        {
            return new ProjectContext
            {
                Scenes = new[]
                {
                    new SceneContext
                    {
                        Id = "probe-scene-1",
                        Name = "Untitled Scene",
                        DisplayName = "1 Untitled Scene",
                        Index = 0,
                        SlideCount = contextSlides.Count,
                        Slides = contextSlides
                            .Select(slide => new SlideModel
                            {
                                SlideKind = SlideKind.Slide,
                                Id = slide.Id,
                                DisplayName = slide.DisplayName,
                            })
                            .ToArray(),
                    },
                },
            };
        }

        /// <summary>
        /// For each step, collects the log lines that start with "[index] " but not "[index]
        /// agent=", strips the prefix and joins the rest with spaces. Example: for step 2 and the
        /// log "[2] agent=X", "[2] route=A", "[2] tool=B", "[12] route=C", the result is "route=A
        /// tool=B". "[12]" does not match because the prefix requires "[" right before the 2. A
        /// step with no matching line gets null, which overwrites any earlier value.
        /// </summary>
        private static void AttachRoutingDecisions(IReadOnlyList<TriageProbeStep> steps, IReadOnlyList<string> toolCallLog)
        {
            foreach (var step in steps)
            {
                string prefix = $"[{step.Index}] ";
                var decisions = toolCallLog
                    .Where(line => line.StartsWith(prefix, StringComparison.Ordinal)
                        && !line.StartsWith(prefix + "agent=", StringComparison.Ordinal))
                    .Select(line => line.Substring(prefix.Length))
                    .ToList();
                step.RoutingDecision = decisions.Count == 0 ? null : string.Join(" ", decisions);
            }
        }

        /// <summary>
        /// Returns names in order of first appearance, deduplicated case-insensitively, keeping the
        /// casing seen first. Null or empty names are skipped. Example: Foo, foo, Bar, "" gives
        /// [Foo, Bar]. A null or empty input gives a new empty list rather than null.
        /// </summary>
        private static List<string> ExtractDistinctToolNamesOrdered(IReadOnlyList<ChatToolCall> toolCalls)
        {
            if (toolCalls == null || toolCalls.Count == 0)
            {
                return new List<string>();
            }

            var names = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var toolCall in toolCalls)
            {
                if (!string.IsNullOrEmpty(toolCall.ToolName) && seen.Add(toolCall.ToolName))
                {
                    names.Add(toolCall.ToolName);
                }
            }

            return names;
        }

        #region Class : MessageRecord
        /// <summary>
        /// Per-message metadata. Dispose attaches it to restored messages through messageRecords.
        /// </summary>
        private sealed class MessageRecord
        {
            public string AgentName { get; set; }
            public bool ChangedProject { get; set; }
        }
        #endregion
        #region Struct : TurnRoutingState
        /// <summary>
        /// Per-turn routing state that is saved and restored around isolated runs.
        /// </summary>
        private readonly record struct TurnRoutingState(
            string PendingNote,
            bool SameAgentHintActive,
            bool ModeGuideHandoffUsed,
            bool RetriageWithheld,
            RetriageHandoff LastHandoff,
            bool RerouteWithoutRepeatedAgentUsed);
        #endregion
        #region Struct : HighlightConfirmationFastPathExecution
        /// <summary>
        /// Outcome of the highlight confirmation fast path. The optional constructor parameters let
        /// a caller pass only the success flag and get a tool call count of 1, no task type and no
        /// focus restore. A default(...) value instead has ToolCallCount 0.
        /// </summary>
        private readonly struct HighlightConfirmationFastPathExecution
        {
            public HighlightConfirmationFastPathExecution(
                bool succeeded,
                int toolCallCount = 1,
                string toolTaskType = null,
                bool shouldRestoreChatFocus = false)
            {
                Succeeded = succeeded;
                ToolCallCount = toolCallCount;
                ToolTaskType = toolTaskType;
                ShouldRestoreChatFocus = shouldRestoreChatFocus;
            }

            public bool Succeeded { get; }

            public int ToolCallCount { get; }

            public string ToolTaskType { get; }

            public bool ShouldRestoreChatFocus { get; }
        }
        #endregion

        #region Class : ChatManagerTestIsolationScope
        /// <summary>
        /// Snapshots every field it later restores, then resets the live state so a probe starts
        /// from an empty conversation. Triage mode is saved but not cleared here; it is only
        /// written back on Dispose.
        /// </summary>
        private sealed class ChatManagerTestIsolationScope : IDisposable
        {
            /// <summary>
            /// Makes Dispose run once. A second run would clear the messages again and re-add the
            /// snapshot, wiping anything added after the first restore.
            /// </summary>
            private bool isDisposed;

            private readonly ChatManager owner;
            /// <summary>
            /// Each entry pairs a message with the agent name and changed-project flag read when
            /// the scope was created. Dispose needs both to rebuild the per-message records.
            /// </summary>
            private readonly List<(ChatMessage Message, string AgentName, bool ChangedProject)> savedMessages;
            private readonly Agent savedAgent;
            private readonly string savedPreviousAgentName;
            private readonly string savedLastSlideId;
            private readonly string savedLastSceneId;
            private readonly string savedHiddenNote;
            private readonly TurnRoutingState savedTurnRoutingState;
            private readonly string savedTriageMode;
            private readonly StorylineContext savedProbeContextOverride;
            private readonly string savedProbeContextJsonOverride;
            private readonly string savedArmedModeSwitchOffer;

            public ChatManagerTestIsolationScope(ChatManager owner)
            {
                this.owner = owner;
                // Agent name and changed-project flag are read now, while the live messages still
                // exist, because allMessages is cleared a few lines below.
                savedMessages = owner.allMessages
                    .Select(m => (new ChatMessage(m), owner.GetMessageAgentName(m), owner.GetChangedProject(m)))
                    .ToList();
                savedAgent = owner.AgencyManager.CurrentAgent;
                savedPreviousAgentName = owner.AgencyManager.PreviousAgentName;
                savedLastSlideId = owner.lastSlideId;
                savedLastSceneId = owner.lastSceneId;
                savedHiddenNote = owner.hiddenNoteService.GetNote();
                savedTurnRoutingState = owner.SaveTurnRoutingState();
                savedTriageMode = owner.AgencyManager.CurrentAgency?.CurrentTriageMode;
                savedProbeContextOverride = owner.probeContextOverride;
                savedProbeContextJsonOverride = owner.probeContextJsonOverride;
                // The offer is taken, not just read, so the probe run starts with nothing armed.
                // Dispose re-arms it only if one was present.
                savedArmedModeSwitchOffer = owner.pendingModeSwitchService.TakeArmedOffer();

                // The run sees no history, no current or previous agent, empty slide and scene ids
                // (string.Empty, not null), no hidden note and fresh routing state.
                owner.allMessages.Clear();
                owner.AgencyManager.CurrentAgent = null;
                owner.AgencyManager.ClearPreviousAgentName();
                owner.lastSlideId = string.Empty;
                owner.lastSceneId = string.Empty;
                owner.hiddenNoteService.ClearNote();
                owner.ResetTurnRoutingState();

                // Clearing the overrides keeps the probe from inheriting one set earlier. Both are
                // written back on Dispose.
                owner.probeContextOverride = null;
                owner.probeContextJsonOverride = null;
            }

            public void Dispose()
            {
                if (isDisposed)
                {
                    return;
                }

                isDisposed = true;

                // Messages added during the run are dropped. The saved messages are then re-added
                // as new ChatMessage objects, so records are attached to the objects now in the
                // list.
                owner.allMessages.Clear();
                foreach (var saved in savedMessages)
                {
                    var restored = new ChatMessage(saved.Message);
                    owner.allMessages.Add(restored);
                    // A record is created only when the message had an agent name or changed the
                    // project. Messages with neither get no record entry.
                    if (saved.AgentName is not null || saved.ChangedProject)
                    {
                        var record = owner.messageRecords.GetOrCreateValue(restored);
                        record.AgentName = saved.AgentName;
                        record.ChangedProject = saved.ChangedProject;
                    }
                }
                // Agent and previous agent name are restored together in one call, in contrast to
                // the constructor, which clears them in two separate steps.
                owner.AgencyManager.RestoreCurrentAgentState(savedAgent, savedPreviousAgentName);
                owner.lastSlideId = savedLastSlideId;
                owner.lastSceneId = savedLastSceneId;
                owner.hiddenNoteService.SetNote(savedHiddenNote);
                owner.RestoreTurnRoutingState(savedTurnRoutingState);
                owner.probeContextOverride = savedProbeContextOverride;
                owner.probeContextJsonOverride = savedProbeContextJsonOverride;
                owner.pendingModeSwitchService.TakeArmedOffer(); // belt-and-braces: clear any arming the probe introspection set
                // A null saved offer means nothing was armed before the run, so nothing is
                // re-armed.
                if (savedArmedModeSwitchOffer is not null)
                {
                    owner.pendingModeSwitchService.ArmOffer(savedArmedModeSwitchOffer);
                }

                // Triage mode is written back only when an agency exists at dispose time. If there
                // was no agency when the scope was created, the saved mode is null and that null
                // is written. The prompt cache is invalidated only in this branch, right after the
                // mode changes.
                if (owner.AgencyManager.CurrentAgency is not null)
                {
                    owner.AgencyManager.CurrentAgency.CurrentTriageMode = savedTriageMode;
                    TriageSystemPromptCache.Invalidate();
                }
            }
        }
        #endregion
    }
}
