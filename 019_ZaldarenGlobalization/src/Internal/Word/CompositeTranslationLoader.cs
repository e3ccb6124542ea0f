/*
 * Applies loaded translations to text units while a project tree is traversed. A displayed,
 * non-suppressed node becomes the current parent. Each text unit after it is keyed by that parent
 * plus an id built from the unit's own GUID and subIdLength. The unit is then loaded from
 * whichever dictionary the chosen constructor supplied. Units that fail go into ErroredLoads and
 * are logged, and length warnings go into WarnedLoads. Because the parent is kept in a field,
 * visit order matters: a text unit visited before any displayed node is keyed with the default
 * Guid.Empty parent.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.ProjectVisitor;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Globalization.Internal.Word;

internal sealed class CompositeTranslationLoader : IProjectNodeVisitor<ITranslationNode>
{
    private readonly string ProjectId;
    /// <summary>
    /// Set in Visit by each displayed node and read by every later text unit until the next
    /// displayed node replaces it.
    /// </summary>
    private Guid parentId;
    private readonly int subIdLength;
    /// <summary>
    /// Only one of the two dictionaries is assigned, depending on the constructor used. Visit
    /// checks this one first.
    /// </summary>
    private readonly Dictionary<CompositeId, List<LoadableTranslation>> loadableDictionary;
    private readonly Dictionary<CompositeId, List<TableCellToBlocksConverter>> converterDictionary;

    public List<ITranslationTextUnit> ErroredLoads { get; } = new List<ITranslationTextUnit>();
    public List<ITranslationTextUnit> WarnedLoads { get; } = new List<ITranslationTextUnit>();

    public CompositeTranslationLoader(
        string projectId,
        Dictionary<CompositeId, List<LoadableTranslation>> loadableDictionary,
        int subIdLength)
    {
        this.ProjectId = projectId;
        this.subIdLength = subIdLength;
        this.loadableDictionary = loadableDictionary;
    }

    public CompositeTranslationLoader(
        string projectId,
        Dictionary<CompositeId, List<TableCellToBlocksConverter>> converterDictionary,
        int subIdLength)
    {
        this.ProjectId = projectId;
        this.subIdLength = subIdLength;
        this.converterDictionary = converterDictionary;
    }

    public void OnTraversalStart()
    {
        // Nothing to do here    
    }

    public void Visit(ITranslationNode node)
    {
        // Suppressed displayed nodes do not reset the parent, so their text units stay keyed to
        // the last non-suppressed displayed node. A node that is both displayed and a text unit
        // takes only this branch and is never loaded.
        if (node is IDisplayedTranslationNode && !(node is ISuppressedDisplayedTranslationNode))
        {
            this.parentId = node.TranslationNodeGuid;
        }
        else if (node is ITranslationTextUnit textUnit)
        {
            // Declared outside the try so the catch can log the GUID once it has been read. It
            // stays null if reading it throws.
            Guid? nullable = null;

            try
            {
                var textUnitGuid = (nullable = ((ITranslationNode)textUnit).TranslationNodeGuid).Value;
                var compositeId = new CompositeId(this.parentId, OpenXmlWordTranslation.CreateId(textUnitGuid, this.subIdLength));
                // If neither dictionary was supplied, the unit is skipped without any error being
                // recorded.
                if (this.loadableDictionary != null)
                {
                    List<LoadableTranslation> toTranslations;

                    if (this.loadableDictionary.TryGetValue(compositeId, out toTranslations))
                    {
                        // Success records nothing. A length warning still counts as loaded but is
                        // listed in WarnedLoads.
                        switch (SingleTranslationLoader.LoadTranslation(ProjectId, textUnit, toTranslations))
                        {
                            case ItemLoadResult.Success:
                                break;
                            case ItemLoadResult.LengthMismatchError:
                                this.RecordLoadError(textUnit, "LoadTranslation produced LengthMismatchError", nullable);
                                break;
                            case ItemLoadResult.LengthMismatchWarning:
                                this.WarnedLoads.Add(textUnit);
                                break;
                            default:
                                // An unexpected result is thrown and then caught below, so it ends
                                // up in ErroredLoads like any other failure.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        // A unit whose composite key is missing from the dictionary is recorded as
                        // an error.
                        this.RecordLoadError(textUnit, "Cannot get LoadableTranslation", nullable);
                    }
                }
                else if (this.converterDictionary != null)
                {
                    List<TableCellToBlocksConverter> converter;
                    if (this.converterDictionary.TryGetValue(compositeId, out converter))

                    {
                        switch (SingleTranslationLoader.LoadTranslation(ProjectId, textUnit, converter))
                        {
                            case ItemLoadResult.Success:
                                break;
                            case ItemLoadResult.LengthMismatchError:
                                this.RecordLoadError(textUnit, "LoadTranslation produced LengthMismatchError", nullable);
                                break;
                            case ItemLoadResult.LengthMismatchWarning:
                                this.WarnedLoads.Add(textUnit);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        this.RecordLoadError(textUnit, "Cannot get TableCellToBlocksConverter", nullable);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from reading the GUID, building the id, loading, and the
                // out-of-range result above.
                this.RecordLoadError(textUnit, ex, nullable);
            }
        }
    }

    /// <summary>
    /// Both overloads add the unit to ErroredLoads before logging. Null project ids and messages
    /// are logged as empty strings.
    /// </summary>
    private void RecordLoadError(ITranslationTextUnit unit, string message, Guid? translationNodeGuid)
    {
        this.ErroredLoads.Add(unit);
        Loggers.Translation.LogCritical(
            "CompositeTranslationLoader: Failed to apply translation unit for Project : {ProjectId} Language : (unknown) Unit : {TranslationNodeGuid} with Message: {ErrorMessage}",
            this.ProjectId ?? string.Empty,
            translationNodeGuid,
            message ?? string.Empty
        );
    }

    private void RecordLoadError(ITranslationTextUnit unit, Exception exception, Guid? translationNodeGuid)
    {
        this.ErroredLoads.Add(unit);
        Loggers.Translation.LogCritical(
            exception,
            "CompositeTranslationLoader: Failed to apply translation unit for Project : {ProjectId} Language : (unknown) Unit : {TranslationNodeGuid} with Exception: {ExceptionMessage}",
            this.ProjectId ?? string.Empty,
            translationNodeGuid,
            exception.Message ?? string.Empty
        );
    }
}
