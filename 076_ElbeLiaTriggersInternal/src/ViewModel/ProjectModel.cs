/*
 * Declares wrappers over the design model that trigger code navigates. A project holds scenes, a
 * scene holds slides, and a slide holds shapes, sub-slides and timeline cue points. A shape
 * exposes media flags, animations, motion paths and states. Legacy properties hand back the
 * underlying Zaldaren.Design objects, as when the seek publisher reads ISlide.LegacySlide. Guid
 * lookups exist on the project, the slide and a lookup service, with cache scopes opened through
 * BeginShapeCache or BeginCache.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    public enum AnimationType
    {
        Entrance,
        Exit
    }

    internal interface IAnimation
    {
        AnimationType AnimationType { get; }
    }

    public interface IEmphasisAnimation
    {
        Guid Guid { get; }
        Zaldaren.Design.Animations.ShapeEmphasisAnimation EmphasisType { get; }
        string EditorGroup { get; }
    }

    public interface IMotionPath
    {
        string DisplayName { get; }
        Guid Guid { get; }
        string EditorGroup { get; }
    }

    public interface IStateName
    {
        string Name { get; }
        string Category { get; }
    }

    internal interface IMedia
    {
        string DisplayName { get; }
        Guid Guid { get; }
        bool IsBackgroundAudio { get; }
        bool IsSound { get; }
        bool IsVideo { get; }
    }

    /// <summary>
    /// Every shape is also an IMedia, so it carries a display name, a Guid and audio and video
    /// flags alongside its shape-specific members.
    /// </summary>
    internal interface IShape : IMedia
    {
        int ZOrder { get; }
        bool IsResult { get; }
        bool IsSlider { get; }
        bool IsInteraction { get; }
        bool IsMotionPath { get; }
        bool IsNonVisual { get; }
        Zaldaren.Design.IShape LegacyShape { get; }
        IEnumerable<IMotionPath> MotionPaths { get; }
        IEnumerable<IAnimation> Animations { get; }
        IEnumerable<IEmphasisAnimation> EmphasisAnimations { get; }
        Zaldaren.Design.ShapeGroup ShapeGroup { get; }
        ISlide Slide { get; }
        string Customtext { get; }
        string PluralTriggerDescription { get; }
        IEnumerable<string> StateNames { get; }
        bool SupportsMotionPathAnimation { get; }
        bool SupportsEmphasisAnimation { get; }
        bool CanHaveTriggers { get; }
        bool SupportsStates { get; }
        /// <summary>
        /// Parent has the same wrapper type, so shapes can sit under other shapes.
        /// </summary>
        IShape Parent { get; }
        Zaldaren.Design.Shapes.Controls.Dials.IDialData DialData { get; }
        IEnumerable<IStateName> GetAllStateNames();
        string GetDefaultTypeName();
        void AddStateIfNeeded(string stateName);
        IEmphasisAnimation AddEmphasisAnimation(Zaldaren.Design.Animations.ShapeEmphasisAnimation emphasisType);
        bool SupportsEvent(string eventId);
    }

    /// <summary>
    /// Unlike ISlide.FindShape, this returns the legacy Zaldaren.Design.IShape rather than the
    /// wrapper. BeginCache returns an IDisposable, so a caching scope can be held in a using block.
    /// </summary>
    internal interface IShapeLookup
    {
        Zaldaren.Design.IShape FindShape(Guid shapeGuid);
        IDisposable BeginCache();
    }

    /// <summary>
    /// Time is a double; the seek publisher rounds it to an integer timeline position without
    /// scaling.
    /// </summary>
    internal interface ITimelineCuePoint
    {
        int Id { get; }
        double Time { get; }
    }

    internal interface ISlide : Zaldaren.Design.IHasRole
    {
        string DisplayName { get; }
        string SelfReferenceBlockText { get; }
        Guid Guid { get; }
        string Name { get; }
        IScene Scene { get; }
        IEnumerable<IShape> Shapes { get; }
        IEnumerable<IShape> SelectedShapes { get; }
        ISlide RootSlide { get; }
        IEnumerable<ISlide> SubSlides { get; }
        IEnumerable<ITimelineCuePoint> TimelineCuePoints { get; }
        Zaldaren.Model.Player.INavigationConfiguration NavigationConfiguration { get; }
        Guid FirstEnabledPlayerButtonGuid { get; }
        bool IsLayer { get; }
        /// <summary>
        /// The seek publisher treats a null LegacySlide as an invalid target and publishes nothing.
        /// </summary>
        Zaldaren.Design.ISlideBase LegacySlide { get; }
        string SelfReferenceOptionText { get; }
        TimeSpan Duration { get; }
        IShape FindShape(Guid shapeGuid);
        /// <summary>
        /// Follows the same IDisposable scope pattern as IShapeLookup.BeginCache, and FindShape
        /// here returns the wrapper IShape.
        /// </summary>
        IDisposable BeginShapeCache();
    }

    internal interface IScene
    {
        string DisplayName { get; }
        Guid Guid { get; }
        IEnumerable<ISlide> Slides { get; }
    }

    internal interface IProject
    {
        IEnumerable<IMedia> BackgroundPlaylists { get; }
        IEnumerable<IScene> Scenes { get; }
        IEnumerable<Zaldaren.Translation.ILanguage> Languages { get; }
        bool IsMultiLanguageProject { get; }
        ISlide FindSlideFromGuid(Guid guid);
    }

    internal interface ICurrentViewProvider
    {
        int CurrentView { get; }
        bool CurrentViewEnabled { get; }
    }
}
