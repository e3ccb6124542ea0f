/*
 * Builds transition objects from a SlideTransition value or from a saved XML element.
 * TransitionCreator is a static front that lazily creates one TransitionFactory and forwards every
 * call to it. TransitionFactory maps each enum value, or each element local name, to a concrete
 * transition class. The five shape values all produce ShapeTransition with a different ShapeType,
 * while XML reading has a single ShapeTransition branch. Values or names without a branch throw
 * NotImplementedException.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Transitions;

public static class TransitionCreator
{
    /// <summary>
    /// Null until the Factory property is first read.
    /// </summary>
    private static ITransitionFactory? factory;

    private static ITransitionFactory Factory => factory ??= new TransitionFactory();

    public static ITransition Empty => NoneTransition.Empty;

    public static IDirectionTransition CreateTransitionWithDirection(SlideTransition slideTransition, Enums.Direction direction)
    {
        return Factory.CreateTransitionWithDirection(slideTransition, direction);
    }

    public static T CreateTransition<T>(SlideTransition slideTransition) where T : class, ITransition
    {
        return Factory.CreateTransition<T>(slideTransition);
    }

    public static ITransition CreateTransition(SlideTransition slideTransition)
    {
        return Factory.CreateTransition(slideTransition);
    }
}

public sealed class TransitionFactory : ITransitionFactory
{
    /// <summary>
    /// Direction is set only after creation, so the value must map to a class that implements
    /// IDirectionTransition. For any other value the as-cast returns null, and setting Direction
    /// then throws NullReferenceException.
    /// </summary>
    public IDirectionTransition CreateTransitionWithDirection(SlideTransition slideTransition, Enums.Direction direction)
    {
        var transition = CreateTransition<IDirectionTransition>(slideTransition);
        transition.Direction = direction;
        return transition;
    }

    public T CreateTransition<T>(SlideTransition slideTransition) where T : class, ITransition
    {
        // Uses an as-cast, so a transition of the wrong type gives null rather than an
        // InvalidCastException.
        return CreateTransition(slideTransition) as T;
    }

    public ITransition CreateTransition(SlideTransition slideTransition)
    {
        // For example, ShapeDiamond yields a ShapeTransition with ShapeType Diamond. An enum value
        // with no branch here throws instead of returning a default.
        ITransition transition = slideTransition switch
        {
            SlideTransition.None => new NoneTransition(),
            SlideTransition.Morph => new MorphTransition(),
            SlideTransition.Fade => new FadeTransition(),
            SlideTransition.Cover => new CoverTransition(),
            SlideTransition.Uncover => new UncoverTransition(),
            SlideTransition.Newsflash => new NewsflashTransition(),
            SlideTransition.Push => new PushTransition(),
            SlideTransition.Dissolve => new DissolveTransition(),
            SlideTransition.Split => new SplitTransition(),
            SlideTransition.RandomBars => new RandomBarsTransition(),
            SlideTransition.ShapeCircle => new ShapeTransition { ShapeType = Enums.ShapeType.Circle },
            SlideTransition.ShapeDiamond => new ShapeTransition { ShapeType = Enums.ShapeType.Diamond },
            SlideTransition.ShapePlus => new ShapeTransition { ShapeType = Enums.ShapeType.Plus },
            SlideTransition.ShapeIn => new ShapeTransition { ShapeType = Enums.ShapeType.In },
            SlideTransition.ShapeOut => new ShapeTransition { ShapeType = Enums.ShapeType.Out },
            SlideTransition.Zoom => new ZoomTransition(),
            SlideTransition.Checkerboard => new CheckerboardTransition(),
            SlideTransition.Blinds => new BlindsTransition(),
            SlideTransition.Clock => new ClockTransition(),
            _ => throw new NotImplementedException()
        };
        return transition;
    }

    /// <summary>
    /// Selects by local name only, so the element's namespace plays no part, and the context
    /// argument is not passed to the constructors.
    /// </summary>
    public ITransition CreateTransition(XElement xelement, IXContext? context = null) 
    {
        ITransition transition = xelement.Name.LocalName switch
        {
            NoneTransition.LocalName => new NoneTransition(xelement),
            MorphTransition.LocalName => new MorphTransition(xelement),
            FadeTransition.LocalName => new FadeTransition(xelement),
            CoverTransition.LocalName => new CoverTransition(xelement),
            UncoverTransition.LocalName => new UncoverTransition(xelement),
            NewsflashTransition.LocalName => new NewsflashTransition(xelement),
            PushTransition.LocalName => new PushTransition(xelement),
            DissolveTransition.LocalName => new DissolveTransition(xelement),
            SplitTransition.LocalName => new SplitTransition(xelement),
            RandomBarsTransition.LocalName => new RandomBarsTransition(xelement),
            ShapeTransition.LocalName => new ShapeTransition(xelement),
            ZoomTransition.LocalName => new ZoomTransition(xelement),
            CheckerboardTransition.LocalName => new CheckerboardTransition(xelement),
            BlindsTransition.LocalName => new BlindsTransition(xelement),
            ClockTransition.LocalName => new ClockTransition(xelement),
            _ => throw new NotImplementedException()
        };
        return transition;
    }
}
