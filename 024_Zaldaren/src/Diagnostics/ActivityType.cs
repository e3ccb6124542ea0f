/*
 * Names each traced activity, grouped by area: bitmap buffers, object cloning, project operations,
 * dialogs, question controls, slide layers, stage, triggers and timeline.
 */
namespace Zaldaren.Diagnostics;

public enum ActivityType
{
    /// <summary>
    /// Members take implicit values from 0 in declared order, so inserting one shifts the numbers
    /// of all later members.
    /// </summary>
    BitmapPrimitiveAllocateBuffer,
    BitmapPrimitiveFreeBuffer,
    BitmapWrapperAllocateBuffer,
    BitmapWrapperDeepCopy,
    BitmapWrapperFreeBuffer,

    ObjectClonerBuildDelegateForCollection,
    ObjectClonerBuildDelegateForType,
    ObjectClonerClone,
    ObjectClonerCloneNew,
    ObjectClonerCloneMember,
    ObjectClonerCloneCollection,

    ProjectOpNewProject,
    ProjectOpOpenProject,
    ProjectOpSaveToFile,

    PlayerSettingsDialogLoad,
    PublishDialogLoad,

    QuestionControlLoad,
    QuestionControlShow,

    SlideLayersSelectionChange,
    SlideLayersSelectionRequest,

    StageMoveSelection,
    StageResizeSelection,
    StageMoveShape,
    StageResizeShape,
    StageSelectionChange,
    StageSelectShape,
    TriggersShapeSelected,
    TimelineSelectionChange
}
