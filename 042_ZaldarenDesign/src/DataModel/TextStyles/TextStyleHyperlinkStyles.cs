/*
 * Groups three hyperlink style wrappers, each over its own child model of a
 * TextStyleHyperlinkStylesModel, and reports the group as modified when any child is.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.TextStyles
{
    [Serializable]
    public sealed class TextStyleHyperlinkStyles : ModelItem<TextStyleHyperlinkStylesModel>, ITextStyleHyperlinkStyles, IXElementCreator, IHistoryData
    {
        #region Properties

        public ITextStyleHyperlinkStyle Hover { get; }

        public ITextStyleHyperlinkStyle Active { get; }

        public ITextStyleHyperlinkStyle Visited { get; }

        public bool IsModified => Hover.IsModified || Active.IsModified || Visited.IsModified;

        #endregion

        #region Constructor

        public TextStyleHyperlinkStyles(TextStyleHyperlinkStylesModel model) : base(model)
        {
            // The style type passed here, not the property name, selects the defaults and fallback
            // rules: Hover is built as a Normal style and Active as a Hover style. Construction
            // sets each decoration default, which can mark a child as modified.
            Hover = new TextStyleHyperlinkStyle<HoverTextStyleHyperlinkStyleModel>(Model.HoverStyle, TextStyleHyperlinkStyleType.Normal);
            Active = new TextStyleHyperlinkStyle<ActiveTextStyleHyperlinkStyleModel>(Model.ActiveStyle, TextStyleHyperlinkStyleType.Hover);
            Visited = new TextStyleHyperlinkStyle<VisitedTextStyleHyperlinkStyleModel>(Model.VisitedStyle, TextStyleHyperlinkStyleType.Visited);
        }

        public TextStyleHyperlinkStyles(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Implementation of IHistoryData

        /// <summary>
        /// History snapshots cover the whole group through its serialization data.
        /// </summary>
        public IHistoryState Save() => Zaldaren.History.HistoryState.FromISerializable(this);

        public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

        #endregion
    }
}
