/*
 * Holds a ribbon palette of many colors and two drawing flags, each exposed as a read/write
 * property whose setter stores the value and then raises ColorsChanged through OnColorsChanged.
 * Listeners therefore receive one notification per assignment. A renderer is attached through the
 * internal SetRenderer, which stores it and then calls the overridable OnRendererChanged hook.
 * Concrete subclasses must supply DrawNormalTabHighlight and DrawClientPanelBackground.
 * DrawStatusBarSeparator is a default routine built from the SeparatorDark and SeparatorLight
 * values.
 */
using System;
using System.Drawing;

namespace Zaldaren.Ribbon.Rendering
{
    public abstract class Office2007ColorTable
    {
        /// <summary>
        /// Stays null until SetRenderer assigns it, and SetRenderer is the only code that writes
        /// it. Code that reads Renderer before attachment gets null.
        /// </summary>
        private RibbonRenderer renderer;

        /// <summary>
        /// All color fields start as default(Color), which is Color.Empty, and this class never
        /// assigns them. A subclass or caller must set each one through its property before any
        /// drawing reads it.
        /// </summary>
        private Color ribbonBackground;
        private Color ribbonTabStripBackground;
        private Color ribbonTabStripNormalTabText;
        private Color ribbonTabStripSelectedTabText;
        /// <summary>
        /// Selected-tab colors come as an edge, two numbered center values and a padding value.
        /// Each has its own property, so changing one does not touch the others.
        /// </summary>
        private Color ribbonTabStripSelectedTabEdge;
        private Color ribbonTabStripSelectedTabCenter1;
        private Color ribbonTabStripSelectedTabCenter2;
        private Color ribbonTabStripSelectedTabPadding;
        private Color ribbonTabStripNormalTabHighlightEdge;
        private Color ribbonTabBackground;
        private Color ribbonTabEdge;
        private Color ribbonChunkDarkEdge1;
        private Color ribbonChunkDarkEdge2;
        private Color ribbonChunkHighlightEdge;
        private Color ribbonChunkTextArea1;
        private Color ribbonChunkTextArea2;
        private Color ribbonChunkTextAreaHighlight1;
        private Color ribbonChunkTextAreaHighlight2;
        private Color ribbonChunkText;
        private Color ribbonChunkPushed;
        /// <summary>
        /// These three button-strip fields are reachable only through the ButtonGroupBackground,
        /// ButtonGroupEdge1 and ButtonGroupEdge2 properties. Search for those names, not the field
        /// names, when tracing their use.
        /// </summary>
        private Color ribbonButtonStripBackground;
        private Color ribbonButtonStripEdge1;
        private Color ribbonButtonStripEdge2;
        private Color ribbonText;
        private Color ribbonDisabledText;
        /// <summary>
        /// The popup's disabled-text color is kept apart from ribbonDisabledText, so the two can
        /// differ.
        /// </summary>
        private Color popupDisabledText;
        private Color ribbonArrow;
        private Color scrollButtonBackground;
        private Color scrollButtonDisabledBackground;
        private Color ribbonComboBorder;
        private Color ribbonComboButton;
        private Color ribbonComboBackground;
        private Color popupBackground;
        private Color menuMargin;
        private Color menuSeparator;
        private Color popupBorder;
        private Color popupHeading;
        private Color popupText;
        private Color scrollBarBackground;
        private Color scrollBarWidgetBorder;
        private Color scrollBarWidgetGlass;
        private Color scrollBarHighlightColor;
        private Color statusBarOuterBorder;
        private Color statusBarInnerBorder;
        private Color statusBarBackground1;
        private Color statusBarBackground2;
        private Color statusBarText;
        private Color statusBarExtendedBackground1;
        private Color statusBarExtendedBackground2;

        /// <summary>
        /// The information trio has separate border, background and text values, each exposed by
        /// its own property.
        /// </summary>
        private Color informationBorder;
        private Color informationBackground;
        private Color informationText;

        /// <summary>
        /// The highlight border and shine values are set independently of highlightColor; nothing
        /// here derives one from another.
        /// </summary>
        private Color highlightColor;
        private Color highlightBorderColor;
        private Color highlightShineColor;

        private Color pushedColor;

        /// <summary>
        /// Unlike the colors, these two flags start as true through their initializers, so a fresh
        /// table has shines and rounded highlights switched on until someone clears them.
        /// </summary>
        private bool enableShines = true;
        private bool roundedHighlights = true;

