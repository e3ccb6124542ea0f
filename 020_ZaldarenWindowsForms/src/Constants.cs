/*
 * Shared enumerations and delegate types used across the forms controls. Several enums give their
 * members explicit numbers, which keeps stored values fixed even if members are reordered. Others
 * rely on implicit numbering from zero, so their values depend on declaration order. Some enums
 * are bit sets whose members combine with bitwise OR.
 */
using Zaldaren.Attributes;
using System;
using System.ComponentModel;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Values start at 1, so a default-initialised field of this type (0) matches no member.
    /// </summary>
    [LocalizableDescription(typeof(ZaldarenCultureCodeInfo))]
    public enum ZaldarenCultureCode
    {
        English = 1,
        French = 2,
        German = 3,
        Spanish = 4,
        Portuguese = 5,

        // Cultures that some panels size their captions for (Czech, Hebrew, Japanese);
        // ZaldarenCultureCodeInfo.CodeToEnum gives none of them, as the program's UI comes in the
        // five languages above.
        cs = 6,
        he = 7,
        ja = 8
    }

    /// <summary>
    /// Implicit values follow declaration order: Left is 0 and Bottom is 3.
    /// </summary>
    public enum BorderEffectEdge
    {
        Left,

        Top,

        Right,

        Bottom
    };

    /// <summary>
    /// Handler shape for color picker events, taking the sender and ColorPickerEventArgs.
    /// </summary>
    public delegate void ColorEventHandler(System.Object sender, ColorPickerEventArgs e);

    /// <summary>
    /// Each frame side is a distinct power of two, so sides combine with bitwise OR and are tested
    /// with AND; for example, Top|Left is 3.
    /// </summary>
    [Browsable(false)]
    [ToolboxItem(false)]
    public enum ColorItemFrame
    {
        /// <summary>
        /// No frame
        /// </summary>
        None = 0,

        /// <summary>
        /// Top frame
        /// </summary>
        Top = 1,

        /// <summary>
        /// Left frame
        /// </summary>
        Left = 2,

        /// <summary>
        /// Right frame
        /// </summary>
        Right = 4,

        /// <summary>
        /// Bottom frame
        /// </summary>
        Bottom = 8,

        /// <summary>
        /// All is the OR of the four sides: 1|2|4|8 = 15.
        /// </summary>
        All = Top | Left | Right | Bottom,
    }

    /// <summary>
    /// Event handler delegates that pair a sender with an event-specific argument type.
    /// </summary>
    public delegate void ColorPickerColorEventHandler(object sender, ColorPickerColorEventArgs e);
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public delegate void ContextMenuRequestedEventHandler(object sender, ContextMenuEventArgs e);
    public delegate void CustomEventHandler(object sender, CustomEventArgs e);
    /// <summary>
    /// Each override is a single bit, so several can be set at once; for example, bold with italic
    /// is 0x20|0x80 = 0xA0, and "none" (0) means no override bit is set.
    /// </summary>
    public enum FormattedRichTextOverrides
    {
        none = 0,
        fontname = 0x1,
        size = 0x2,
        color = 0x4,
        alignment = 0x8,
        bold = 0x20,
        underline = 0x40,
        italic = 0x80
    }

    /// <summary>
    /// No explicit values are given, so each member's number is its position counted from zero:
    /// Arabic is 0 and English is 6. Inserting or reordering members shifts the numbers of every
    /// member after that point.
    /// </summary>
    public enum FrameCultureCodesV1
    {
        Arabic,
        ChineseSimplified,
        ChineseTraditional,
        Czech,
        Danish,
        Dutch,
        English,
        Finnish,
        French,
        FrenchCanadian,
        German,
        Greek,
        Hebrew,
        Hindi,
        Hungarian,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Norwegian,
        Polish,
        Portuguese,
        PortuguesePortugal,
        Romanian,
        Russian,
        Serbian,
        Spanish,
        Swedish,
        Turkish,
        Vietnamese,
        Afrikaans,
        Amharic,
        Azerbaijani,
        Bulgarian,
        Bangla,
        Bosnian,
        Catalan,
        Welsh,
        PersianAfghanistan,
        SpanishMexico,
        Estonian,
        Persian,
        Filipino,
        Irish,
        Gujarati,
        Hausa,
        Croatian,
        HaitianCreole,
        Armenian,
        Icelandic,
        Georgian,
        Kazakh,
        Kannada,
        Lithuanian,
        Latvian,
        Macedonian,
        Malayalam,
        Mongolian,
        Marathi,
        Malay,
        Maltese,
        Punjabi,
        Pashto,
        Sinhala,
        Slovak,
        Slovenian,
        Somali,
        Albanian,
        Kiswahili,
        Tamil,
        Telugu,
        Thai,
        Ukrainian,
        Urdu,
        Uzbek,
        Khmer,
        Luxembourgish,
        Lao,
        Maori,
        Burmese,
        Nepali,
        Nyanja,
        Samoan,
        Tetum,
        Tigrinya
    }

    /// <summary>
    /// Explicit values 0 to 4 keep each mode's number fixed regardless of member order.
    /// </summary>
    public enum GradientMode
    {
        Vertical = 0,

        VerticalCenter = 1,

        Horizontal = 2,

        HorizontalCenter = 3,

        Diagonal = 4,
    }

    public enum GridListColumnWidthType
    {
        Fixed,

        Stretch,

        Auto
    }

    /// <summary>
    /// Implicit values: Fixed is 0 and Unlimited is 1.
    /// </summary>
    public enum GridListDisplayCount
    {
        Fixed,

        Unlimited
    }

    public enum GridListItemBackgroundStyle
    {
        Normal,

        Header,
    }

    /// <summary>
    /// Implicit numbering from 0: Text is 0, and PlainText, the last member, is 13.
    /// </summary>
    public enum GridListItemDisplayType
    {
        Text,

        Checkbox,

        Radio,

        Richtext,

        RichtextPreserved,

        EditableText,

        EditableRichtext,

        Combo,

        Spinner,

        Hyperlink,

        ImageButton,

        TextWithLinks,

        Custom,

        PlainText
    }

    public enum GridListItemEvent
    {
        CheckedChanged,

        ButtonClicked,

        ValueChanged,

        LinkClicked,
    }

    public enum GridListNumberingStyle
    {
        None,
        Alpha,
        Numeric
    }

    public enum GroupBoxStyle
    {
        Normal,

        Enhanced
    }
    
    /// <summary>
    /// Every entry, None included, is its own bit, so a set of disallowed combinations is built
    /// with OR. Combined modifiers have their own bits: ShiftCtrl is 16, not Shift|Ctrl (6).
    /// </summary>
    [Flags]
    public enum HotKeyInvalidKeys
    {
        None = 1,
        Shift = 2,
        Ctrl = 4,
        Alt = 8,
        ShiftCtrl = 16,
        ShiftAlt = 32,
        CtrlAlt = 64,
        ShiftCtrlAlt = 128
    }
    /// <summary>
    /// Here None is 0 and each modifier is one bit, so modifiers combine by OR: Shift+Ctrl is 1|2 =
    /// 3, and Shift+Ctrl+Alt is 7.
    /// </summary>
    [Flags]
    public enum HotKeyModifiers
    {
        None,
        Shift = 1,
        Ctrl = 2,
        Alt = 4,
        Extended = 8
    }
}
