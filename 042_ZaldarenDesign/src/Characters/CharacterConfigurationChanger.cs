/*
 * Applies a chosen character configuration to a character shape and carries the same change over
 * to the shape's states, recording the shape in an undo group first. Change routes to one of three
 * paths. A same-character photographic switch changes only the pose, an illustrated-to-illustrated
 * switch changes only the properties that differ, and any other pairing replaces the whole
 * configuration. ChangeExpression, ChangePose and ChangePerspective each open their own undo group
 * and do nothing when the value is already set. Each propagation step updates only the states
 * whose value still equals the shape's original value, so states set to something else keep it.
 */
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.Characters;

public sealed class CharacterConfigurationChanger : ICharacterConfigurationChanger
{
    /// <summary>
    /// Used only to look up the display name for a new illustrated character id.
    /// </summary>
    private readonly ICharacterFactory characterFactory;

    public CharacterConfigurationChanger(ICharacterFactory characterFactory)
    {
        this.characterFactory = characterFactory;
    }

    /// <summary>
    /// The caller owns the undo group and its lifetime. The shape is added to it and the
    /// configuration is reported to characterUsages before any mutation, so every path below starts
    /// from the same recorded shape.
    /// </summary>
    public void Change(IUndoGroup undoGroup, ICharacterShape characterShape, ICharacterConfiguration characterConfiguration, ICharacterUsages characterUsages)
    {
        undoGroup.Add(characterShape);
        characterUsages.Use(characterConfiguration);

        // Every path runs between BeginUpdate and the EndUpdate in the finally block, which also
        // runs on the early returns and when a path throws.
        characterShape.BeginUpdate();

        try
        {
            // The same-character test ignores case: two photographic configurations with ids "abc"
            // and "ABC" take the pose-only path, while different ids fall through to a full
            // replacement at the end.
            if (characterShape.Configuration.CharacterType == CharacterType.Photographic &&
                characterConfiguration.CharacterType == CharacterType.Photographic &&
                characterShape.Configuration.CharacterId.Equals(characterConfiguration.CharacterId, System.StringComparison.OrdinalIgnoreCase))
            {
                // Both casts hold because both CharacterType checks above passed.
                string originalPoseId = ((IPhotographicCharacterConfiguration)characterShape.Configuration).PoseId;
                string newPoseId = ((IPhotographicCharacterConfiguration)characterConfiguration).PoseId;

                ChangePhotographicPoseCore(
                    characterShape,
                    characterConfiguration.CharacterId,
                    originalPoseId,
                    newPoseId
                    );

                return;
            }

            // Illustrated pairs take this path whether or not the character id differs; an id
            // change is handled inside as one of the property differences.
            if (characterShape.Configuration.CharacterType == CharacterType.Illustrated &&
                characterConfiguration.CharacterType == CharacterType.Illustrated)
            {
                ChangeIllustratedConfigurationCore(
                    characterShape,
                    (IIllustratedCharacterConfiguration)characterConfiguration
                    );

                return;
            }

            // Reached for mixed types (illustrated to photographic or back) and for photographic
            // pairs with different characters.
            ChangeConfigurationCore(characterShape, characterConfiguration);
        }
        finally
        {
            characterShape.EndUpdate();
        }
    }

    /// <summary>
    /// Assumes the shape holds an illustrated configuration, since the cast throws otherwise. An
    /// equal expression returns before any undo group is opened, so nothing is recorded. Otherwise
    /// the group is disposed when the method ends, after the change.
    /// </summary>
    public void ChangeExpression(IUndoManager undoManager, ICharacterShape characterShape, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterUsages characterUsages)
    {
        var shapeConfiguration = (IIllustratedCharacterConfiguration)characterShape.Configuration;

        if (shapeConfiguration.Expression == illustratedCharacterConfiguration.Expression)
        {
            return;
        }

        using IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Properties.Resources.Expression);

        undoGroup.Add(characterShape);
        characterUsages.Use(illustratedCharacterConfiguration);