        private Color popupResizeGripper;

        private Color qatBackground;
        private Color qatForeground;

        /// <summary>
        /// Title-bar colors come in active and inactive pairs, with dark and light background
        /// values for each state. Both members of a pair must be set for the two states to look
        /// distinct.
        /// </summary>
        private Color activeTitleBarBackgroundDark;
        private Color inactiveTitleBarBackgroundDark;
        private Color activeTitleBarBackgroundLight;
        private Color inactiveTitleBarBackgroundLight;
        private Color activeTitleBarBorder;
        private Color inactiveTitleBarBorder;
        private Color titleBarText;
        private Color titleBarApplicationText;
        private Color inactiveTitleBarText;
        private Color titleBarToolBarBackground;
        private Color titleBarToolBarBorder1;
        private Color titleBarToolBarBorder2;

        /// <summary>
        /// Has no numbered partner field; its public name is ApplicationButtonBackground, without
        /// the trailing 1.
        /// </summary>
        private Color applicationButtonBackground1;
        private Color applicationButtonBorder;

        private Color activeWindowFrameBackground;
        private Color inactiveWindowFrameBackground;
        private Color activeWindowFrameBorder;
        private Color inactiveWindowFrameBorder;

        /// <summary>
        /// Only systemGlyphHighlight lacks a number; the two numbered glyph values are independent
        /// fields.
        /// </summary>
        private Color systemGlyph1;
        private Color systemGlyph2;
        private Color systemGlyphHighlight;
        private Color systemButtonBorder;
        private Color systemButtonHighlight;
        private Color systemButtonBackground;
        private Color systemButtonPushed;

        private Color galleryBackground;

        private Color applicationPopupBackground1;
        private Color applicationPopupBorder;
        private Color applicationPopupBackground2;

        private Color checkboxBackground;
        private Color checkboxBorder;
        private Color checkboxHotBorder;

        private Color toolbarBackground1;
        private Color toolbarBackground2;
        private Color toolbarBackground3;

        private Color toolbarChevron1;
        private Color toolbarChevron2;

        /// <summary>
        /// DrawStatusBarSeparator reads this pair. The dark value paints the left line and the
        /// light value the line one pixel to its right.
        /// </summary>
        private Color separatorLight;
        private Color separatorDark;

        private Color statusBarGripper;
        private Color statusBarGripperHighlight;

        /// <summary>
        /// Raised after every property assignment, including the two bool flags, with this table as
        /// sender and EventArgs.Empty. Subscribers cannot tell from the arguments which value
        /// changed.
        /// </summary>
        public event EventHandler ColorsChanged;

