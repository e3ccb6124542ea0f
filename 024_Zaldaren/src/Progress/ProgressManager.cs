using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Utility;

namespace Zaldaren.Progress;

/// <summary>
/// A progress bar made of sections: each section's percent counts by its proportion towards the
/// overall percent (0 to 100), which is reported whenever it changes, unless suspended.
/// </summary>
public sealed class ProgressManager<T> : IProgressManager<T>, IProgressProvider<T>, IProgressReporter
{
    private readonly IReadOnlyDictionary<T, IProgressSection> sections;
    private bool percentSuspended;
    private bool descriptionSuspended;
    private float reportedPercent;

    public ProgressManager(IReadOnlyDictionary<T, IProgressSection> sections)
    {
        this.sections = sections;
    }

    public event EventHandler<TypedEventArgs<string>> DescriptionChanged;

    public event EventHandler<TypedEventArgs<float>> PercentChanged;

    public IProgressReporter ProgressReporter => this;

    public IProgressProvider<T> ProgressProvider => this;

    public float ProgressPercent => sections.Values.Sum(section => section.SectionPercent * GetProportion(section));

    public IProgressSection GetSection(T sectionId) => sections[sectionId];

    public void UpdateProgress(T progressSectionId, int current, int? max = null)
    {
        var section = sections[progressSectionId];
        if (max.HasValue)
        {
            section.Max = max.Value;
        }

        section.Current = current;
        NotifyPercent();
    }

    public void StepProgress(T progressSectionId, int step = 1)
    {
        sections[progressSectionId].Current += step;
        NotifyPercent();
    }

    public void SetAllComplete()
    {
        foreach (var section in sections.Values)
        {
            section.Current = section.Max;
        }

        NotifyPercent();
    }

    public void SetSectionComplete(T progressSectionId)
    {
        var section = sections[progressSectionId];
        section.Current = section.Max;
        NotifyPercent();
    }

    public void SetDescription(string text)
    {
        if (!descriptionSuspended)
        {
            DescriptionChanged?.Invoke(this, new TypedEventArgs<string>(text));
        }
    }

    public void Suspend(bool progressPercentChanges = true, bool descriptionChanges = true)
    {
        percentSuspended = progressPercentChanges;
        descriptionSuspended = descriptionChanges;
    }

    public void Resume()
    {
        percentSuspended = false;
        descriptionSuspended = false;
        NotifyPercent();
    }

    private float GetProportion(IProgressSection section) => section is ProgressSection progressSection ? progressSection.Proportion : 1f / sections.Count;

    private void NotifyPercent()
    {
        if (percentSuspended)
        {
            return;
        }

        var percent = ProgressPercent;
        if (percent == reportedPercent)
        {
            return;
        }

        reportedPercent = percent;
        PercentChanged?.Invoke(this, new TypedEventArgs<float>(percent));
    }
}
