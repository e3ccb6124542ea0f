/*
 * Turns one jq query into edits on a single slide or slide layer. The slide's size, its appearance
 * and its shapes are serialized to JSON. A helper prelude plus the query runs against that JSON,
 * and the output is parsed into shape updates, deletions, creations, a background change and group
 * or ungroup requests. Validation splits the shape list into pairs of existing shape and update,
 * creations, and failure messages, all limited to the target slide id. Undo targets are registered
 * before any mutation, then work moves to the main thread: deletions come first, and the rest runs
 * in one batch. Failures are gathered as text and returned with the per-shape results instead of
 * stopping the call.
 */
using ElbeLia.AI.Chat.Tools.Shapes;
using ElbeLia.AI.Chat.Tools.Shapes.Results;
using Zaldaren;
using TriggerModel = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Autofac;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.JQ;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Controls.Dials;
using GradientStopModel = ElbeLia.AI.Chat.ProjectModel.GradientStopModel;
using Serilog;
using Microsoft.VisualStudio.Threading;
using ShapeFactory = Zaldaren.Design.ShapeFactory;

#nullable enable
namespace ElbeLia.AI.Chat.Tools;
using Design = Zaldaren.Design;

/// <summary>
/// AI tool that updates existing shapes or creates new ones using a jq query.
/// </summary>
/// <remarks>
/// Uses JQ for flexible, readable queries.
/// </remarks>
/// <seealso cref="JqSlideToolBase{TArgs,TParsedUpdate}"/>
[Description("Updates existing shapes or creates new ones using a single jq query on the target SlideId (root slide or slide layer). " +
             "Each call targets one SlideId only (no cross-layer updates in one call). For updates, include 'id'. For new shapes, include 'type' (e.g. OvalShape) and omit 'id'.")]
internal sealed class UpdateShapeTool : JqSlideToolBase<UpdateShapeArgs, UpdateShapeTool.UpdateShapeJqParsedResult>, ISupportUndo, IToolBeginsOnMainThread
{
    /// <summary>
    /// Holds what ParseJqQueryRoot pulled out of the jq output. Every member may be null, and
    /// HasActionableUpdates reads these members to decide whether any work remains.
    /// </summary>
    internal sealed class UpdateShapeJqParsedResult
    {
        /// <summary>
        /// Mixes updates to existing shapes, deletions (Deleted = true) and creations (no id, with
        /// a type). GetValidShapeUpdates separates them later.
        /// </summary>
        public List<ShapeUpdateModel>? ShapeUpdates { get; init; }

        /// <summary>
        /// Only its Background member is acted on when updates are applied.
        /// </summary>
        public SlideUpdateModel? SlideUpdate { get; init; }

        /// <summary>
        /// Each inner list holds the shape ids for one new group. Null inner lists are dropped
        /// while parsing.
        /// </summary>
        public List<List<string>>? Groups { get; init; }

        /// <summary>
        /// Ids of groups, or of children inside groups, to ungroup. Blank ids are dropped while
        /// parsing.
        /// </summary>
        public List<string>? Ungroups { get; init; }
    }

    /// <summary>
    /// Helpers that queries can call. sl_tohex rounds, clamps to 0–255 and picks two digits by div
    /// and mod 16, so 200 gives 12 and 8, which is "C8". sl_hex_to_rgb expects six hex digits after
    /// an optional '#'. sl_rgb_to_hsl returns h in degrees with s and l in 0–1, the form
    /// sl_hsl_to_rgb reads back. sl_srand returns a fractional part, so the result is in [0,1).
    /// sl_set_transparency clamps the percent: with mode "picture", or with "auto" on a picture
    /// type, it sets opacity to 100 minus percent. "line" sets line transparency. "fill"/"auto"
    /// sets the gradient stops or the solid fill. Any other mode sets both.
    /// </summary>
    private const string JqHelperPrelude = """
def sl_tohex:
  round
  | if . < 0 then 0 elif . > 255 then 255 else . end
  | "0123456789ABCDEF" as $h
  | $h[(. / 16 | floor):(. / 16 | floor)+1]
    + $h[(. % 16):(. % 16)+1];

def sl_clamp_pct($v):
  if $v < 0 then 0 elif $v > 100 then 100 else $v end;

def sl_clamp(min_v; max_v):
  if . < min_v then min_v elif . > max_v then max_v else . end;

def sl_srand($seed; $rc):
  (((($seed * $rc) | sin) * 43758.5453123) | abs) as $v
  | ($v - ($v | floor));

def sl_rgb(r; g; b):
  "#" + (r|sl_tohex) + (g|sl_tohex) + (b|sl_tohex);

def sl_to_hex:
  sl_rgb(.r; .g; .b);

def sl_hex_to_rgb:
  sub("^#"; "") | ascii_upcase | split("")
  | map({"0":0,"1":1,"2":2,"3":3,"4":4,"5":5,"6":6,"7":7,"8":8,"9":9,
         "A":10,"B":11,"C":12,"D":13,"E":14,"F":15}[.])
  | {
      r: (.[0] * 16 + .[1]),
      g: (.[2] * 16 + .[3]),
      b: (.[4] * 16 + .[5])
    };

def sl_invert:
  { r: (255 - .r), g: (255 - .g), b: (255 - .b) };

def sl_rgb_to_hsl:
  (.r / 255) as $r | (.g / 255) as $g | (.b / 255) as $b |
  ([$r, $g, $b] | max) as $max | ([$r, $g, $b] | min) as $min |
  ($max - $min) as $d |
  (($max + $min) / 2) as $l |
  if $d == 0 then
    { h: 0, s: 0, l: $l }
  else
    (if $l > 0.5 then $d / (2 - $max - $min) else $d / ($max + $min) end) as $s |
    (
      if $max == $r then ($g - $b) / $d + (if $g < $b then 6 else 0 end)
      elif $max == $g then ($b - $r) / $d + 2
      else ($r - $g) / $d + 4
      end
    ) as $h |
    { h: ($h * 60), s: $s, l: $l }
  end;

def sl_hue2rgb:
  .t as $t_orig |
  (if $t_orig < 0 then $t_orig + 1 elif $t_orig > 1 then $t_orig - 1 else $t_orig end) as $t |
  if ($t * 6) < 1 then .p + (.q - .p) * 6 * $t
  elif ($t * 2) < 1 then .q
  elif ($t * 3) < 2 then .p + (.q - .p) * (2/3 - $t) * 6
  else .p end;

def sl_hsl_to_rgb:
  if .s == 0 then
    (.l * 255 | round) as $v | { r: $v, g: $v, b: $v }
  else
    (if .l < 0.5 then .l * (1 + .s) else .l + .s - .l * .s end) as $q |
    (2 * .l - $q) as $p |
    (.h / 360) as $h |
    {
      r: ({p: $p, q: $q, t: ($h + 1/3)} | sl_hue2rgb * 255 | round),
      g: ({p: $p, q: $q, t: $h} | sl_hue2rgb * 255 | round),
      b: ({p: $p, q: $q, t: ($h - 1/3)} | sl_hue2rgb * 255 | round)
    }
  end;

def sl_saturate(amount):
  sl_rgb_to_hsl | .s = (.s + amount | sl_clamp(0; 1)) | sl_hsl_to_rgb;

def sl_set_transparency($shape; $pct; $mode):
  (sl_clamp_pct($pct)) as $t
  | (($shape.type // $shape.typeName // "") | ascii_downcase) as $shapeType
  | (($shape.appearance?.fillType // "") | ascii_downcase) as $fillType
  | (($shape.appearance?.gradientFill?.stops // [])) as $stops
  | ($fillType == "gradient" and (($stops | length) >= 2)) as $hasGradientStops
  | if ($mode == "picture") or ($mode == "auto" and ($shapeType | contains("picture"))) then
      { id: $shape.id, picture: { opacity: (100 - $t) } }
    elif $mode == "line" then
      { id: $shape.id, appearance: { solidLineTransparency: $t } }
    elif $mode == "fill" or $mode == "auto" then
      if $hasGradientStops then
        {
          id: $shape.id,
          appearance: {
            fillType: "Gradient",
            gradientFill: {
              stops: ($stops | map(. + { transparency: $t }))
            }
          }
        }
      else
        { id: $shape.id, appearance: { solidFillTransparency: $t } }
      end
    else
      if $hasGradientStops then
        {
          id: $shape.id,
          appearance: {
            solidLineTransparency: $t,
            fillType: "Gradient",
            gradientFill: {
              stops: ($stops | map(. + { transparency: $t }))
            }
          }
        }
      else
        {
          id: $shape.id,
          appearance: {
            solidFillTransparency: $t,
            solidLineTransparency: $t
          }
        }
      end
    end;
""";

