/*
 * Declares the character shape model: a picture shape whose configuration can be rendered to a
 * stream, cloned, compared, written to XML and reset, with illustrated and photographic variants.
 * A shape factory supplies a bounds calculator, state names per character type and a configuration
 * factory. That configuration factory builds configurations from XML, from an existing
 * configuration, or from explicit ids and settings. Shape and configuration reference each other,
 * and SetCharacterShape rebinds a configuration to another shape.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Design.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Zaldaren.Design.Characters
{
    public interface ICharacterShape : IPictureShape, IShapeInitializesFromAsset
    {
        string SlideName { get; }
        
        ICharacterShapeConfiguration Configuration { get; }
        IEnumerable<ICharacterShapeState> States { get; }
        bool IsFlipped { get; }

        void BeginUpdate();
        void EndUpdate();
        void UpdateImage();
        void UpdateName();
        void ChangeConfiguration(ICharacterConfiguration newConfiguration);
    }

    public interface ICharacterShapeConfiguration
        : ICharacterConfiguration,
            ICloneable,
            IEquatable<ICharacterShapeConfiguration>,
            IXElementCreator
    {
        string Name { get; }
        bool Publish3X { get; }

        Stream Render();
        void Reset();
        void SetCharacterShape(ICharacterShape newCharacterShape);
    }

    public interface IIllustratedCharacterShapeConfiguration
        : ICharacterShapeConfiguration, 
            IIllustratedCharacterConfiguration
    {
        void SetCharacterId(string characterId);
        void SetCharacterName(string name);
        void SetExpression(IllustratedCharacterExpression expression);
        void SetPose(IllustratedCharacterPose pose);
        void SetPerspective(IllustratedCharacterPerspective perspective);
        void CopyIllustratedProperties(IIllustratedCharacterShapeConfiguration illustratedCharacterShapeConfiguration);
    }

    public interface IPhotographicCharacterShapeConfiguration 
        : ICharacterShapeConfiguration,
            IPhotographicCharacterConfiguration
    {
        CropType? LegacyCropType { get; }

        /// <summary>
        /// Takes the pose as a plain string, whereas the illustrated variant takes an
        /// IllustratedCharacterPose value.
        /// </summary>
        void SetPose(string value);
        void ClearLegacyCrop();
    }

    public interface ICharacterShapeStateNames
    {
        /// <summary>
        /// Pairs one string with a sequence of state names in a Tuple, so callers read Item1 and
        /// Item2.
        /// </summary>
        Tuple<string, IEnumerable<IShapeStateName>> Names { get; }
    }

    public interface ICharacterShapeState : IShapeStateInfo
    {
        ICharacterShape ShapeOnState { get; }
    }

    public interface ICharacterShapeFactory
    {
        ICharacterShapeConfigurationFactory CharacterShapeConfigurationFactory { get; }

        ICharacterShapeBoundsCalculator CreateBoundsCalculator();
        ICharacterShapeStateNames CreateStateNames(CharacterType characterType);
    }

    public interface ICharacterShapeBoundsCalculator
    {
        /// <summary>
        /// Takes the new and old image sizes, the old crop and an offset, and returns the new crop
        /// rectangle.
        /// </summary>
        RectangleF CalculateCropRectangle(
            SizeF newImageSize,
            SizeF oldImageSize,
            RectangleF oldCropRectangle,
            PointF offset);

        /// <summary>
        /// Takes the old shape bounds, the new region-of-interest size and the old and new image
        /// bounds, and returns new shape bounds.
        /// </summary>
        RectangleF CalculateBounds(
            RectangleF oldBounds,
            SizeF newRegionOfInterestSize,
            RectangleF oldImageBounds,
            RectangleF newImageBounds);
    }

    public interface ICharacterShapeConfigurationFactory
    {
        ICharacterShapeConfiguration Create(ICharacterShape characterShape, IXDeserializationContext deserializationContext);

        ICharacterShapeConfiguration Create(
            ICharacterShape characterShape,
            ICharacterConfiguration characterConfiguration,
            CropType? legacyCropType = null);

        /// <summary>
        /// Pose is nullable here, although SetPose on the illustrated configuration takes a
        /// non-nullable pose.
        /// </summary>
        IIllustratedCharacterShapeConfiguration Create(
            ICharacterShape characterShape,
            string characterId,
            string characterName,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPose? pose,
            IllustratedCharacterPerspective perspective);

        /// <summary>
        /// Returns the photographic variant, and legacyCropType defaults to null as in the second
        /// overload.
        /// </summary>
        IPhotographicCharacterShapeConfiguration Create(
            ICharacterShape characterShape,
            string characterId,
            string characterName,
            string poseId,
            CropType? legacyCropType = null);
    }
}