        ChangeExpressionCore(
            characterShape,
            shapeConfiguration.Expression,
            illustratedCharacterConfiguration.Expression
            );
    }

    /// <summary>
    /// Same flow as ChangeExpression, but for the pose and under its own undo group label.
    /// </summary>
    public void ChangePose(IUndoManager undoManager, ICharacterShape characterShape, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterUsages characterUsages)
    {
        var shapeConfiguration = (IIllustratedCharacterConfiguration)characterShape.Configuration;

        if (shapeConfiguration.Pose == illustratedCharacterConfiguration.Pose)
        {
            return;
        }

        using IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Properties.Resources.Pose);

        undoGroup.Add(characterShape);
        characterUsages.Use(illustratedCharacterConfiguration);

        ChangeIllustratedPoseCore(characterShape, shapeConfiguration.Pose, illustratedCharacterConfiguration.Pose);
    }

    /// <summary>
    /// The requested perspective is first converted to the one rendered for the shape's current
    /// flip, and that rendered value is both compared with the stored one and stored.
    /// </summary>
    public void ChangePerspective(IUndoManager undoManager, ICharacterShape characterShape, IIllustratedCharacterConfiguration illustratedCharacterConfiguration, ICharacterUsages characterUsages)
    {
        var shapeConfiguration = (IIllustratedCharacterConfiguration)characterShape.Configuration;
        IllustratedCharacterPerspective newPerspective = illustratedCharacterConfiguration.Perspective.GetRenderedPerspective(characterShape.IsFlipped);

        if (shapeConfiguration.Perspective == newPerspective)
        {
            return;
        }

        using IUndoGroup undoGroup = undoManager.BeginUndoGrouping(Properties.Resources.Perspective);

        undoGroup.Add(characterShape);
        characterUsages.Use(illustratedCharacterConfiguration);

        ChangePerspectiveCore(characterShape, shapeConfiguration.Perspective, newPerspective);
    }

    /// <summary>
    /// The original id is read before ChangeConfiguration because afterwards the shape's
    /// Configuration reports the new id. States matched by that id, ignoring case, receive the
    /// whole new configuration object.
    /// </summary>
    private static void ChangeConfigurationCore(ICharacterShape characterShape, ICharacterConfiguration characterConfiguration)
    {
        string originalCharacterId = characterShape.Configuration.CharacterId;

        characterShape.ChangeConfiguration(characterConfiguration);

        if (!characterShape.HasStates)
        {
            return;
        }

        // Update each state of this shape to the new configuration if it had the same character as our original.
        foreach (ICharacterShape shape in characterShape.States.Select(static state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterId.Equals(originalCharacterId, System.StringComparison.OrdinalIgnoreCase)))
        {
            shape.ChangeConfiguration(characterConfiguration);
        }
    }

    /// <summary>
    /// Compares each property of the current and new illustrated configurations and calls only the
    /// setters for those that differ, in the order id and name, expression, pose, perspective. Each
    /// setter propagates to the states on its own.
    /// </summary>
    private void ChangeIllustratedConfigurationCore(ICharacterShape characterShape, IIllustratedCharacterConfiguration newIllustratedCharacterConfiguration)
    {
        // Grab original values to check which properties we need to change on the shape.
        var originalShapeConfiguration = (IIllustratedCharacterConfiguration)characterShape.Configuration;

        string originalCharacterId = originalShapeConfiguration.CharacterId;
        string newCharacterId = newIllustratedCharacterConfiguration.CharacterId;
        // The name is looked up even when the id turns out unchanged.
        string newCharacterName = characterFactory.IllustratedCharacterFactory.GetName(newCharacterId);

        IllustratedCharacterExpression originalCharacterExpression = originalShapeConfiguration.Expression;
        IllustratedCharacterExpression newCharacterExpression = newIllustratedCharacterConfiguration.Expression;

        IllustratedCharacterPose originalPose = originalShapeConfiguration.Pose;
        IllustratedCharacterPose newPose = newIllustratedCharacterConfiguration.Pose;

        IllustratedCharacterPerspective originalPerspective = originalShapeConfiguration.Perspective;
        // Rendered for the shape's flip so that it compares against the stored perspective, as in
        // ChangePerspective.
        IllustratedCharacterPerspective newPerspective = newIllustratedCharacterConfiguration.Perspective.GetRenderedPerspective(characterShape.IsFlipped);

        // Update all properties that have a changed on the shape.
        if (!newCharacterId.Equals(originalCharacterId, System.StringComparison.OrdinalIgnoreCase))
        {
            ChangeIdAndNameCore(characterShape, originalCharacterId, newCharacterId, newCharacterName);
        }

        if (newCharacterExpression != originalCharacterExpression)
        {
            ChangeExpressionCore(characterShape, originalCharacterExpression, newCharacterExpression);
        }

        if (newPose != originalPose)
        {
            ChangeIllustratedPoseCore(characterShape, originalPose, newPose);
        }

        if (newPerspective != originalPerspective)
        {
            ChangePerspectiveCore(characterShape, originalPerspective, newPerspective);
        }
    }

    /// <summary>
    /// Sets the id and name together on the shape, then on each state whose id equals the original
    /// id ignoring case. States showing another character are left alone.
    /// </summary>
    private static void ChangeIdAndNameCore(ICharacterShape characterShape, string originalCharacterId, string newCharacterId, string newCharacterName)
    {
        var shapeConfiguration = (IIllustratedCharacterShapeConfiguration)characterShape.Configuration;
        shapeConfiguration.SetCharacterId(newCharacterId);
        shapeConfiguration.SetCharacterName(newCharacterName);

        if (!characterShape.HasStates)
        {
            return;
        }

        foreach (ICharacterShape shape in characterShape.States.Select(state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterId.Equals(originalCharacterId, System.StringComparison.OrdinalIgnoreCase)))
        {
            var stateConfiguration = (IIllustratedCharacterShapeConfiguration)shape.Configuration;
            stateConfiguration.SetCharacterId(newCharacterId);
            stateConfiguration.SetCharacterName(newCharacterName);
        }
    }

    /// <summary>
    /// The &amp;&amp; checks that a state is illustrated before the cast runs. Example: changing
    /// expression A to B updates the states showing A, while a state showing C keeps C.
    /// </summary>
    private static void ChangeExpressionCore(ICharacterShape characterShape, IllustratedCharacterExpression originalExpression, IllustratedCharacterExpression newExpression)
    {
        ((IIllustratedCharacterShapeConfiguration)characterShape.Configuration).SetExpression(newExpression);

        if (!characterShape.HasStates)
        {
            return;
        }

        foreach (ICharacterShape shape in characterShape.States.Select(state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterType == CharacterType.Illustrated &&
                                     ((IIllustratedCharacterConfiguration)shape.Configuration).Expression == originalExpression))
        {
            ((IIllustratedCharacterShapeConfiguration)shape.Configuration).SetExpression(newExpression);
        }
    }

    /// <summary>
    /// Uses the same matching as ChangeExpressionCore, applied to the pose: only illustrated states
    /// still on originalPose move to newPose.
    /// </summary>
    private static void ChangeIllustratedPoseCore(ICharacterShape characterShape, IllustratedCharacterPose originalPose, IllustratedCharacterPose newPose)
    {
        ((IIllustratedCharacterShapeConfiguration)characterShape.Configuration).SetPose(newPose);

        if (!characterShape.HasStates)
        {
            return;
        }

        foreach (ICharacterShape shape in characterShape.States.Select(state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterType == CharacterType.Illustrated &&
                                     ((IIllustratedCharacterConfiguration)shape.Configuration).Pose == originalPose))
        {
            ((IIllustratedCharacterShapeConfiguration)shape.Configuration).SetPose(newPose);
        }
    }

    /// <summary>
    /// newPerspective arrives already rendered for the top shape's flip and is set unchanged on the
    /// matching illustrated states.
    /// </summary>
    private static void ChangePerspectiveCore(ICharacterShape characterShape, IllustratedCharacterPerspective originalPerspective, IllustratedCharacterPerspective newPerspective)
    {
        SetPerspective(characterShape, newPerspective);

        if (!characterShape.HasStates)
        {
            return;
        }

        foreach (ICharacterShape shape in characterShape.States.Select(state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterType == CharacterType.Illustrated &&
                                     ((IIllustratedCharacterConfiguration)shape.Configuration).Perspective == originalPerspective))
        {
            SetPerspective(shape, newPerspective);
        }
    }

    /// <summary>
    /// Casts to the settable illustrated shape configuration. Both callers reach it only with
    /// shapes already known to be illustrated.
    /// </summary>
    private static void SetPerspective(ICharacterShape characterShape, IllustratedCharacterPerspective perspective)
    {
        ((IIllustratedCharacterShapeConfiguration)characterShape.Configuration).SetPerspective(perspective);
    }

    /// <summary>
    /// newCharacterId is the id shared by the shape's old and new configurations. A state gets
    /// newPoseId only if it matches both that id and originalPoseId, each compared ignoring case; a
    /// state with the same character but another pose keeps its pose.
    /// </summary>
    private static void ChangePhotographicPoseCore(ICharacterShape characterShape, string newCharacterId, string originalPoseId, string newPoseId)
    {
        ((IPhotographicCharacterShapeConfiguration)characterShape.Configuration).SetPose(newPoseId);

        if (!characterShape.HasStates)
        {
            return;
        }

        // Update the pose of all states that have the same character and the original pose ID.
        foreach (ICharacterShape shape in characterShape.States.Select(static state => state.ShapeOnState)
                     .Where(shape => shape.Configuration.CharacterId.Equals(newCharacterId, System.StringComparison.OrdinalIgnoreCase)
                                     && ((IPhotographicCharacterConfiguration)shape.Configuration).PoseId.Equals(originalPoseId, System.StringComparison.OrdinalIgnoreCase)))
        {
            ((IPhotographicCharacterShapeConfiguration)shape.Configuration).SetPose(newPoseId);
        }
    }
}