    /// <inheritdoc />
    public override ResponseType ResponseType => ResponseType.Update;

    /// <summary>
    /// All dependencies are passed straight to the jq base class. This type holds no state of its
    /// own beyond the constant prelude.
    /// </summary>
    public UpdateShapeTool(ProjectModelHelper projectModelHelper, JqEngine jqEngine, ILogger logger, JoinableTaskFactory joinableTaskFactory)
        : base(projectModelHelper, jqEngine, logger, joinableTaskFactory)
    {
    }

    /// <summary>
    /// Builds the jq query with the full shape helper prelude and slide bounds binding.
    /// Used by <see cref="BuildJqQueryWithHeader"/>.
    /// </summary>
    internal static string BuildShapeJqQueryWithHeader(string userQuery)
    {
        // The prelude comes first so the query can call the sl_* helpers. $slideWidth and
        // $slideHeight are bound from currentSlide, and piping $input back in means the query
        // still sees the whole document as '.'.
        return JqHelperPrelude + "\n" +
               ". as $input | .currentSlide.width as $slideWidth | .currentSlide.height as $slideHeight | $input |\n" +
               userQuery;
    }

    /// <summary>
    /// This is the base-class hook. Every query this tool runs therefore gets the same prelude and
    /// slide-size bindings.
    /// </summary>
    protected override string BuildJqQueryWithHeader(string userQuery)
    {
        return BuildShapeJqQueryWithHeader(userQuery);
    }

    /// <summary>
    /// Resource string used as the label for the undo action that this tool's changes are recorded
    /// under.
    /// </summary>
    string ISupportUndo.UndoActionName => Properties.Resources.UpdateShapeToolUndoAction;

    /// <inheritdoc />
    protected override string GetJsonInput(ISlideBase slideBase)
    {
        // Asks for every shape aspect a query may read or rewrite, so the jq input mirrors the
        // properties that ApplyUpdate can set.
        ShapeContextArgs contextArgs = new ShapeContextArgs
        {
            Animations = true,
            Appearance = true,
            Bounds = true,
            Text = true,
            Timing = true,
            JsonText = true,
            ShapeEffects = true,
            Selected = true
        };
        // Only size and appearance are requested at slide level, plus the shape options above for
        // the slide's shapes.
        SlideBaseContextArgs slideBaseContextArgs = new SlideBaseContextArgs
        {
            Size = true,
            Appearance = true,
            ShapeContextArgs = contextArgs
        };
        SlideBaseModel slideBaseModel = new SlideBaseModel(slideBase, slideBaseContextArgs, null);

        // Exposes only the solid fill, its transparency and the gradient of the slide background.
        // The value is null when the model has no appearance, and then serializes as null.
        var appearance = slideBaseModel.Appearance != null
            ? new
            {
                slideBaseModel.Appearance.SolidFill,
                slideBaseModel.Appearance.SolidFillTransparency,
                slideBaseModel.Appearance.GradientFill
            }
            : null;

        ISlide? rootSlide = slideBase.RootSlide;
        // The slide base counts as a layer when it has a root slide whose key differs from its
        // own, ignoring case. A root slide itself, or a slide base with no root, gives false.
        bool isLayer = rootSlide is not null &&
                       !slideBase.UniqueKey.Equals(rootSlide.UniqueKey, StringComparison.OrdinalIgnoreCase);

        // Produces {currentSlide:{...}, shapes:[...]}. Shapes falls back to an empty array instead
        // of null, because jq's .shapes[] fails when iterating null.
        return JsonHelper.SerializeToJson(new
        {
            currentSlide = new
            {
                id = slideBaseModel.Id,
                width = slideBaseModel.Width,
                height = slideBaseModel.Height,
                appearance,
                isLayer,
                rootSlideId = rootSlide?.UniqueKey,
                rootSlideName = rootSlide?.DisplayName
            },
            shapes = slideBaseModel.Shapes ?? Array.Empty<ShapeModelBase>()
        });
    }

    /// <summary>
    /// Accepts two output forms. An array is read as a list of shape updates. An object is read as
    /// an UpdateShapeToolResult carrying shapes, currentSlide, groups and ungroups. Any other JSON
    /// kind yields neither a parsed result nor an error.
    /// </summary>
    protected override (UpdateShapeJqParsedResult? Parsed, IToolResult? Error) ParseJqQueryRoot(
        JsonElement? jqQueryRoot)
    {
        if (jqQueryRoot is null)
        {
            // No jq output gives no result and no error, which leaves the outcome to the base
            // class.
            return (null, null);
        }

        if (jqQueryRoot.Value.ValueKind == JsonValueKind.Array)
        {
            // A deserialization failure is returned as the error result, and nothing is parsed.
            var (shapeUpdates, failureResult) = TryDeserializeJqElement<List<ShapeUpdateModel>>(jqQueryRoot.Value!);

            if (failureResult is not null)
            {
                return (null, failureResult);
            }

            return (
                new UpdateShapeJqParsedResult
                {
                    ShapeUpdates = shapeUpdates
                },
                null);
        }

        if (jqQueryRoot.Value.ValueKind == JsonValueKind.Object)
        {
            // An object root may carry any mix of shape, slide and group changes in one reply.
            var (result, failureResult) = TryDeserializeJqElement<UpdateShapeToolResult>(jqQueryRoot.Value!);

            if (failureResult is not null)
            {
                return (null, failureResult);
            }

            // The null-conditional access leaves every field null if deserialization produced no
            // object. Filtering here keeps later loops free of null groups and blank ungroup ids.
            return (
                new UpdateShapeJqParsedResult
                {
                    ShapeUpdates = result?.Shapes,
                    SlideUpdate = result?.CurrentSlide,
                    Groups = result?.Groups?.Where(g => g is not null).ToList(),
                    Ungroups = result?.Ungroups?.Where(id => !string.IsNullOrWhiteSpace(id)).ToList()
                },
                null);
        }

        return (null, null);
    }

    protected override bool HasActionableUpdates(UpdateShapeJqParsedResult parsed)
    {
        // Any one of the four kinds is enough. A currentSlide object counts only when it has a
        // Background, so an object holding just a slide id is not actionable.
        return (parsed?.ShapeUpdates is { Count: > 0 }) ||
               parsed?.SlideUpdate?.Background is not null ||
               parsed?.Groups is { Count: > 0 } ||
               parsed?.Ungroups is { Count: > 0 };
    }

