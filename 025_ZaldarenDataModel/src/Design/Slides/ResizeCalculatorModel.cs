/*
 * Composite holding resize settings: a mode, a fill anchor and a version number as attributes. It
 * also has crop rectangle, current size and last size children, each fetched and replaced by type
 * through GetElement and SetElement.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Slides
{
    [ChildElementInfo(typeof(ResizeCalculatorCropRectangleModel))]
    [ChildElementInfo(typeof(ResizeCalculatorCurrentSizeModel))]
    [ChildElementInfo(typeof(ResizeCalculatorLastSizeModel))]

    [Schema("szCalc")]
    public sealed class ResizeCalculatorModel : ModelCompositeElement
    {
        [Schema("mode")]
        public EnumValue<ResizeMode> Mode { get; set; } = ResizeMode.Scale;

        [Schema("fillA")]
        public EnumValue<ResizeFillAnchor> FillAnchor { get; set; } = ResizeFillAnchor.TopLeft;

        /// <summary>
        /// Starts at 1 rather than 0; the int literal is cast explicitly to UInt64Value.
        /// </summary>
        [Schema("v")]
        public UInt64Value Version { get; set; } = (UInt64Value)1;

        public ResizeCalculatorCropRectangleModel CropRectangle { get => GetElement<ResizeCalculatorCropRectangleModel>(); set => SetElement(value); }

        public ResizeCalculatorCurrentSizeModel CurrentSize { get => GetElement<ResizeCalculatorCurrentSizeModel>(); set => SetElement(value); }

        public ResizeCalculatorLastSizeModel LastSize { get => GetElement<ResizeCalculatorLastSizeModel>(); set => SetElement(value); }

        protected override ModelElement CloneModel(bool deep) => CloneModel<ResizeCalculatorModel>(deep);
    }
}
