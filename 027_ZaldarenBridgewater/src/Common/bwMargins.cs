/*
 * Layout constants for form controls, drag-and-drop items, expanding labels and windows, held as
 * static fields on a class whose instances carry no state.
 */
namespace Zaldaren.Bridgewater.Common
{
    public sealed class bwMargins : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwMargins() : base() {}

        /// <summary>
        /// These fields are static but neither const nor readonly, so an assignment anywhere
        /// changes the value for every reader in the process.
        /// </summary>
        public static int RADIO_WIDTH = 13;
        public static int RADIO_MARGIN_LEFT = 15;
        public static int RADIO_MARGIN_RIGHT = 0;
        public static int RADIO_MARGIN_TOP = 0;
        public static int RADIO_MARGIN_BOTTOM = 0;
        public static int RADIO_ALIGN_ADJUST = 20;

        /// <summary>
        /// The checkbox values mirror the radio ones except the width, 12 against 13.
        /// </summary>
        public static int CHECKBOX_WIDTH = 12;
        public static int CHECKBOX_MARGIN_LEFT = 15;
        public static int CHECKBOX_MARGIN_RIGHT = 0;
        public static int CHECKBOX_MARGIN_TOP = 0;
        public static int CHECKBOX_MARGIN_BOTTOM = 0;
        public static int CHECKBOX_ALIGN_ADJUST = 20;

        /// <summary>
        /// Outer drop-list margins, followed by separate per-item values.
        /// </summary>
        public static int DROPLIST_MARGIN_LEFT = 15;
        public static int DROPLIST_MARGIN_RIGHT = 15;
        public static int DROPLIST_MARGIN_TOP = 5;
        public static int DROPLIST_MARGIN_BOTTOM = 5;
        public static int DROPLIST_ITEM_MARGIN_LEFT = 2;
        public static int DROPLIST_ITEM_MARGIN_RIGHT = 2;
        public static int DROPLIST_ITEM_MARGIN_TOP = 5;
        public static int DROPLIST_ITEM_MARGIN_BOTTOM = 0;

        /// <summary>
        /// Match drag and drop margins are mirror images: drag uses 20 left and 10 right, while
        /// drop uses 10 left and 20 right.
        /// </summary>
        public static int MATCH_DRAG_MARGIN_LEFT = 20;
        public static int MATCH_DRAG_MARGIN_RIGHT = 10;
        public static int MATCH_DRAG_MARGIN_TOP = 2;
        public static int MATCH_DRAG_MARGIN_BOTTOM = 2;

        public static int MATCH_DROP_MARGIN_LEFT = 10;
        public static int MATCH_DROP_MARGIN_RIGHT = 20;
        public static int MATCH_DROP_MARGIN_TOP = 2;
        public static int MATCH_DROP_MARGIN_BOTTOM = 2;

        public static int WORD_DRAG_MARGIN_LEFT = 10;
        public static int WORD_DRAG_MARGIN_RIGHT = 10;
        public static int WORD_DRAG_MARGIN_TOP = 2;
        public static int WORD_DRAG_MARGIN_BOTTOM = 2;
        /// <summary>
        /// Word drag, word drop and sequence items share the same 10, 10, 2 and 2 margins and a -6
        /// height adjustment, the only negative values in the class.
        /// </summary>
        public static int WORD_DRAG_HEIGHT_ADJUST = -6;

        public static int WORD_DROP_MARGIN_LEFT = 10;
        public static int WORD_DROP_MARGIN_RIGHT = 10;
        public static int WORD_DROP_MARGIN_TOP = 2;
        public static int WORD_DROP_MARGIN_BOTTOM = 2;
        public static int WORD_DROP_HEIGHT_ADJUST = -6;

        public static int SEQUENCE_ITEM_MARGIN_LEFT = 10;
        public static int SEQUENCE_ITEM_MARGIN_RIGHT = 10;
        public static int SEQUENCE_ITEM_MARGIN_TOP = 2;
        public static int SEQUENCE_ITEM_MARGIN_BOTTOM = 2;
        public static int SEQUENCE_ITEM_HEIGHT_ADJUST = -6;

        /// <summary>
        /// Expanding labels use 5 on every side plus a fixed title height of 24.
        /// </summary>
        public static int EXPANDING_LABEL_MARGIN_LEFT = 5;
        public static int EXPANDING_LABEL_MARGIN_RIGHT = 5;
        public static int EXPANDING_LABEL_MARGIN_TOP = 5;
        public static int EXPANDING_LABEL_MARGIN_BOTTOM = 5;
        public static int EXPANDING_LABEL_MARGIN_TOP_CONTENT = 5;
        public static int EXPANDING_LABEL_MARGIN_MEDIA = 5;
        public static int EXPANDING_LABEL_TITLE_HEIGHT = 24;

        /// <summary>
        /// Window values are a caption height of 54, 16 on each side and a scroll bar width of 23.
        /// </summary>
        public static int WINDOW_CAPTION_HEIGHT = 54;
        public static int WINDOW_MARGIN_LEFT = 16;
        public static int WINDOW_MARGIN_TOP = 16;
        public static int WINDOW_MARGIN_RIGHT = 16;
        public static int WINDOW_MARGIN_BOTTOM = 16;
        public static int SCROLL_BAR_WIDTH = 23;
    }
}
