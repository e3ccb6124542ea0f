/*
 * Members an importer offers while a quiz project is converted: the project, the current
 * interaction, a cancel flag, a report for each imported slide, and a map from old to new Guids
 * applied to slides.
 */
using System;
using Zaldaren.QuizmakerImport.Model;
using ElbeLia.Shapes;
using ElbeLia.Slides;

namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// Interface for quiz maker project importer.
/// </summary>
public interface IQMProjectImporter
{
    IInteractionBaseShape CurrentInteraction { get; set; }
    
    Zaldaren.QuizmakerImport.Model.QuizProject CurrentProject { get; }

    bool Cancelled { get; }

    void ReportSlideImported();
    public Guid GetNewGuid(Guid oldGuid);
    public void AddGuid(Guid oldGuid, Guid newGuid);
    void PostProcessGuids(IStorylineSlideBase slide);
}
