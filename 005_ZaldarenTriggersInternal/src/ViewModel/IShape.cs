/*
 * Describes a slide object for trigger editing. It carries identity and z-order, flags for its
 * kind, its owning slide and parent, and its motion paths and animations. It also has state names
 * and checks for what it supports, so trigger options can be filtered per shape.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IShape
    {
        string DisplayName { get; }

        int ZOrder { get; }

        Guid Guid { get; }

        bool IsResult { get; }

        bool IsSound { get; }

        bool IsVideo { get; }

        bool IsSlider { get; }

        bool IsInteraction { get; }

        bool IsMotionPath { get; }

        bool IsNonVisual { get; }

        /// <summary>
        /// Gives the Zaldaren.Design Shape object that sits behind this view of the shape.
        /// </summary>
        Shape LegacyShape { get; }

        IEnumerable<IMotionPath> MotionPaths { get; }

        IEnumerable<IAnimation> Animations { get; }

        ShapeGroup ShapeGroup { get; }

        ISlide Slide { get; }

        string Customtext { get; }

        string PluralTriggerDescription { get; }

        IEnumerable<string> StateNames { get; }

        bool SupportsMotionPathAnimation { get; }

        bool CanHaveTriggers { get; }

        bool SupportsStates { get; }

        IShape Parent { get; }

        /// <summary>
        /// When a shape is a dial this will provide the values even without the parent. When not a dial this should
        /// be null.
        /// </summary>
        IDialData DialData { get; }

        /// <summary>
        /// Unlike StateNames, which gives plain strings, this returns entries that carry a category
        /// with each name.
        /// </summary>
        IEnumerable<IStateName> GetAllStateNames();

        string GetDefaultTypeName();

        void AddStateIfNeeded(string stateName);

        /// <summary>
        /// Checks event support by string id, the same form ITrigger.SupportsEvent takes.
        /// </summary>
        bool SupportsEvent(string eventId);
    }
}
