/*
 * Orders slide GUIDs by their position in the current project, first by scene index and then by
 * slide index within the scene. Each GUID is resolved once through ProjectFile.Current and cached
 * for the life of the instance, including GUIDs that resolve to no slide.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections;

namespace Zaldaren.Design.Publish
{

    public sealed class ProjectOrderSlideGuidComparer : IComparer<Guid>
    {
        private readonly Dictionary<Guid, ISlide> slideLookup;

        /// <summary>
        /// retCount only sets the initial capacity of the cache.
        /// </summary>
        public ProjectOrderSlideGuidComparer(int retCount)
        {
            slideLookup = new Dictionary<Guid, ISlide>(retCount);
        }

        public ProjectOrderSlideGuidComparer() : this(0)
        {
        }

        public int Compare(Guid x, Guid y)
        {
            if (x == y)
            {
                return 0;
            }

            if (!slideLookup.TryGetValue(x, out var xSlide))
            {
                xSlide = ProjectFile.Current.GetSlide(x);
                slideLookup.Add(x, xSlide);
            }
            if (!slideLookup.TryGetValue(y, out var ySlide))
            {
                ySlide = ProjectFile.Current.GetSlide(y);
                slideLookup.Add(y, ySlide);
            }
            // If either GUID has no slide, the pair compares as equal (0), so unresolved slides
            // get no defined position.
            if (xSlide != null && ySlide != null)
            {
                var comparer = Comparer<int>.Default;
                var sceneCompare = comparer.Compare(xSlide.Scene.Index, ySlide.Scene.Index);
                if (sceneCompare == 0)
                {
                    return comparer.Compare(xSlide.Index, ySlide.Index);
                }
                return sceneCompare;
            }

            return 0;
        }
    }
}
