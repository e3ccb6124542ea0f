/*
 * Gathers a slide's trigger groups under one object key for the trigger panel. Id, titles, object
 * count and section all come from the key. The collapsed state is read from and saved to view
 * settings, keyed by the object key and the slide. Every write to Collapsed publishes on
 * WhenCollapsedChanged, even if the value is unchanged, so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectGroup : IObjectGroup
{
    private readonly ISlide slide;
    private readonly ITriggerViewSettings triggerViewSettings;
    private readonly ITriggerGroupManager triggerGroupManager;
    /// <summary>
    /// Hot subject created per instance; subscribers receive only notifications raised after they
    /// subscribe.
    /// </summary>
    private readonly ISubject<Unit> whenCollapsedChangedSubject;

    #region Implementation of IObjectGroup

    /// <inheritdoc />
    public IObservable<Unit> WhenCollapsedChanged => whenCollapsedChangedSubject;

    /// <inheritdoc />
    public Guid GroupingId { get; }

    /// <inheritdoc />
    public IReadOnlyList<ITriggerGroup> Groups { get; }

    /// <inheritdoc />
    public bool Collapsed
    {
        // Not cached here: each read goes back to the view settings, so a value saved elsewhere
        // for the same key and slide is seen.
        get => triggerViewSettings.GetCollapsed(ObjectGroupKey, slide);
        set
        {
            triggerViewSettings.SaveCollapsed(value, ObjectGroupKey, slide);

            // Raised after saving, so a subscriber that reads Collapsed in its handler gets the
            // new value.
            whenCollapsedChangedSubject.OnNext(Unit.Default);
        }
    }

    /// <inheritdoc />
    public IEnumerable<string> Titles { get; }

    /// <inheritdoc />
    public int ObjectCount => ObjectGroupKey.ObjectCount;

    /// <inheritdoc />
    public PanelSection Section => ObjectGroupKey.PanelSection;

    #endregion Implementation of IObjectGroup

    public IObjectGroupKey ObjectGroupKey { get; }

    public ObjectGroup(
        IObjectGroupKey objectGroupKey,
        IReadOnlyList<ITriggerGroup> triggerGroups,
        ISlide slide,
        ITriggerViewSettings triggerViewSettings,
        ITriggerGroupManager triggerGroupManager)
    {
        Groups = triggerGroups;
        // Titles and GroupingId are captured once here. ObjectCount and Section are re-read from
        // the key on each access.
        Titles = objectGroupKey.Titles;
        GroupingId = objectGroupKey.Id;
        ObjectGroupKey = objectGroupKey;
        this.slide = slide;
        this.triggerViewSettings = triggerViewSettings;
        this.triggerGroupManager = triggerGroupManager;

        whenCollapsedChangedSubject = new Subject<Unit>();
    }

    public bool HasObject(Guid objectGuid) => ObjectGroupKey.HasObject(objectGuid);

    /// <summary>
    /// The factory omits the view settings and group manager, so whatever implements the delegate
    /// must supply them.
    /// </summary>
    public delegate IObjectGroup Factory(
        IObjectGroupKey objectGroupKey,
        IReadOnlyList<ITriggerGroup> triggerGroups,
        ISlide slide);
}
