/*
 * Holds a snapshot of the storyline editor's selection state, stored as IDs and counts so it can
 * be serialized to JSON and compared later. One constructor rebuilds it from serialized values,
 * and the other captures it from live slide and scene objects. Matches decides whether two
 * snapshots describe the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Zaldaren.Design;

namespace ElbeLia.Ai
{
    public sealed class StorylineStateData
    {

        public string View { get; }
        public int SelectedSlideCount { get; }
        public IList<Guid> SelectedSlideIds { get; }
        public int InvalidSelectedSlideCount { get; }
        public IList<Guid> InvalidSelectedSlideIds { get; }
        public int SelectedSceneCount { get; }
        public IList<Guid> SelectedSceneIds { get; }
        public bool PictureSelected { get; }
        public Guid CurrentSlideId { get; }
        public Guid ProjectId { get; }
        /// <summary>
        /// Used by the JSON deserializer, which binds parameters to the properties by name. The
        /// lists are stored as passed, not copied.
        /// </summary>
        [JsonConstructor]
        public StorylineStateData(string view, Guid projectId, Guid currentSlideId, int selectedSlideCount, IList<Guid> selectedSlideIds, int invalidSelectedSlideCount, IList<Guid> invalidSelectedSlideIds, int selectedSceneCount, IList<Guid> selectedSceneIds, bool pictureSelected)
        {
            View = view;
            ProjectId = projectId;
            CurrentSlideId = currentSlideId;
            SelectedSlideCount = selectedSlideCount;
            SelectedSlideIds = selectedSlideIds;
            InvalidSelectedSlideCount = invalidSelectedSlideCount;
            InvalidSelectedSlideIds = invalidSelectedSlideIds;
            SelectedSceneCount = selectedSceneCount;
            SelectedSceneIds = selectedSceneIds;
            PictureSelected = pictureSelected;
        }

        public StorylineStateData(string view, Guid projectId, ISlide currentSlide, IList<ISlide> selectedSlides, IList<ISlide> invalidSelectedSlides, IList<IScene> selectedScenes, bool pictureSelected)
        {
            View = view;
            ProjectId = projectId;
            // With no current slide the ID is Guid.Empty, so two snapshots with no current slide
            // compare equal on this field.
            CurrentSlideId = currentSlide?.Guid ?? Guid.Empty;
            SelectedSlideCount = selectedSlides.Count;
            // ToList copies the IDs now, so later changes to the live selection do not alter the
            // snapshot.
            SelectedSlideIds = selectedSlides.Select(s => s.Guid).ToList();
            InvalidSelectedSlideCount = invalidSelectedSlides.Count;
            InvalidSelectedSlideIds = invalidSelectedSlides.Select(s => s.Guid).ToList();
            SelectedSceneCount = selectedScenes.Count;
            SelectedSceneIds = selectedScenes.Select(s => s.Guid).ToList();
            PictureSelected = pictureSelected;
        }
        public bool Matches(StorylineStateData other)
        {
            if (other == null)
                return false;
            // ID lists are compared in order with SequenceEqual, so selections [A, B] and [B, A]
            // do not match even though their counts do. Each count is compared as well as its
            // list.
            return View == other.View && ProjectId == other.ProjectId && CurrentSlideId == other.CurrentSlideId && SelectedSlideCount == other.SelectedSlideCount
                   && SelectedSlideIds.SequenceEqual(other.SelectedSlideIds)
                   && InvalidSelectedSlideCount == other.InvalidSelectedSlideCount && InvalidSelectedSlideIds.SequenceEqual(other.InvalidSelectedSlideIds)
                   && SelectedSceneCount == other.SelectedSceneCount && SelectedSceneIds.SequenceEqual(other.SelectedSceneIds) && PictureSelected == other.PictureSelected;
        }
        
    }
}
