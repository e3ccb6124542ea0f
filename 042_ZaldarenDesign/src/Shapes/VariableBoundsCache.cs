/*
 * Caches, for each piece of variable text, the rectangles it occupies plus a transform, so a point
 * can later be matched to that variable's tooltip. Add appends entries, GetToolTip tests a point
 * against them in insertion order, and Clear or Dispose empties the cache and disposes the stored
 * matrices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Design.Triggers;
using Autofac;

namespace Zaldaren.Design.Shapes
{
    public sealed class VariableBoundsCache : IDisposable
    {
        private readonly List<(string text, List<Rectangle> boxes, Matrix transform)> cache;

        public bool IsValid => cache.Any();

        public VariableBoundsCache()
        {
            cache = new List<(string text, List<Rectangle> boxes, Matrix transform)>();
        }

        public void Dispose()
        {
            Clear();
        }

        public void Add(IEnumerable<(string text, IEnumerable<Rectangle> bounds)> variableBounds, Matrix shapeTransform)
        {
            if (variableBounds == null)
                return;

            // All entries from one call share the same shapeTransform instance, and the cache
            // takes ownership of it because Clear disposes it.
            cache.AddRange(variableBounds.Select(tuple => (tuple.text, tuple.bounds.ToList(), shapeTransform)));
        }

        public void Clear()
        {
            // Transforms are collected before the list is emptied so they can still be disposed
            // afterwards.
            var matrixToDispose = cache.Select(tuple => tuple.transform).ToList();

            cache.Clear();

            foreach (var matrix in matrixToDispose)
            {
                matrix?.Dispose();
            }
        }

        public string GetToolTip(Point shapePoint, ISlideBase slide)
        {
            // A snapshot is iterated so changes to the cache during the loop cannot break
            // enumeration.
            var cacheCopy = cache.ToList();

            foreach (var (text, boxes, transformMatrix) in cacheCopy)
            {
                var points = new[] { shapePoint };
                // The point is mapped through the entry's transform before the hit test; for
                // example, a translation of (10,0) tests (5,5) as (15,5).
                transformMatrix?.TransformPoints(points);

                if (boxes.Any(boxRect => boxRect.Contains(points[0])))
                    return VariableProviderServiceFactory.Value.GetToolTip(text, slide);
            }

            return string.Empty;
        }

        private static readonly Lazy<IVariableProviderService> VariableProviderServiceFactory = new Lazy<IVariableProviderService>(() => Configuration.ContainerFactoryBase.Container.Resolve<IVariableProviderService>());
    }
}