    protected override async Task<IToolResult> ApplyParsedUpdatesAsync(UpdateShapeArgs args, ISlideBase slideBase,
        UpdateShapeJqParsedResult parsed, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        var updates = parsed?.ShapeUpdates;
        SlideUpdateModel? slideUpdate = parsed?.SlideUpdate;
        List<List<string>>? groups = parsed?.Groups;
        List<string>? ungroups = parsed?.Ungroups;

        // Without shape updates, three empty lists are used, so slide, group and ungroup changes
        // can still go ahead.
        var (shapeUpdatePairs, creations, validationFailures) = updates is not null
            ? GetValidShapeUpdates(updates, slideBase)
            : ([], [], []);

        // The call fails only when shape changes were asked for and none survived validation. For
        // example, two updates with unknown ids produce one failure that lists both messages; a
        // reply that only groups shapes continues.
        if (updates is { Count: > 0 } && shapeUpdatePairs.Count == 0 && creations.Count == 0)
        {
            return ToolResult.Failure(validationFailures.Count > 0
                ? $"No valid shapes to update or create. {string.Join(" ", validationFailures)}"
                : "No valid shapes to update or create. Each shape update object must have \"id\" matching a shape on the slide, or a valid \"type\" for new shapes.");
        }

        // The tool call's title and description are stamped on each per-shape result.
        return await ApplyUpdatesAndReturnResultAsync(shapeUpdatePairs, creations, validationFailures, slideUpdate, groups, ungroups, slideBase, args.Title, args.Description, undoGroup, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Applies validated shape updates and creations to the project model.
    /// 
    /// 
    /// See also: <see cref="ApplyParsedUpdatesAsync(UpdateShapeArgs, ISlideBase, UpdateShapeJqParsedResult, IUndoGroup, CancellationToken)"/>.
    /// </summary>
    private async Task<IToolResult> ApplyUpdatesAndReturnResultAsync(List<(IShape Shape, ShapeUpdateModel Update)> shapeUpdatePairs,
        List<ShapeUpdateModel> creations, IReadOnlyCollection<string> validationFailures,
        SlideUpdateModel? slideUpdate, List<List<string>>? groups, List<string>? ungroups,
        ISlideBase primarySlideBase, string title, string description, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // The slide itself is registered before its background changes so that undo can restore
        // the old fill.
        bool hasSlideVisualUpdate = slideUpdate?.Background is not null;
        if (hasSlideVisualUpdate)
        {
            undoGroup.Add(primarySlideBase);
        }

        // AI model can update a shape with Delete = true, so we handle deletions separately.
        var updatesToApply = shapeUpdatePairs
            .Where(p => p.Update.Deleted != true)
            .ToList();
        // A pair marked as deleted is only removed. Its other update fields are never applied.
        var shapesToDelete = shapeUpdatePairs
            .Where(p => p.Update.Deleted == true)
            .Select(p => p.Shape)
            .ToList();

        // Computed before any update runs, because it reads each shape's current Parent, which
        // ApplyUpdate later changes. Both the old and the new parent groups are collected.
        var groupsAffectedByParentChange = GetGroupsAffectedByParentIdUpdates(updatesToApply);

        // Each shape is registered before it is mutated, so undo captures its state as it was
        // before this call.
        foreach (var (shape, _) in updatesToApply)
        {
            undoGroup.Add(shape);
        }

        // Creations, deletions, grouping, ungrouping and reparenting all change which shapes the
        // slide holds. In those cases the shape collection is registered so undo restores
        // membership and order.
        bool shapeMemberMutationExpected = creations.Count > 0 ||
                                           shapesToDelete.Count > 0 ||
                                           groups?.Count > 0 ||
                                           ungroups?.Count > 0 ||
                                           groupsAffectedByParentChange.Count > 0;
        if (shapeMemberMutationExpected)
        {
            undoGroup.Add(primarySlideBase.Shapes);
        }

        // Each affected group's children, the group, and its parent's children are registered, so
        // moved shapes can be put back.
        RegisterGroupsMembershipUndoTargets(undoGroup, groupsAffectedByParentChange);

        var results = new ConcurrentBag<ShapeToolResult>();
        // Validation messages seed the failure bag, so they reach the final result next to the
        // apply-time failures.
        var failures = validationFailures is null ? new ConcurrentBag<string>() : new ConcurrentBag<string>(validationFailures);

        var delShapes = new List<IShape>();

        // A locked shape, or one the slide refuses to delete, becomes a failure message; the other
        // deletions still go ahead.
        foreach (var shape in shapesToDelete)
        {
            if (shape.Locked)
            {
                failures.Add(
                    $"{shape.UniqueKey} ({shape.DisplayName}): Cannot delete shape because it is locked.");
            }
            else if (!primarySlideBase.CanDelete(shape))
            {
                failures.Add($"{shape.UniqueKey} ({shape.DisplayName}): Cannot delete shape.");
            }
            else
            {
                delShapes.Add(shape);
            }
        }

        // Deleted shapes that implement IVariableUser are tied to project variables, so the
        // variable set is registered for undo before the deletion.
        if (delShapes.OfType<IVariableUser>().Any())
        {
            undoGroup.Add(primarySlideBase.Project.Variables);
        }

        // All the model mutations after this point run on the main thread.
        await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        if (delShapes.Count > 0)
        {
            // These calls pair with EndShapeDelete and NotifyShapeRemoved in the finally block, so
            // the slide leaves delete mode even if one deletion throws.
            primarySlideBase.NotifyShapeRemoving(delShapes);
            primarySlideBase.BeginShapeDelete();

            try
            {
                using var batch = new BatchOperation("DeleteShape", primarySlideBase.Project,
                    caller: "ApplyUpdatesAndReturnResultAsync");
                using (primarySlideBase.BeginUpdate())
                {
                    // Walks the list from last to first. Each removal adds a success result of
                    // type Update.
                    for (int i = delShapes.Count - 1; i >= 0; i--)
                    {
                        IShape shape = delShapes[i];
                        // The key is read before Delete so that the result still names the removed
                        // shape.
                        string key = shape.UniqueKey;
                        shape.Delete(DeleteReason.UserRequested);
                        results.Add(new ShapeToolResult(true, key, title, description, ResponseType.Update));
                    }
                }
            }
            finally
            {
                primarySlideBase.EndShapeDelete();
                primarySlideBase.NotifyShapeRemoved(delShapes);
                // The slide is marked dirty even when a deletion threw partway through.
                primarySlideBase.MakeDirty();
            }
        }

        bool isSlideUpdated = false;

        // All remaining updates, creations, background and grouping changes run inside this one
        // batch.
        using (var batch = new BatchOperation("UpdateShapeTool", primarySlideBase.Project,
                   caller: "ApplyUpdatesAndReturnResultAsync"))
        {
            foreach (var (shape, update) in updatesToApply)
            {
                IShape target = shape;
                // The result is null when no type is given or the name is unknown, and then no
                // type change happens.
                Type newType = GetShapeType(update.Type);
                // A different resolved type name, such as OvalShape on a shape of another type,
                // builds a replacement with the same initialization used for creations.
                // ShapeTypeChange.Replace swaps it in, and the rest of the update then applies to
                // the replacement, which is registered for undo.
                if (RequiresShapeTypeChange(shape, update.Type, newType))
                {
                    var newShape = ShapeFactory.Create(newType, primarySlideBase, GetInitializeAction(primarySlideBase, newType, update));
                    target = Zaldaren.Design.Shapes.ShapeTypeChange.Replace(shape, newShape);
                    undoGroup.Add(target);
                }

                // Per-shape results may themselves report failure, for example when rounded
                // corners are not supported; these still go into the results bag.
                var result = ApplyUpdate(target, update, title, description);
                if (result is null)
                {
                    failures.Add($"{target.UniqueKey} ({target.DisplayName}): Unable to update shape {target.UniqueKey}");
                }
                else
                {
                    results.Add(result);
                }
            }

            // Runs after all reparenting, so groups left with no children are removed within the
            // same batch.
            if (groupsAffectedByParentChange.Count > 0)
            {
                RemoveEmptyGroups(undoGroup, groupsAffectedByParentChange);
            }

            // There are three routes. A Picture goes to the factory, and its initialization copies
            // an image asset from sourceShapeId. Any other creation with sourceShapeId is
            // duplicated through clipboard data. Everything else is built from scratch by the
            // factory.
            foreach (var creation in creations)
            {
                if (IsPictureCreation(creation))
                {
                    CreateShapeViaFactory(creation, primarySlideBase, title, description, results, failures);
                }
                else if (!string.IsNullOrWhiteSpace(creation.SourceShapeId))
                {
                    IShape? source = ProjectModelHelper.GetShapeFromId(creation.SourceShapeId);
                    DuplicateShapeViaClipboard(source, creation, primarySlideBase, title, description, undoGroup, results, failures);
                }
                else
                {
                    CreateShapeViaFactory(creation, primarySlideBase, title, description, results, failures);
                }
            }

            if (hasSlideVisualUpdate)
            {
                // A blank slide id is accepted as the current slide. A different id is reported,
                // and then the background is left untouched.
                if (!string.IsNullOrWhiteSpace(slideUpdate!.Id) &&
                    !slideUpdate.Id.Equals(primarySlideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
                {
                    failures.Add(
                        $"Slide update targets '{slideUpdate.Id}', but current slide context is '{primarySlideBase.UniqueKey}'. Cross-layer/slide updates in one call are not supported.");
                }
                else if (slideUpdate.Background is not null)
                {
                    SetSlideBackground(slideUpdate.Background, primarySlideBase.Appearance);
                    // Triggers the background-change notification after the batch closes, and
                    // marks the call as successful even when no shape changed.
                    isSlideUpdated = true;
                }
            }

            if (groups is not null)
            {
                foreach (var groupIds in groups)
                {
                    // Ids that do not resolve, or that resolve to shapes on another slide, are
                    // dropped silently. For example, ["a","b","c"] with c on another slide groups
                    // only a and b.
                    var groupShapes = groupIds
                        .Select(id => ProjectModelHelper.GetShapeFromId(id))
                        .Where(s => s is not null && string.Equals(s.Slide?.UniqueKey, primarySlideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
                        .ToList();

                    // At least two resolved shapes are needed. Fewer adds a failure for that
                    // group, while the other groups are still tried.
                    if (groupShapes.Count >= 2)
                    {
                        // Returns null when the shapes do not share the same time parent; nothing
                        // has been created or registered at that point.
                        var group = GroupShapesWithUndo(primarySlideBase, groupShapes, undoGroup);
                        if (group is not null)
                        {
                            results.Add(new ShapeToolResult(true, group.UniqueKey, title, "Grouped shapes", ResponseType.Generation));
                        }
                        else
                        {
                            failures.Add($"Failed to create group. Ensure all shapes can be grouped and share the same parent.");
                        }
                    }
                    else
                    {
                        failures.Add($"A group must contain at least 2 shapes.");
                    }
                }
            }

            if (ungroups is not null)
            {
                // The same same-slide filter as for grouping applies. Ids that do not resolve are
                // dropped without a message.
                var shapesToUngroup = ungroups
                    .Select(id => ProjectModelHelper.GetShapeFromId(id))
                    .Where(s => s is not null && string.Equals(s.Slide?.UniqueKey, primarySlideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                if (shapesToUngroup.Count > 0)
                {
                    // The set makes sure each group is registered for undo only once, even when
                    // several of its children are listed.
                    HashSet<IGroup> affectedGroups = new();
                    foreach (var shape in shapesToUngroup)
                    {
                        if (TryGetGroupForUngroup(shape) is IGroup group && affectedGroups.Add(group))
                        {
                            RegisterUngroupUndoTargets(undoGroup, primarySlideBase, group);
                        }
                    }

                    // The whole list goes to Ungroup in a single call, after all the undo targets
                    // are registered.
                    primarySlideBase.Shapes.Ungroup(shapesToUngroup);

                    foreach (var shape in shapesToUngroup)
                    {
                        results.Add(new ShapeToolResult(true, shape.UniqueKey, title, "Ungrouped shape", ResponseType.Update));
                    }
                }
            }
        }

        if (isSlideUpdated)
        {
            // Raised after the batch has ended, and only when the background was actually applied.
            primarySlideBase.Project?.NotifySlideBackgroundChanged(primarySlideBase);
        }

        primarySlideBase.MakeDirty();

        // Success is true when any result exists, deletions included, or the background changed.
        // Updated counts every entry in results. For example, two applied updates and one bad id
        // give Success true, Updated 2 and Failed 1.
        return new ShapesToolGroupedResult(Success: results.Count > 0 || isSlideUpdated,
            Counts: new { Updated = results.Count, SlideUpdated = isSlideUpdated, Failed = failures.Count, Failures = failures.ToList() },
            SlideId: primarySlideBase.UniqueKey,
            ShapeResults: results.Where(r => r is not null).ToList(),
            OtherResults: isSlideUpdated ? [new ShapeToolResult(true, string.Empty, Properties.Resources.UpdateShapeToolSlideBackgroundChatLine, description ?? string.Empty, ResponseType.Update)] : null
        );
    }

    /// <summary>
    /// The steps run in a fixed order. The fill color is set first, then transparency is applied to
    /// whatever color is current, and then the gradient. So a background giving both a color and a
    /// transparency ends up as that color with that alpha.
    /// </summary>
    private void SetSlideBackground(SlideBackgroundModel background, IAppearance target)
    {
        if (background is null)
        {
            return;
        }

        // Setting a solid color also switches the fill type to Solid, so the new color shows even
        // over a gradient background.
        SetProperty(ProjectModelHelper.GetThemeColor(background.SolidFill), v =>
        {
            target.FillType = FillType.Solid;
            target.SolidFill.Color = GetNullableValue(v);
        });

        SetProperty(background.SolidFillTransparency, v =>
        {
            var color = target.SolidFill.Color;
            // The percentage becomes an alpha while the current color's RGB is kept. A missing
            // value is treated as 100 percent.
            var alpha = ThemeColor.AlphaFromTransparencyPercent(v ?? 100f);
            target.FillType = FillType.Solid;
            target.SolidFill.Color = ThemeColor.FromColor(color, alpha);
        });

        if (background.GradientFill is not null)
        {
            // Comes after the solid steps, so a background that supplies both ends up with a
            // gradient fill.
            target.FillType = FillType.Gradient;

            SetProperty(background.GradientFill.Type, v =>
            {
                target.GradientFill.Type = GetNullableValue(v);
            });

            SetProperty(background.GradientFill.Angle, v =>
            {
                target.GradientFill.Angle = GetNullableValue(v);
            });

            if (background.GradientFill.Stops is { Length: >= 2 } slideBgStops)
            {
                // Stops without a position or color are dropped, and so are stops whose color
                // resolves to empty. For example, three stops with one lacking a position leave
                // two, which are then applied.
                var stopPairs = slideBgStops
                    .Where(s => s.Position.HasValue && s.Color is not null)
                    .Select(s => (position: s.Position!.Value, color: BuildGradientStopColor(s)))
                    .Where(s => s.color.IsEmpty is false)
                    .ToArray();

                // When fewer than two usable stops remain, the target's existing stops are left in
                // place.
                if (stopPairs.Length >= 2)
                {
                    target.GradientFill.SetStops(stopPairs);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the slide background, setting a solid fill color here does not change FillType. A
    /// gradient is applied only when fillType is given as Gradient.
    /// </summary>
    private void ApplyAppearanceToTarget(AppearanceModel appearance, IAppearance target)
    {
        if (appearance is null || target is null)
        {
            return;
        }

        SetProperty(ProjectModelHelper.GetThemeColor(appearance.SolidFill), v =>
        {
            target.SolidFill.Color = GetNullableValue(v);
        });

        SetProperty(appearance.SolidFillTransparency, v =>
        {
            var color = target.SolidFill.Color;
            var alpha = ThemeColor.AlphaFromTransparencyPercent(v ?? 100f);
            target.FillType = FillType.Solid;
            target.SolidFill.Color = ThemeColor.FromColor(color, alpha);
        });

        // A missing FillType counts as Solid. So gradient data alone is ignored unless fillType is
        // "Gradient", which matches what sl_set_transparency emits for gradient shapes.
        if ((appearance.FillType ?? FillType.Solid) == FillType.Gradient && appearance.GradientFill is not null)
        {
            target.FillType = FillType.Gradient;

            SetProperty(appearance.GradientFill.Type, v =>
            {
                target.GradientFill.Type = GetNullableValue(v);
            });

            SetProperty(appearance.GradientFill.Angle, v =>
            {
                target.GradientFill.Angle = GetNullableValue(v);
            });

            if (appearance.GradientFill.Stops is { Length: >= 2 } appearanceStops)
            {
                var stops = appearanceStops
                    .Where(s => s.Position.HasValue && s.Color is not null)
                    .Select(s => (position: s.Position!.Value, color: BuildGradientStopColor(s)))
                    .Where(s => s.color.IsEmpty is false)
                    .ToArray();

                if (stops.Length >= 2)
                {
                    target.GradientFill.SetStops(stops);
                }
            }
        }

        // The line type is applied first, because the next two blocks decide what to do from the
        // target's resulting LineType.
        SetProperty(appearance.LineType, v =>
        {
            target.LineType = GetNullableValue(v);
        });

        // Line color and line transparency apply only while the line is solid. A shape whose line
        // is None, given only a solidLine color, keeps no line.
        if (target.LineType == LineType.Solid)
        {
            SetProperty(ProjectModelHelper.GetThemeColor(appearance.SolidLine), v =>
            {
                target.LineType = LineType.Solid;
                target.SolidLine.Color = GetNullableValue(v);
            });

            SetProperty(appearance.SolidLineTransparency, v =>
            {
                // Keeps the current line color's RGB and replaces only its alpha. A missing value
                // is treated as 100 percent.
                var color = target.SolidLine.Color;
                var alpha = ThemeColor.AlphaFromTransparencyPercent(v ?? 100f);
                target.LineType = LineType.Solid;
                target.SolidLine.Color = ThemeColor.FromColor(color, alpha);
            });
        }

        // The five line style fields apply to any line type except None.
        if (target.LineType != LineType.None)
        {
            SetProperty(appearance.LineStyle?.LineCompoundType, v => { target.LineStyle.LineCompoundType = GetNullableValue(v); });
            SetProperty(appearance.LineStyle?.LineWidth, v => { target.LineStyle.LineWidth = GetNullableValue(v); });
            SetProperty(appearance.LineStyle?.LineDashType, v => { target.LineStyle.LineDashType = GetNullableValue(v); });
            SetProperty(appearance.LineStyle?.LineCapType, v => { target.LineStyle.LineCapType = GetNullableValue(v); });
            SetProperty(appearance.LineStyle?.LineJoinType, v => { target.LineStyle.LineJoinType = GetNullableValue(v); });
        }
    }

    /// <summary>
    /// Sorts each update, in order. A slide id that does not match is a failure. An id found on the
    /// slide and not yet seen becomes an update pair. Any other id is reported as a duplicate or as
    /// not on the slide. No id but a type becomes a creation. Anything else is a failure. Id
    /// comparisons ignore case.
    /// </summary>
    private (List<(IShape Shape, ShapeUpdateModel Update)> ShapeUpdatePairs, List<ShapeUpdateModel> Creations, List<string> ValidationFailures) GetValidShapeUpdates(List<ShapeUpdateModel> updates, ISlideBase slideBase)
    {
        var shapeUpdatePairs = new List<(IShape Shape, ShapeUpdateModel Update)>();
        var creations = new List<ShapeUpdateModel>();
        var validationFailures = new List<string>();
        // The id set is built once from the slide's shapes. It decides whether an id names a shape
        // on this slide before the slower lookup by id.
        var existingShapeIds = new HashSet<string>(slideBase.Shapes.Select(s => s.UniqueKey), StringComparer.OrdinalIgnoreCase);
        var seenUpdateIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var update in updates)
        {
            if (!string.IsNullOrWhiteSpace(update.SlideId) &&
                !update.SlideId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                validationFailures.Add(
                    $"Update targets slide/layer id '{update.SlideId}', but this call is scoped to '{slideBase.UniqueKey}'.");
                continue;
            }

            // Only the first accepted entry for an id is used; a later entry with the same id is
            // reported as a duplicate.
            if (!string.IsNullOrWhiteSpace(update.Id) && existingShapeIds.Contains(update.Id) && seenUpdateIds.Contains(update.Id) == false)
            {
                // Update
                IShape? shape = ProjectModelHelper.GetShapeFromId(update.Id);
                // The id lookup is checked against the slide a second time, and a shape found
                // elsewhere is reported instead of updated.
                if (string.Equals(shape?.Slide?.UniqueKey, slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
                {
                    // When effectSource validation fails the id is not marked as seen, so a later
                    // entry with the same id can still be accepted.
                    if (TryValidateEffectSource(update, slideBase, validationFailures))
                    {
                        seenUpdateIds.Add(update.Id);
                        shapeUpdatePairs.Add((shape!, update));
                    }
                }
                else
                {
                    validationFailures.Add(
                        $"Shape '{update.Id}' was found outside the targeted slide/layer '{slideBase.UniqueKey}'.");
                }
            }
            else if (!string.IsNullOrWhiteSpace(update.Id))
            {
                if (seenUpdateIds.Contains(update.Id))
                {
                    validationFailures.Add($"Duplicate shape id '{update.Id}' in update payload.");
                }
                else
                {
                    validationFailures.Add(
                        $"Shape id '{update.Id}' is not on targeted slide/layer '{slideBase.UniqueKey}'.");
                }
            }
            else if (!string.IsNullOrWhiteSpace(update.Type))
            {
                // Creation
                if (TryValidateEffectSource(update, slideBase, validationFailures) &&
                    TryValidateSourceShapeId(update, slideBase, validationFailures))
                {
                    creations.Add(update);
                }
            }
            else
            {
                // Reached for an entry with neither id nor type, such as an object holding only
                // coordinates.
                validationFailures.Add("Each update object must include either 'id' (update/delete) or 'type' (create).");
            }
        }

        return (shapeUpdatePairs, creations, validationFailures);
    }

    /// <summary>
    /// A blank effectSource passes. Otherwise it must resolve to a shape on the targeted slide, and
    /// it must not be the shape being updated; ids are compared ignoring case.
    /// </summary>
    private bool TryValidateEffectSource(ShapeUpdateModel update, ISlideBase slideBase, List<string> validationFailures)
    {
        if (string.IsNullOrWhiteSpace(update.EffectSource))
        {
            return true;
        }

        var source = ProjectModelHelper.GetShapeFromId(update.EffectSource);
        if (source is null)
        {
            validationFailures.Add($"effectSource \"{update.EffectSource}\" does not resolve to a shape.");
            return false;
        }

        if (!string.Equals(source.Slide?.UniqueKey, slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            validationFailures.Add(
                $"effectSource \"{update.EffectSource}\" must be a shape on the targeted slide/layer \"{slideBase.UniqueKey}\".");
            return false;
        }

        if (!string.IsNullOrWhiteSpace(update.Id) &&
            update.Id.Equals(update.EffectSource, StringComparison.OrdinalIgnoreCase))
        {
            validationFailures.Add("effectSource must not equal the updated shape's id.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// A blank sourceShapeId passes. Otherwise it must resolve to a shape on the targeted slide;
    /// each failure adds a message and rejects the creation.
    /// </summary>
    private bool TryValidateSourceShapeId(ShapeUpdateModel update, ISlideBase slideBase, List<string> validationFailures)
    {
        if (string.IsNullOrWhiteSpace(update.SourceShapeId))
        {
            return true;
        }

        var source = ProjectModelHelper.GetShapeFromId(update.SourceShapeId);
        if (source is null)
        {
            validationFailures.Add($"sourceShapeId \"{update.SourceShapeId}\" does not resolve to a shape.");
            return false;
        }

        if (!string.Equals(source.Slide?.UniqueKey, slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            validationFailures.Add(
                $"sourceShapeId \"{update.SourceShapeId}\" must be a shape on the targeted slide/layer \"{slideBase.UniqueKey}\".");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies only the effects the target supports. Shadow goes through History.Assign as a whole
    /// object, while reflection, glow and soft edges are copied field by field.
    /// </summary>
    private static void ApplyCopiedShapeEffects(IShape target, IShape source)
    {
        var sourceAppearance = source.Appearance;
        var targetAppearance = target.Appearance;

        if (target.SupportsEffect(VisualEffect.Shadow))
        {
            Zaldaren.History.History.Assign(sourceAppearance.Shadow, targetAppearance.Shadow);
        }

        if (target.SupportsEffect(VisualEffect.Reflection))
        {
            targetAppearance.ReflectionType = sourceAppearance.ReflectionType;
        }

        if (target.SupportsEffect(VisualEffect.Glow))
        {
            targetAppearance.GlowType = sourceAppearance.GlowType;
            targetAppearance.GlowColor = sourceAppearance.GlowColor;
            targetAppearance.GlowSpread = sourceAppearance.GlowSpread;
        }

        if (target.SupportsEffect(VisualEffect.SoftEdges))
        {
            targetAppearance.SoftEdgeType = sourceAppearance.SoftEdgeType;
            targetAppearance.SoftEdgeSpread = sourceAppearance.SoftEdgeSpread;
        }
    }

    /// <summary>
    /// Matches the short type name against ProjectModelHelper.ShapeTypes, ignoring case, and the
    /// first match wins. Null or empty input returns null.
    /// </summary>
    private Type? GetShapeType(string? typeName)
    {
        if (string.IsNullOrEmpty(typeName)) return null;

        return ProjectModelHelper.ShapeTypes
            .FirstOrDefault(type => type.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));
    }
    
    internal static bool IsPictureCreation(ShapeUpdateModel creation)
    {
        // The name is compared ignoring case, so "picture" also takes the picture creation route.
        return string.Equals(creation.Type, "Picture", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True only when a type is given, it resolves, and its name differs from the shape's type name
    /// ignoring case. An update naming the shape's current type in other casing keeps the shape as
    /// it is.
    /// </summary>
    internal static bool RequiresShapeTypeChange(IShape shape, string? updateType, Type? resolvedNewType)
    {
        return !string.IsNullOrWhiteSpace(updateType) && resolvedNewType is not null && !string.Equals(resolvedNewType.Name, shape.GetType().Name, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// An unknown type becomes a failure. Exceptions from creation or initialization are caught and
    /// reported, so one bad creation does not stop the others.
    /// </summary>
    private void CreateShapeViaFactory(ShapeUpdateModel creation, ISlideBase primarySlideBase, string title, string description,
        ConcurrentBag<ShapeToolResult> results, ConcurrentBag<string> failures)
    {
        var shapeType = GetShapeType(creation.Type);
        if (shapeType is null)
        {
            failures.Add($"Unable to create shape: Unknown type '{creation.Type}'");
            return;
        }

        try
        {
            // GetInitializeAction is called inside the try, so its picture checks become failure
            // messages here instead of escaping the batch.
            var newShape = ShapeFactory.Create(shapeType, primarySlideBase, GetInitializeAction(primarySlideBase, shapeType, creation));

            if (ApplyUpdate(newShape, creation, title, description, isCreation: true) is not { } created)
            {
                failures.Add($"Unable to update newly created shape {newShape.UniqueKey}");
            }
            else
            {
                results.Add(created);
            }
        }
        catch (Exception ex)
        {
            failures.Add($"Failed to create shape '{creation.Type}': {ex.Message}");
        }
    }

    private void DuplicateShapeViaClipboard(IShape? source,
        ShapeUpdateModel creation,
        ISlideBase primarySlideBase,
        string title,
        string description,
        IUndoGroup undoGroup,
        ConcurrentBag<ShapeToolResult> results,
        ConcurrentBag<string> failures)
    {
        var project = primarySlideBase.Project;
        // Duplication needs a project and a concrete ShapeCollection to paste into. Otherwise the
        // creation is reported and skipped.
        if (project is null || primarySlideBase.Shapes is not ShapeCollection shapeCollection)
        {
            failures.Add("Could not resolve the target layer shape collection or project.");
            return;
        }

        var list = new List<IShape>();
        // The source is copied into a list, and that list is turned into clipboard XML with
        // IsCutting false, so this is a copy and not a move.
        source.CopyTo(list);

        string xmlData;

        using (var data = new ShapeClipboardData(project, list))
        {
            data.IsCutting = false;
            xmlData = data.GenerateXmlData();
        }


        // The XML travels in an in-memory DataObject that is handed straight to the paste call.
        var dataObject = new DataObject();
        dataObject.SetData(ShapeClipboardData.XmlDataFormat.Name, false, xmlData);
        // Guids taken before the paste let the new shapes be found afterwards as those missing
        // from this set.
        HashSet<Guid> existingGuids = [..primarySlideBase.Shapes.Select(s => s.Guid)];

        // Pastes at the origin with merged formatting. The update applied afterwards sets the
        // position when X or Y is given.
        shapeCollection.PasteFromDataObject(dataObject, System.Drawing.PointF.Empty, PasteFormatting.Merge);

        // Only new top-level shapes are considered. Among them a shape of the source's type is
        // preferred, falling back to the first new one.
        var newShapes = primarySlideBase.Shapes.Where(s => !existingGuids.Contains(s.Guid) && s.HasParent is false).ToList();
        IShape? newShape = newShapes.FirstOrDefault(s => s.GetType() == source.GetType()) ?? newShapes.FirstOrDefault();
        if (newShape is null)
        {
            failures.Add($"Failed to duplicate shape '{source.UniqueKey}' via clipboard.");
            return;
        }

        List<IShape> pastedShapes = new List<IShape>();
        // The pasted shape is copied into a list so that the variable check below can look at
        // everything that was pasted with it.
        newShape.CopyTo(pastedShapes);

        //These reference project line variables
        if (pastedShapes.OfType<IVariableUser>().Any())
        {
            // Pasted shapes that use variables can change project variables, so the variable set
            // is registered for undo.
            undoGroup.Add(project.Variables);

        }

        // The duplicate then takes the update's own properties on top of the copied ones, as a
        // creation.
        if (ApplyUpdate(newShape, creation, title, description, isCreation: true) is not { } duplicated)
        {
            failures.Add($"Unable to update newly duplicated shape {newShape.UniqueKey}");
        }
        else
        {
            results.Add(duplicated);
        }
    }

    /// <summary>
    /// Returns setup that ShapeFactory.Create runs before any property is assigned, or null when
    /// the type needs none. Buttons are checked before check boxes and radio buttons, so a type
    /// matching several takes the first branch.
    /// </summary>
    private Action<IShape>? GetInitializeAction(ISlideBase slideBase, Type shapeType, ShapeUpdateModel update)
    {
        if (shapeType == typeof(Design.Shapes.Simple.StarsAndBanners.StarShape))
        {
            // Star initialization must occur before assigning properties
            // because star initialization sets star properties to defaults.
            if (update.StarPoints is int starPoints)
            {
                return (shape) =>
                {
                    ((Design.Shapes.Simple.StarsAndBanners.StarShape)shape).Initialize(slideBase, starPoints);
                };
            }
        }

        if (shapeType == typeof(Design.Shapes.Picture))
        {
            // A picture cannot be created empty. Both exceptions below are caught in
            // CreateShapeViaFactory or in the type-change path's caller.
            if (string.IsNullOrWhiteSpace(update.SourceShapeId))
            {
                throw new InvalidOperationException(
                    "Creating a Picture requires \"sourceShapeId\" with the id of an existing picture (or other shape with an image) to copy the image asset from.");
            }

            var image = ProjectModelHelper.GetShapeFromId(update.SourceShapeId) as IChangePicture;
            if (image?.Asset is null)
            {
                throw new InvalidOperationException(
                    $"sourceShapeId \"{update.SourceShapeId}\" must refer to a shape that has an image asset.");
            }

            // The asset is resolved once, here, and the action only reuses it.
            var asset = image.Asset;

            return (shape) =>
            {
                ((Design.Shapes.Picture)shape).Initialize(slideBase, asset);
            };
        }

        bool isButtonLike = typeof(Design.Shapes.Simple.Buttons.IButtonShape).IsAssignableFrom(shapeType);
        if (isButtonLike)
        {
            // Trigger & variable initialization of most shapes can be done later,
            // but custom initializations must be done before assigning properties.
            // For example, certain initializations must occur first, such as setting the button style,
            // or else the button might not include the buttonAppearance.

            return (shape) =>
            {
                if (shape is Design.Shapes.Simple.Buttons.IButtonShape button)
                {
                    button.Style = ButtonStyle.Default;
                    button.SetDefaultShapeAppearance();
                }
            };
        }

        if (typeof(Design.Shapes.Simple.Buttons.ICheckBoxShape).IsAssignableFrom(shapeType))
        {
            // Designer loads user style preference; for now, we will use default style.

            return (shape) =>
            {
                if (shape is Design.Shapes.Simple.Buttons.ICheckBoxShape c)
                {
                    c.Style = CheckBoxStyle.Style1;
                    // The quick style is loaded by its key and assigned before
                    // SetDefaultShapeAppearance.
                    c.ButtonAppearance.QuickStyle = QuickStyles.Load()[QuickStyles.CheckStyle1Accent1]; //Default to Accent1 Check

                    c.SetDefaultShapeAppearance();
                }
            };
        }

        if (typeof(Design.Shapes.Simple.Buttons.IRadioButtonShape).IsAssignableFrom(shapeType))
        {
            // Designer loads user style preference; for now, we will use default style.

            return (shape) =>
            {
                if (shape is Design.Shapes.Simple.Buttons.IRadioButtonShape c)
                {
                    c.Style = RadioButtonStyle.Style1;
                    c.ButtonAppearance.QuickStyle = QuickStyles.Load()[QuickStyles.RadioStyle1Accent1]; //Default to Accent1 Radio
                    c.SetDefaultShapeAppearance();
                }
            };
        }

        if (typeof(ISliderShape).IsAssignableFrom(shapeType))
        {
            // Designer loads user style preference; for now, we will use default style.

            return (shape) =>
            {
                if (shape is ISliderShape c)
                {
                    c.Style = SliderStyle.Style1;
                    c.SetDefaultShapeAppearance();
                }
            };
        }

        if (typeof(IDialShape).IsAssignableFrom(shapeType))
        {
            return (shape) =>
            {
                // Custom dial initialization
                if (shape is IDialShape c)
                {
                    c.Style = DialStyle.Style1;
                    c.SetDefaultShapeAppearance();
                    // The dial is resized to its default size before the face bounds are computed.
                    // The rotation pivot offset is then set from those new bounds.
                    c.Size = c.DefaultSize;

                    var faceBounds = c.StylePainter.CalculateFaceBounds(c.Location); // Recalculate after resizing
                    System.Drawing.PointF pt = DialDataCalculator.CalculateFixedRotationPointOffset(c.DialData, faceBounds);

                    //Set to Center of Dial
                    c.DialData.RotateXPosOffset = pt.X;
                    c.DialData.RotateYPosOffset = pt.Y;
                }
            };
        }

        // The check uses IMarkerShape, but the action initializes only instances of MarkerShape,
        // using the Star1 pictogram.
        if (typeof(IMarkerShape).IsAssignableFrom(shapeType))
        {
            return (shape) =>
            {
                if (shape is Design.Shapes.MarkerShape markerShape)
                {
                    markerShape.Initialize(slideBase, Pictogram.Star1);
                }
            };
        }

        return null;
    }

    /// <summary>
    /// Applies a single update model to a shape.
    /// </summary>
    private ShapeToolResult? ApplyUpdate(IShape shape, ShapeUpdateModel? update, string title, string description, bool isCreation = false)
    {
        // Update shape properties from model (only if specified)
        if (update is null)
        {
            // MIght only be creation ID lookup
            return new ShapeToolResult(true, shape.UniqueKey, null, null, isCreation ? ResponseType.Generation : ResponseType.Update);
        }

        // Track if layer was updated
        bool shapeChanged = false;
        // A rounded-corner failure is only remembered. The other properties still apply, and this
        // failure becomes the returned result.
        ShapeToolResult? roundedCornersFailure = null;
        // For a created shape, the location it had before the move is kept here and saved after
        // all other properties are set. An existing shape saves its location right away instead.
        RectangleF oldRect = RectangleF.Empty;
        float oldRotation = 0;

        // Position / Size can be set independently of the shape type.
        if (update.X.HasValue || update.Y.HasValue || update.Width.HasValue || update.Height.HasValue)
        {
            RectangleF oldLocation = shape.Location;
            float oldRot = shape.Rotation;

            // Each edge is applied independently. For example, an old location (10,20,100,50) with
            // only X=30 becomes (30,20,100,50).
            RectangleF newLocation = oldLocation;
            if (update.X.HasValue) newLocation.X = update.X.Value;
            if (update.Y.HasValue) newLocation.Y = update.Y.Value;
            if (update.Width.HasValue) newLocation.Width = update.Width.Value;
            if (update.Height.HasValue) newLocation.Height = update.Height.Value;

            if (newLocation != oldLocation)
            {
                // If the target is a group and we deliberately moved it (but did not change group
                // size), use delta-based expansion so partially overlapping children are fully
                // moved -- not just the children that were originally inside the group bounds.
                if (shape is IGroup selectedGroup &&
                    update.Width is null &&
                    update.Height is null)
                {
                    // A group moved without a size change shifts each child by the delta. For
                    // example, a group moved from X 10 to 30 shifts every child by 20, and the
                    // child ratios are then recomputed. The group's own Location is not assigned
                    // in this branch.
                    float deltaX = newLocation.X - oldLocation.X;
                    float deltaY = newLocation.Y - oldLocation.Y;
                    foreach (IShape child in selectedGroup.Children)
                    {
                        RectangleF childLocation = child.Location;
                        childLocation.Offset(deltaX, deltaY);
                        child.Location = childLocation;
                    }

                    selectedGroup.UpdateChildLocationRatios();
                }
                else
                {
                    shape.Location = newLocation;
                }

                if (isCreation)
                {
                    // Setting this flag postpones saving the location and raising the move until
                    // the end of ApplyUpdate.
                    shapeChanged = true;
                    oldRect = oldLocation;
                    oldRotation = oldRot;
                }
                else
                {
                    ((Zaldaren.Drawing.Imaging.Layer)shape.Layer).SaveLocation();
                    // For an existing shape, the location is saved and the move is raised as soon
                    // as it happens.
                    shape.OnMoved(MoveReason.Unknown);
                }
            }
        }

        SetAppearance(update.Appearance, shape);

        SetProperty(update.Rotation, v =>
        {
            shape.Rotation = GetNullableValue(v);
        });
        SetProperty(update.ZIndex, v =>
        {
            // ZIndex maps to the shape's Index, which is its position in stacking order.
            shape.Index = GetNullableValue(v);
        });
        SetProperty(update.TypeName, v =>
        {
            shape.TypeName = v;
        });
        SetProperty(update.AltText, v =>
        {
            shape.AltText = v;
        });
        SetProperty(update.Visible, v =>
        {
            // Visible is stored inverted, as Hidden.
            shape.Hidden = !GetNullableValue(v);
        });

        if (update.RoundedCorners is not null)
        {
            // Only shapes that support rounded corners accept the model. Other shapes get a failed
            // result, while the rest of the update is kept.
            if (shape.SupportsRoundedCorners)
            {
                SetRoundedCorners(update.RoundedCorners, shape);
            }
            else
            {
                roundedCornersFailure = new ShapeToolResult(false, shape.UniqueKey, title, description, isCreation ? ResponseType.Generation : ResponseType.Update, "This shape does not support rounded corners");
            }
        }

        // Star points
        var renderer = shape.Renderer;
        if (renderer is Design.Shapes.Simple.StarsAndBanners.IStarShapeRenderer starShapeRenderer)
        {
            // The star point count is limited to 2–128, so 200 becomes 128 and 1 becomes 2.
            SetProperty(update.StarPoints, v => starShapeRenderer.Points = MathEx.Constrain(GetNullableValue(v), 2, 128));
        }

        // Images
        if (shape is Design.Shapes.IPictureShape picture && update.Picture is not null)
        {
            // Picture data applies only to picture shapes. It is ignored on other types.
            PictureModelUpdateApplicator.Apply(
                update.Picture,
                picture,
                ProjectModelHelper);
        }

        // Text
        if (shape is Design.Shapes.ITextBoxBase textBox)
        {
            // JsonText wins over PlainText. When both are given, the plain text is ignored.
            if (update.JsonText is not null)
            {
                var textState = update.JsonText.ToDocumentState();

                if (!string.IsNullOrEmpty(textState))
                {
                    // A shape that exposes text formatting gets its state loaded through a
                    // TextEditor and stores the editor's resulting document state. Other text
                    // boxes take the raw state.
                    if (textBox is ITextBaseFormat textAccessor)
                    {
                        using var editor = new TextEditor(textAccessor);
                        editor.LoadRtfOrState(textState);
                        textBox.EditText = editor.Control.Document.State;
                    }
                    else
                    {
                        textBox.InternalText = textState;
                    }
                }

                // The text shadow is set from JsonText even when the text state itself is empty.
                if (update.JsonText.Shadow.HasValue)
                {
                    textBox.TextShadow = update.JsonText.Shadow.Value;
                }
            }
            else
            {
                SetProperty(update.PlainText, v => textBox.Text = v, () => update.PlainText is not null);
            }
        }
        // The effect source is checked again when the update is applied. It must be on the same
        // slide and must not be the shape itself; otherwise effects are skipped without a message.
        if (!string.IsNullOrWhiteSpace(update.EffectSource))
        {
            IShape? effectSource = ProjectModelHelper.GetShapeFromId(update.EffectSource);
            if (effectSource is not null &&
                string.Equals(effectSource.Slide?.UniqueKey, shape.Slide?.UniqueKey, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(effectSource.UniqueKey, shape.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                ApplyCopiedShapeEffects(shape, effectSource);
            }
        }

        if (update.ParentId is not null)
        {
            // An empty ParentId moves the shape to the top level. An id that does not resolve to a
            // group on the same slide leaves the parent unchanged.
            if (update.ParentId == string.Empty)
            {
                shape.Parent = null;
            }
            else
            {
                IGroup? group = ProjectModelHelper.GetShapeFromId(update.ParentId) as IGroup;
                if (group is not null && string.Equals(group.Slide?.UniqueKey, shape.Slide?.UniqueKey, StringComparison.OrdinalIgnoreCase))
                {
                    shape.Parent = group;
                }
            }
        }

        SetTriggers(update.Triggers, shape, isCreation);

        // For creations, the location saved earlier and the move notification run last, after all
        // other properties are set.
        if (shapeChanged)
        {
            ((Zaldaren.Drawing.Imaging.Layer)shape.Layer).SaveLocation(oldRect, oldRotation);
            shape.OnMoved(MoveReason.Unknown);
        }

        // Every shape that went through this method is marked dirty, whether or not any field
        // actually changed.
        shape.MakeDirty(true);
        return roundedCornersFailure ?? new ShapeToolResult(true, shape.UniqueKey, title, description, isCreation ? ResponseType.Generation : ResponseType.Update);
    }

    /// <summary>
    /// Each trigger model updates an existing trigger or creates one. For an update, the id is
    /// matched first among the shape's triggers and then within the root slide. Creations ignore
    /// ids, so their models end up on triggers the helper creates.
    /// </summary>
    private void SetTriggers(TriggerModel[]? triggerModels, IShape shape, bool isCreation)
    {
        if (triggerModels is null)
        {
            return;
        }


        foreach (var triggerModel in triggerModels)
        {
            string? triggerId = isCreation ? null : triggerModel.Id;
            ITriggerBase? trigger = shape.Triggers.FirstOrDefault(t => t.UniqueKey == triggerId);
            trigger ??= string.IsNullOrEmpty(triggerId)
                ? null
                : ProjectModelHelper.GetTriggerFromId(triggerId, shape.Slide?.RootSlide);

            if (trigger is null)
            {
                // A new trigger is created in the shape's own trigger collection whenever no
                // existing trigger matched.
                trigger = ProjectModelHelper.CreateTrigger(shape.Triggers);
            }

            ProjectModelHelper.SetTriggerProperties(triggerModel, trigger);
        }
    }

    private void SetAppearance(AppearanceModel? appearance, IShape shape)
    {
        // A missing appearance leaves the shape's appearance untouched.
        if (appearance is null) return;

        ApplyAppearanceToTarget(appearance, shape.Appearance);
    }

    /// <summary>
    /// An empty or unresolved color is returned unchanged, and the callers filter it out. A
    /// transparency is clamped to 0–100 before it becomes alpha, so -5 becomes 0.
    /// </summary>
    private Zaldaren.Design.ThemeColor BuildGradientStopColor(GradientStopModel stop)
    {
        Zaldaren.Design.ThemeColor color = ProjectModelHelper.GetThemeColor(stop.Color) ?? Zaldaren.Design.ThemeColor.Empty;
        if (color.IsEmpty)
        {
            return color;
        }

        if (stop.Transparency is float transparency)
        {
            return Zaldaren.Design.ThemeColor.FromColor(color, Zaldaren.Design.ThemeColor.AlphaFromTransparencyPercent(ClampTransparencyPercent(transparency)));
        }

        return color;
    }

    /// <summary>
    /// Limits a percentage to 0–100. For example 130 becomes 100, and -5 becomes 0.
    /// </summary>
    private static float ClampTransparencyPercent(float transparency)
    {
        if (transparency < 0)
        {
            return 0;
        }

        if (transparency > 100)
        {
            return 100;
        }

        return transparency;
    }

    /// <summary>
    /// UsePercentages is applied first so that every radius below is read in that unit. All, when
    /// given, takes precedence over the four single corners.
    /// </summary>
    private void SetRoundedCorners(RoundedCornersModel model, IShape shape)
    {
        if (model is null)
        {
            return;
        }

        var usePercentages = model.UsePercentages;

        shape.RoundedCorners = shape.RoundedCorners.NewUsePercentages(usePercentages);

        if (model.All is not null)
        {
            // The same radius value is written to all four corners at once.
            SetProperty(model.All, v => shape.RoundedCorners = shape.RoundedCorners.NewAll(GetCornerRadiusValue(v, usePercentages)));
        }
        else
        {
            SetProperty(model.TopLeft, v => shape.RoundedCorners = shape.RoundedCorners.NewTopLeft(GetCornerRadiusValue(v, usePercentages)));
            SetProperty(model.TopRight, v => shape.RoundedCorners = shape.RoundedCorners.NewTopRight(GetCornerRadiusValue(v, usePercentages)));
            SetProperty(model.BottomLeft, v => shape.RoundedCorners = shape.RoundedCorners.NewBottomLeft(GetCornerRadiusValue(v, usePercentages)));
            SetProperty(model.BottomRight, v => shape.RoundedCorners = shape.RoundedCorners.NewBottomRight(GetCornerRadiusValue(v, usePercentages)));
        }
    }

    /// <summary>
    /// In percentage mode the value is divided by 100, so 25 becomes 0.25. Otherwise it is used as
    /// given.
    /// </summary>
    private float GetCornerRadiusValue(float? radius, bool usePercentages)
    {
        if (!usePercentages)
        {
            return GetNullableValue(radius);
        }
        else
        {
            return GetNullableValue(radius) / 100f;
        }
    }

    /// <summary>
    /// Collects the groups a reparent touches. The current parent is added for any update with a
    /// non-null ParentId. The new parent is added only when it resolves to a group on the same
    /// slide, so "" adds only the old one.
    /// </summary>
    private HashSet<IGroup> GetGroupsAffectedByParentIdUpdates(IEnumerable<(IShape Shape, ShapeUpdateModel Update)> updates)
    {
        var groups = new HashSet<IGroup>();
        foreach (var (shape, update) in updates)
        {
            string? parentId = update.ParentId;
            if (parentId is null)
            {
                continue;
            }

            if (shape.Parent is IGroup oldParent)
            {
                groups.Add(oldParent);
            }

            if (parentId.Length > 0 &&
                ProjectModelHelper.GetShapeFromId(parentId) is IGroup newParent &&
                string.Equals(newParent.Slide?.UniqueKey, shape.Slide?.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                groups.Add(newParent);
            }
        }

        return groups;
    }

    private static IGroup? TryGetGroupForUngroup(IShape shape)
    {
        // AI may return either the group itself or one of its children as the ungroup target.
        return shape as IGroup ?? shape.Parent as IGroup;
    }

    /// <summary>
    /// Registers the group's child collection, the group itself and, when it has one, the parent's
    /// child collection, so that undo can restore both levels of membership.
    /// </summary>
    private static void RegisterGroupMembershipUndoTargets(IUndoGroup undoGroup, IGroup group)
    {
        undoGroup.Add(group.Children);
        undoGroup.Add(group);

        if (group.Parent is not null)
        {
            undoGroup.Add(group.Parent.Children);
        }
    }

    private static void RegisterGroupsMembershipUndoTargets(IUndoGroup undoGroup, IEnumerable<IGroup> groups)
    {
        foreach (IGroup group in groups)
        {
            RegisterGroupMembershipUndoTargets(undoGroup, group);
        }
    }

    /// <summary>
    /// The group takes the lowest Index of its members; for example, indices 5, 2 and 7 give 2.
    /// Every shape must share the first shape's time parent, or null is returned before anything is
    /// created or registered.
    /// </summary>
    private static IGroup? GroupShapesWithUndo(ISlideBase slide, IReadOnlyList<IShape> shapes, IUndoGroup undoGroup)
    {
        // Creates a group exactly like Group.Shape.CreateFromList, but with undo coverage
        // added to match manual GROUP UNDO/REDO behavior (children, layer contexts, timing props).

        if (shapes.Count <= 1)
        {
            return null;
        }

        using (slide.BeginUpdate())
        {
            int index = shapes[0].Index;
            for (int i = 1; i < shapes.Count; i++)
            {
                index = Math.Min(index, shapes[i].Index);
            }

            // Each shape is cast to ITime, so every member must implement it.
            IShape? parent = ((ITime)shapes[0]).TimeParent as IShape;
            for (int i = 1; i < shapes.Count; i++)
            {
                if (ReferenceEquals(((ITime)shapes[i]).TimeParent as IShape, parent) is false)
                {
                    return null;
                }
            }

            foreach (IShape shape in shapes)
            {
                undoGroup.Add(shape);
            }

            // Creation happens only after both checks pass. The old parent and the new group are
            // then registered for undo before any reparenting.
            Group group = ShapeFactory.Create<Group>(slide);
            if (parent is IGroup oldParentGroup)
            {
                RegisterGroupMembershipUndoTargets(undoGroup, oldParentGroup);
            }
            RegisterGroupMembershipUndoTargets(undoGroup, group);

            if (parent is not null)
            {
                // The group goes under the shared parent, so grouping does not move the members to
                // another level.
                group.Parent = parent;
            }

            group.Index = index;

            foreach (IShape shape in shapes)
            {
                shape.Parent = group;
                // Members are deselected and the new group alone is selected.
                shape.Deselect(ShapeSelectionReason.ParentChanged | ShapeSelectionReason.Grouped);
            }

            group.SelectOnly(ShapeSelectionReason.Grouped);
            return group;
        }
    }

    /// <summary>
    /// Registers group membership, the slide's timing properties when the slide manages timing, and
    /// the time-layer contexts of the group and of each child.
    /// </summary>
    private static void RegisterUngroupUndoTargets(IUndoGroup undoGroup, ISlideBase slide, IGroup group)
    {
        RegisterGroupMembershipUndoTargets(undoGroup, group);

        if (slide is ITimeManager timeManager)
        {
            undoGroup.Add(timeManager.TimingProperties);
        }

        RegisterTimeLayerContextsForUndo(undoGroup, (ITime)group);

        // A copy of the children is walked, because ungrouping later changes the live collection.
        foreach (IShape child in ((IShape)group).Children.ToArray())
        {
            RegisterTimeLayerContextsForUndo(undoGroup, (ITime)child);
        }
    }

    /// <summary>
    /// Registers each context and its direct children, one level deep.
    /// </summary>
    private static void RegisterTimeLayerContextsForUndo(IUndoGroup undoGroup, ITime time)
    {
        foreach (ITimeLayerContext context in time.TimeLayerContexts)
        {
            undoGroup.Add(context);

            if (context.HasChildren)
            {
                foreach (ITimeLayerContext child in context.Children)
                {
                    undoGroup.Add(child);
                }
            }
        }
    }

    /// <summary>
    /// A group counts as empty when it has no children while its Shapes collection still exists.
    /// Its motion paths are deleted before it is detached and removed from the slide.
    /// </summary>
    private static void RemoveEmptyGroups(IUndoGroup undoGroup, IEnumerable<IGroup> candidateGroups)
    {
        // Distinct guards against the same group arriving from more than one source.
        var groupsToRemove = candidateGroups
            .Where(group => group is not null && !((IShape)group).HasChildren && ((IShape)group).Shapes is not null)
            .Distinct()
            .ToList();

        if (groupsToRemove.Count == 0)
        {
            return;
        }

        // Uses the first group's slide for all of them. In this class the candidates come from
        // reparenting within a single slide.
        ISlideBase slide = ((IShape)groupsToRemove[0]).Slide;
        undoGroup.Add(slide.Shapes);

        foreach (IGroup group in groupsToRemove)
        {
            RegisterGroupMembershipUndoTargets(undoGroup, group);

            // Mirror DeleteEmptyGroup's animation cleanup. This intentionally does not
            // touch motion-path endpoint shapes, even though they are parented to groups.
            foreach (Design.Shapes.MotionPaths.IMotionPath motionPath in group.Animations.MotionPaths.ToArray())
            {
                motionPath.Delete();
            }

            group.Parent = null;
            // The parent is cleared first, and then the group is removed from the slide's
            // collection, which was registered for undo above.
            slide.Shapes.Remove(group);
        }
    }
}