        /// <summary>
        /// Virtual, so a subclass can intercept or batch notifications. The null-conditional call
        /// does nothing when there are no subscribers. Handlers run synchronously on the assigning
        /// thread, and an exception they throw reaches the property setter's caller.
        /// </summary>
        protected virtual void OnColorsChanged(EventArgs e)
        {
            ColorsChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Every property below follows the same pattern: the getter returns the field, and the
        /// setter stores the value and then notifies. There is no equality check, so assigning the
        /// current value still raises ColorsChanged. Setting ten properties in a row raises ten
        /// events.
        /// </summary>
        public Color StatusBarGripperHighlight
        {
            get { return statusBarGripperHighlight; }
            set
            {
                // Storing before notifying means a handler that reads this property sees the new
                // value. If a handler throws, the new value is already kept.
                statusBarGripperHighlight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Set independently of StatusBarGripperHighlight; changing one does not update the other.
        /// </summary>
        public Color StatusBarGripper
        {
            get { return statusBarGripper; }
            set
            {
                statusBarGripper = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// DrawStatusBarSeparator reads this through the property, not the field. A subclass
        /// drawing code that calls the base routine picks up a new value on its next draw.
        /// </summary>
        public Color SeparatorDark
        {
            get { return separatorDark; }
            set
            {
                separatorDark = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Drawn one pixel to the right of the SeparatorDark line by DrawStatusBarSeparator.
        /// </summary>
        public Color SeparatorLight
        {
            get { return separatorLight; }
            set
            {
                separatorLight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The two chevron values are separate. Each assignment raises its own ColorsChanged, so
        /// setting both fires the event twice.
        /// </summary>
        public Color ToolBarChevron2
        {
            get { return toolbarChevron2; }
            set
            {
                toolbarChevron2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ToolBarChevron1
        {
            get { return toolbarChevron1; }
            set
            {
                toolbarChevron1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The three toolbar backgrounds are numbered, but nothing in this class combines or orders
        /// them. Each is stored as given.
        /// </summary>
        public Color ToolBarBackground1
        {
            get { return toolbarBackground1; }
            set
            {
                toolbarBackground1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ToolBarBackground2
        {
            get { return toolbarBackground2; }
            set
            {
                toolbarBackground2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ToolBarBackground3
        {
            get { return toolbarBackground3; }
            set
            {
                toolbarBackground3 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The hot border is kept apart from CheckBoxBorder, so setting one leaves the other at its
        /// current value.
        /// </summary>
        public Color CheckBoxHotBorder
        {
            get { return checkboxHotBorder; }
            set
            {
                checkboxHotBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color CheckBoxBorder
        {
            get { return checkboxBorder; }
            set
            {
                checkboxBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color CheckBoxBackground
        {
            get { return checkboxBackground; }
            set
            {
                checkboxBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Not a color, but its setter still raises ColorsChanged. Listeners that repaint on that
        /// event also react to this shape flag. Starts true.
        /// </summary>
        public bool RoundedHighlights
        {
            get { return roundedHighlights; }
            set
            {
                roundedHighlights = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts true through the field initializer; its setter notifies like the color
        /// properties.
        /// </summary>
        public bool EnableShines
        {
            get { return enableShines; }
            set
            {
                enableShines = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The pushed, background, highlight and border values for system buttons are four
        /// independent properties.
        /// </summary>
        public Color SystemButtonPushed
        {
            get { return systemButtonPushed; }
            set
            {
                systemButtonPushed = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemButtonBackground
        {
            get { return systemButtonBackground; }
            set
            {
                systemButtonBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemButtonHighlight
        {
            get { return systemButtonHighlight; }
            set
            {
                systemButtonHighlight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemButtonBorder
        {
            get { return systemButtonBorder; }
            set
            {
                systemButtonBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Property order here differs from field order. That has no effect, since each property
        /// reads and writes only its own field.
        /// </summary>
        public Color ApplicationPopupBackground2
        {
            get { return applicationPopupBackground2; }
            set
            {
                applicationPopupBackground2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ApplicationPopupBorder
        {
            get { return applicationPopupBorder; }
            set
            {
                applicationPopupBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ApplicationPopupBackground1
        {
            get { return applicationPopupBackground1; }
            set
            {
                applicationPopupBackground1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color GalleryBackground
        {
            get { return galleryBackground; }
            set
            {
                galleryBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemGlyphHighlight
        {
            get { return systemGlyphHighlight; }
            set
            {
                systemGlyphHighlight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemGlyph1
        {
            get { return systemGlyph1; }
            set
            {
                systemGlyph1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color SystemGlyph2
        {
            get { return systemGlyph2; }
            set
            {
                systemGlyph2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A general pushed-state color, kept apart from RibbonChunkPushed and SystemButtonPushed.
        /// </summary>
        public Color PushedColor
        {
            get { return pushedColor; }
            set
            {
                pushedColor = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Window-frame values come in active and inactive pairs for both background and border.
        /// </summary>
        public Color InactiveWindowFrameBackground
        {
            get { return inactiveWindowFrameBackground; }
            set
            {
                inactiveWindowFrameBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ActiveWindowFrameBackground
        {
            get { return activeWindowFrameBackground; }
            set
            {
                activeWindowFrameBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InactiveWindowFrameBorder
        {
            get { return inactiveWindowFrameBorder; }
            set
            {
                inactiveWindowFrameBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ActiveWindowFrameBorder
        {
            get { return activeWindowFrameBorder; }
            set
            {
                activeWindowFrameBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ApplicationButtonBorder
        {
            get { return applicationButtonBorder; }
            set
            {
                applicationButtonBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads and writes the field applicationButtonBackground1. The public name drops the
        /// numeric suffix.
        /// </summary>
        public Color ApplicationButtonBackground
        {
            get { return applicationButtonBackground1; }
            set
            {
                applicationButtonBackground1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The two title-bar toolbar border values are stored independently of
        /// TitleBarToolBarBackground.
        /// </summary>
        public Color TitleBarToolBarBorder2
        {
            get { return titleBarToolBarBorder2; }
            set
            {
                titleBarToolBarBorder2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color TitleBarToolBarBorder1
        {
            get { return titleBarToolBarBorder1; }
            set
            {
                titleBarToolBarBorder1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color TitleBarToolBarBackground
        {
            get { return titleBarToolBarBackground; }
            set
            {
                titleBarToolBarBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The dark and light backgrounds for the active state are separate setters, so setting
        /// both raises ColorsChanged twice.
        /// </summary>
        public Color ActiveTitleBarBackgroundDark
        {
            get { return activeTitleBarBackgroundDark; }
            set
            {
                activeTitleBarBackgroundDark = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ActiveTitleBarBackgroundLight
        {
            get { return activeTitleBarBackgroundLight; }
            set
            {
                activeTitleBarBackgroundLight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InactiveTitleBarBackgroundDark
        {
            get { return inactiveTitleBarBackgroundDark; }
            set
            {
                inactiveTitleBarBackgroundDark = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InactiveTitleBarBackgroundLight
        {
            get { return inactiveTitleBarBackgroundLight; }
            set
            {
                inactiveTitleBarBackgroundLight = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InactiveTitleBarBorder
        {
            get { return inactiveTitleBarBorder; }
            set
            {
                inactiveTitleBarBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ActiveTitleBarBorder
        {
            get { return activeTitleBarBorder; }
            set
            {
                activeTitleBarBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Inactive title text is separate from TitleBarText and TitleBarApplicationText; all three
        /// must be set for full coverage.
        /// </summary>
        public Color InactiveTitleBarText
        {
            get { return inactiveTitleBarText; }
            set
            {
                inactiveTitleBarText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color TitleBarText
        {
            get { return titleBarText; }
            set
            {
                titleBarText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color TitleBarApplicationText
        {
            get { return titleBarApplicationText; }
            set
            {
                titleBarApplicationText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The quick-access values have their own foreground and background, apart from the ribbon
        /// text colors.
        /// </summary>
        public Color QatForeground
        {
            get { return qatForeground; }
            set
            {
                qatForeground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color QatBackground
        {
            get { return qatBackground; }
            set
            {
                qatBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color PopupResizeGripper
        {
            get { return popupResizeGripper; }
            set
            {
                popupResizeGripper = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color PopupText
        {
            get { return popupText; }
            set
            {
                popupText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color PopupHeading
        {
            get { return popupHeading; }
            set
            {
                popupHeading = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonComboBackground
        {
            get { return ribbonComboBackground; }
            set
            {
                ribbonComboBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shares the store-then-notify pattern; the related shine and border colors follow as
        /// separate properties.
        /// </summary>
        public Color HighlightColor
        {
            get { return highlightColor; }
            set
            {
                highlightColor = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color HighlightShineColor
        {
            get { return highlightShineColor; }
            set
            {
                highlightShineColor = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color HighlightBorderColor
        {
            get { return highlightBorderColor; }
            set
            {
                highlightBorderColor = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The extended status bar backgrounds are a second numbered pair, separate from
        /// StatusBarBackground1 and StatusBarBackground2.
        /// </summary>
        public Color StatusBarExtendedBackground1
        {
            get { return statusBarExtendedBackground1; }
            set
            {
                statusBarExtendedBackground1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color StatusBarExtendedBackground2
        {
            get { return statusBarExtendedBackground2; }
            set
            {
                statusBarExtendedBackground2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InformationText
        {
            get { return informationText; }
            set
            {
                informationText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InformationBackground
        {
            get { return informationBackground; }
            set
            {
                informationBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color InformationBorder
        {
            get { return informationBorder; }
            set
            {
                informationBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color StatusBarText
        {
            get { return statusBarText; }
            set
            {
                statusBarText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color StatusBarBackground1
        {
            get { return statusBarBackground1; }
            set
            {
                statusBarBackground1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color StatusBarBackground2
        {
            get { return statusBarBackground2; }
            set
            {
                statusBarBackground2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The outer and inner status bar borders are independent values.
        /// </summary>
        public Color StatusBarOuterBorder
        {
            get { return statusBarOuterBorder; }
            set
            {
                statusBarOuterBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color StatusBarInnerBorder
        {
            get { return statusBarInnerBorder; }
            set
            {
                statusBarInnerBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The scroll-bar values split into background, widget border, widget glass and highlight,
        /// each with its own notification.
        /// </summary>
        public Color ScrollBarHighlightColor
        {
            get { return scrollBarHighlightColor; }
            set
            {
                scrollBarHighlightColor = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ScrollBarWidgetGlass
        {
            get { return scrollBarWidgetGlass; }
            set
            {
                scrollBarWidgetGlass = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ScrollBarWidgetBorder
        {
            get { return scrollBarWidgetBorder; }
            set
            {
                scrollBarWidgetBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ScrollBarBackground
        {
            get { return scrollBarBackground; }
            set
            {
                scrollBarBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ScrollButtonDisabledBackground
        {
            get { return scrollButtonDisabledBackground; }
            set
            {
                scrollButtonDisabledBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color ScrollButtonBackground
        {
            get { return scrollButtonBackground; }
            set
            {
                scrollButtonBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The popup border, background, text and heading are separate properties scattered through
        /// this class.
        /// </summary>
        public Color PopupBorder
        {
            get { return popupBorder; }
            set
            {
                popupBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color MenuSeparator
        {
            get { return menuSeparator; }
            set
            {
                menuSeparator = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color MenuMargin
        {
            get { return menuMargin; }
            set
            {
                menuMargin = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color PopupBackground
        {
            get { return popupBackground; }
            set
            {
                popupBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonArrow
        {
            get { return ribbonArrow; }
            set
            {
                ribbonArrow = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonComboButton
        {
            get { return ribbonComboButton; }
            set
            {
                ribbonComboButton = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonComboBorder
        {
            get { return ribbonComboBorder; }
            set
            {
                ribbonComboBorder = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color PopupDisabledText
        {
            get { return popupDisabledText; }
            set
            {
                popupDisabledText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ribbon and popup disabled text are distinct properties, so disabled items can differ
        /// between the two surfaces.
        /// </summary>
        public Color RibbonDisabledText
        {
            get { return ribbonDisabledText; }
            set
            {
                ribbonDisabledText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonText
        {
            get { return ribbonText; }
            set
            {
                ribbonText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps to the field ribbonButtonStripEdge2, so the public name and the field name differ.
        /// </summary>
        public Color ButtonGroupEdge2
        {
            get { return ribbonButtonStripEdge2; }
            set
            {
                ribbonButtonStripEdge2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps to the field ribbonButtonStripEdge1.
        /// </summary>
        public Color ButtonGroupEdge1
        {
            get { return ribbonButtonStripEdge1; }
            set
            {
                ribbonButtonStripEdge1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps to the field ribbonButtonStripBackground.
        /// </summary>
        public Color ButtonGroupBackground
        {
            get { return ribbonButtonStripBackground; }
            set
            {
                ribbonButtonStripBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Chunk colors below cover edges, text areas, text-area highlights, text and pushed state,
        /// each set on its own.
        /// </summary>
        public Color RibbonChunkPushed
        {
            get { return ribbonChunkPushed; }
            set
            {
                ribbonChunkPushed = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkText
        {
            get { return ribbonChunkText; }
            set
            {
                ribbonChunkText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkTextAreaHighlight2
        {
            get { return ribbonChunkTextAreaHighlight2; }
            set
            {
                ribbonChunkTextAreaHighlight2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkTextAreaHighlight1
        {
            get { return ribbonChunkTextAreaHighlight1; }
            set
            {
                ribbonChunkTextAreaHighlight1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkTextArea2
        {
            get { return ribbonChunkTextArea2; }
            set
            {
                ribbonChunkTextArea2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkTextArea1
        {
            get { return ribbonChunkTextArea1; }
            set
            {
                ribbonChunkTextArea1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkHighlightEdge
        {
            get { return ribbonChunkHighlightEdge; }
            set
            {
                ribbonChunkHighlightEdge = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkDarkEdge2
        {
            get { return ribbonChunkDarkEdge2; }
            set
            {
                ribbonChunkDarkEdge2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonChunkDarkEdge1
        {
            get { return ribbonChunkDarkEdge1; }
            set
            {
                ribbonChunkDarkEdge1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabEdge
        {
            get { return ribbonTabEdge; }
            set
            {
                ribbonTabEdge = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabBackground
        {
            get { return ribbonTabBackground; }
            set
            {
                ribbonTabBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The base ribbon background has no link to RibbonTabBackground or
        /// RibbonTabStripBackground; each is set separately.
        /// </summary>
        public Color RibbonBackground
        {
            get { return ribbonBackground; }
            set
            {
                ribbonBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The normal-tab highlight edge color is separate from whatever a subclass paints in
        /// DrawNormalTabHighlight.
        /// </summary>
        public Color RibbonTabStripNormalTabHighlightEdge
        {
            get { return ribbonTabStripNormalTabHighlightEdge; }
            set
            {
                ribbonTabStripNormalTabHighlightEdge = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripSelectedTabPadding
        {
            get { return ribbonTabStripSelectedTabPadding; }
            set
            {
                ribbonTabStripSelectedTabPadding = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripSelectedTabCenter2
        {
            get { return ribbonTabStripSelectedTabCenter2; }
            set
            {
                ribbonTabStripSelectedTabCenter2 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripSelectedTabCenter1
        {
            get { return ribbonTabStripSelectedTabCenter1; }
            set
            {
                ribbonTabStripSelectedTabCenter1 = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripSelectedTabEdge
        {
            get { return ribbonTabStripSelectedTabEdge; }
            set
            {
                ribbonTabStripSelectedTabEdge = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripNormalTabText
        {
            get { return ribbonTabStripNormalTabText; }
            set
            {
                ribbonTabStripNormalTabText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        public Color RibbonTabStripSelectedTabText
        {
            get { return ribbonTabStripSelectedTabText; }
            set
            {
                ribbonTabStripSelectedTabText = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Last of the store-then-notify properties. Like the others, it notifies even when the
        /// assigned color is unchanged.
        /// </summary>
        public Color RibbonTabStripBackground
        {
            get { return ribbonTabStripBackground; }
            set
            {
                ribbonTabStripBackground = value;
                OnColorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Read-only to the public; only SetRenderer changes it. Returns null until a renderer is
        /// attached.
        /// </summary>
        public RibbonRenderer Renderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// Internal, so only code in the same assembly can attach a renderer. The argument is
        /// stored without a null check, and attaching again replaces the previous renderer. It does
        /// not raise ColorsChanged.
        /// </summary>
        internal void SetRenderer(RibbonRenderer renderer)
        {
            this.renderer = renderer;
            // Runs after the field is stored, so an override that reads Renderer sees the renderer
            // just attached.
            OnRendererChanged();
        }

        /// <summary>
        /// Empty by default. Subclasses override it to react to a new renderer, for example by
        /// reading from Renderer once it is set.
        /// </summary>
        protected virtual void OnRendererChanged()
        {
        }

        /// <summary>
        /// Every concrete table must implement this. It receives the rendering context, the bounds
        /// and an opacity value chosen by the caller.
        /// </summary>
        public abstract void DrawNormalTabHighlight(RenderingContext context, Rectangle bounds, double opacity);
        /// <summary>
        /// Unlike the other drawing members, it takes a Graphics directly rather than a
        /// RenderingContext, so implementations cannot reach context data.
        /// </summary>
        public abstract void DrawClientPanelBackground(Graphics graphics, Rectangle bounds);

        /// <summary>
        /// Draws two one-pixel vertical lines at the left edge of bounds, dark then light; the
        /// width of bounds is never read. Rectangle is a value type, so the adjustments below
        /// change only the local copy. Example: bounds (10, 0, 2, 20) ends with Y 2 and Height 17,
        /// so Bottom is 19. Lines run from y 2 to 18, at x 10 and x 11.
        /// </summary>
        public virtual void DrawStatusBarSeparator(RenderingContext context, Rectangle bounds)
        {
            // Inflate(0, -1) moves Y down by 1 and shrinks Height by 2. With the two steps after
            // it, the top moves down 2 pixels in total and the bottom moves up 1 pixel.
            bounds.Inflate(0, -1);
            bounds.Y++;
            bounds.Height--;
            // Colors are read through the properties at draw time, so a value set just before the
            // call is used. Each pen is disposed by its using block right after its single line is
            // drawn.
            using (Pen pen1 = new Pen(this.SeparatorDark))
                context.Graphics.DrawLine(pen1, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            // Offset one pixel right and spanning the same rows as the dark line, so the two lines
            // sit side by side.
            using (Pen pen2 = new Pen(this.SeparatorLight))
                context.Graphics.DrawLine(pen2, bounds.X + 1, bounds.Y, bounds.X + 1, bounds.Bottom - 1);
        }
    }
}
