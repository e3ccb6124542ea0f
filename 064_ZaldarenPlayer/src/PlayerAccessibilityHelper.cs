/*
 * Fills in keyboard accessibility defaults on a tree of stage objects, where any bwIObjectList
 * carries nested children. SetDefaultTabOrder numbers objects whose TabIndex is still below zero.
 * Numbering continues after the highest index found anywhere in the tree and runs depth first, so
 * a container's children take the indices right after it. SetDefaultTabEnable turns tab stops on
 * for objects that have alternative text or a default action, or that are slide frames or scroll
 * areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Player;

public static class PlayerAccessibilityHelper
{
    public static void SetDefaultTabOrder(IEnumerable<bwStageObject> stageObjects)
    {
        if (stageObjects is null || !stageObjects.Any())
        {
            return;
        }

        // Materialised once because the sequence is read twice: first to find the highest index,
        // then to assign new ones.
        List<bwStageObject> sortedStageObjects = stageObjects.ToList();

        // The first new index follows the highest TabIndex at any depth, passed through
        // MathEx.Constrain with bounds 0 and int.MaxValue. Example: if every index is -1,
        // numbering starts at -1 + 1 = 0; if indices 3 and 7 exist, it starts at 8.
        var index = MathEx.Constrain(FlattenStageObjects(sortedStageObjects).Max(item => item.TabIndex) + 1, 0, int.MaxValue);
        // The top level always uses Horizontal (row by row) ordering, whatever direction any containing group
        // declares.
        SetDefaultTabOrderCore(sortedStageObjects, ref index, TabDirection.Horizontal);
    }

    /// <summary>
    /// The shared index is passed by ref, so recursion consumes it. Example: a group given 4 with
    /// two unnumbered children gives them 5 and 6, and its next sibling gets 7. An object that
    /// already has an index is skipped, and its children are not visited.
    /// </summary>
    private static void SetDefaultTabOrderCore(IEnumerable<bwStageObject> stageObjects, ref int index, TabDirection tabDirection)
    {
        // Horizontal sorts by YPos first and then XPos; any other direction sorts by XPos first
        // and then YPos.
        foreach (bwStageObject stageObject in tabDirection == TabDirection.Horizontal
                                                  ? GetObjectsRequiringTabIndex(stageObjects, item => item.YPos, item => item.XPos)
                                                  : GetObjectsRequiringTabIndex(stageObjects, item => item.XPos, item => item.YPos))
        {
            stageObject.TabIndex = index++;
            if (stageObject is bwIObjectList objectList && objectList.Objects is not null && objectList.Objects.Objects is not null)
            {
                // Lists that are not groups have no direction of their own and fall back to
                // Horizontal.
                var tabDir = TabDirection.Horizontal;
                if (objectList is bwObjGroup group)
                {
                    tabDir = group.TabDirection;
                }

                SetDefaultTabOrderCore(objectList.Objects.Objects, ref index, tabDir);
            }
        }
    }

    /// <summary>
    /// Horizontal example: objects at (x, y) = (50, 10), (10, 20) and (10, 10) come out as (10,
    /// 10), (50, 10), (10, 20). OrderBy buffers the filtered items before yielding any, so setting
    /// TabIndex inside the caller's loop does not change which items are returned.
    /// </summary>
    private static IEnumerable<bwStageObject> GetObjectsRequiringTabIndex(IEnumerable<bwStageObject> stageObjects, Func<bwStageObject, int> primarySort, Func<bwStageObject, int> secondarySort)
    {
        return stageObjects
               .Where(item => !HasTabIndex(item))
               .OrderBy(primarySort)
               .ThenBy(secondarySort);
    }

    /// <summary>
    /// Only objects for which HasTabEnabled() is false are decided, and a skipped object's subtree
    /// is not visited. The argument must not be null.
    /// </summary>
    public static void SetDefaultTabEnable(IEnumerable<bwStageObject> stageObjects)
    {
        foreach (bwStageObject stageObject in stageObjects.Where(stageObject => !stageObject.HasTabEnabled()))
        {
            stageObject.TabEnabled = HasAccessiblilityText(stageObject) ||
                                     HasDefaultAction(stageObject) ||
                                     stageObject is bwObjSlideFrame or bwObjScrollArea;

            if (stageObject is bwIObjectList objectList && objectList.Objects is not null && objectList.Objects.Objects is not null)
            {
                SetDefaultTabEnable(objectList.Objects.Objects);
            }
        }
    }

    private static bool HasTabIndex(bwStageObject stageObject)
    {
        return stageObject.TabIndex > -1;
    }

    /// <summary>
    /// True when any attached data block has non-empty AltText, or the text block has non-empty
    /// VarText. Empty strings count as absent, and null Data gives false.
    /// </summary>
    private static bool HasAccessiblilityText(bwStageObject stageObject)
    {
        if (stageObject.Data is not null)
        {
            var hasAccessibilityText = false;

            if (stageObject.Data.TextData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.TextData.AltText) || !string.IsNullOrEmpty(stageObject.Data.TextData.VarText);
            }

            if (stageObject.Data.VectorData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.VectorData.AltText);
            }

            if (stageObject.Data.ImageData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.ImageData.AltText);
            }

            if (stageObject.Data.VideoData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.VideoData.AltText);
            }

            if (stageObject.Data.EmfData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.EmfData.AltText);
            }

            if (stageObject.Data.SwfData is not null)
            {
                hasAccessibilityText |= !string.IsNullOrEmpty(stageObject.Data.SwfData.AltText);
            }

            return hasAccessibilityText;
        }

        return false;
    }

    private static bool HasDefaultAction(bwStageObject stageObject)
    {
        return stageObject is bwIDefaultAction defaultAction && string.IsNullOrEmpty(defaultAction.DefaultAction) == false;
    }

    private static IEnumerable<bwStageObject> FlattenStageObjects(IEnumerable<bwStageObject> stageObjects)
    {
        // The selector returns a list's inner collection, or null for objects without one.
        return stageObjects.Traverse(item => item is bwIObjectList {Objects: not null, Objects.Objects: not null} objectList ? objectList.Objects.Objects : null);
    }
}
