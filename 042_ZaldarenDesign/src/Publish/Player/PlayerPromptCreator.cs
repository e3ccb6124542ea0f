/*
 * Builds the player's prompt slides and the layout pieces they share. CreateMessageBox does most
 * of the work: it measures the message, sizes the slide to its window, places the message text
 * from CreateVectorTextObj in a scroll area, and lays out one row of buttons through
 * GetButtonLocations, CalcButtonSize and CreateButton. GetResumePromptSlide passes it Yes and No
 * buttons, while the warning slide lays out its own message and OK button. Colours come from the
 * player's colour scheme through the GetTemplateColor helpers. Each text is either a fixed string
 * or a function of language; when output is combined into one folder, those functions become
 * per-language references. The class holds only constants, and every result is registered through
 * the IPlayerService passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Resume;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish.Player
{
    // Provides helper methods for creating objects used in the player.
    public static class PlayerPromptCreator
    {
        /// <summary>
        /// The player windows that prompts open in, named as the player's display names them.
        /// </summary>
        public enum WindowId
        {
            /// <summary>
            /// Matches the window name that CreateMessageBox passes to GetWindow when it is given
            /// no window.
            /// </summary>
            MessageWnd
        }

        /// <summary>
        /// Button text is measured and drawn at this point size, and every prompt button is this
        /// many pixels tall. CalcButtonSize, CreateMessageBox and the warning slide all use both
        /// values, so measurement and layout agree.
        /// </summary>
        const int ButtonFontSize = 12;
        const int ButtonHeight = 30;
        /// <summary>
        /// Every prompt slide built here gets this history group id, so all prompt slides share one
        /// history group.
        /// </summary>
        const string HistoryGroupId = "prompt";
        /// <summary>
        /// Colour group and colour names that are looked up, ignoring case, in the player's colour
        /// scheme. The editor group supplies the slide text colour, the button text colour and the
        /// colours attached to buttons.
        /// </summary>
        const string EditorColorGroupName = "editor";
        const string SlideTextColorId = "slide_text";
        const string ButtonTextColorId = "btn_text";

        ///<summary>
        /// Gets the locations of the buttons on the resume player prompt
        ///</summary>
        ///<param name="playerFrameData">The player data.</param>
        ///<param name="slide">The slide being shown.</param>
        ///<param name="buttonText">The text used on each button.</param>
        ///<returns>An array of rectangles where each button should be drawn.</returns>
        public static Rectangle[] GetButtonLocations(IPlayerFrameData playerFrameData, bwSlide slide, string[] buttonText)
        {
            // The size comes from the widest label, so every button in the row gets the same
            // requested width.
            var buttonSize = CalcButtonSize(playerFrameData, buttonText);
            return GetButtonLocations(slide, buttonText.Length, buttonSize);
        }


        ///<summary>
        /// Gets the locations of the buttons on the resume player prompt
        ///</summary>
        ///<param name="slide">The slide being shown.</param>
        ///<param name="buttoncount">The number of buttons.</param>
        /// <param name="buttonsize">The size of the buttons.</param>
        ///<returns>An array of rectangles where each button should be drawn.</returns>
        public static Rectangle[] GetButtonLocations(bwSlide slide, int buttoncount, Size buttonsize)
        {
            // Buttons sit in one row at the bottom. The top edge is the slide height minus the
            // caption height, the button height and the bottom margin.
            var buttonStartVertical = slide.Height - bwMargins.WINDOW_CAPTION_HEIGHT - buttonsize.Height - bwMargins.WINDOW_MARGIN_BOTTOM;

            var availableWidth = slide.Width - (bwMargins.WINDOW_MARGIN_LEFT + bwMargins.WINDOW_MARGIN_RIGHT);
            // Each button keeps its requested width unless the row would overflow; then the width
            // left after the 5-pixel gaps is split evenly. Example: available width 150 and three
            // 100-pixel buttons gives (150 - 10) / 3 = 46.67, truncated to 46.
            var buttonWidth = (int)Math.Min(buttonsize.Width, ((availableWidth - ((buttoncount - 1) * 5))/(float)buttoncount));
            // The row width includes the gaps; in the example above it is 3 * 46 + 10 = 148.
            var totalButtonWidth = buttonWidth * buttoncount + ((buttoncount - 1) * 5);
            // Centres the row on the full slide width, not the margin-reduced width. With a
            // 400-pixel slide and two 100-pixel buttons (row width 205), the first left edge is
            // 195 / 2 = 97 by integer division.
            var buttonLeft = (slide.Width - totalButtonWidth)/2;
            var buttonRects = new Rectangle[buttoncount];
            // With a count of zero the loop never runs and an empty array is returned.
            for (var i = 0; i < buttoncount; i++)
            {
                buttonRects[i] = new Rectangle(buttonLeft, buttonStartVertical, buttonWidth, buttonsize.Height);
                // The next button starts 5 pixels after this one's right edge, the same gap
                // counted in the row width. In the two-button example the second button starts at
                // 202.
                buttonLeft = buttonRects[i].Right + 5;
            }
            return buttonRects;
        }

        /// <summary>
        /// Creates a resume player prompt.
        /// </summary>
        /// <param name="playerService">The player service.</param>
        /// <param name="strId">The id of the slide</param>
        /// <param name="window">The window to use.</param>
        /// <returns>A new bwSlide that displays the message.</returns>
        public static bwSlide GetResumePromptSlide(IPlayerService playerService, string strId, bwWindow window = null)
        {
            string text;
            string title;
            string option1;
            string option2;
            List<MessageBoxButton> buttons;

            // In combined output the prompt keeps lookup functions instead of fixed strings, so
            // every language's title, message and button labels can be resolved later.
            if (playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                Func<Translation.ILanguage, string> getText = (lang) => {
                    return playerService.PlayerFrameData.GetKnownStringForLanguage(lang, Enums.KnownPlayerString.PlayerResumePromptMessageAE);
                };

                Func<Translation.ILanguage, string> getTitle = (lang) => {
                    return playerService.PlayerFrameData.GetKnownStringForLanguage(lang, Enums.KnownPlayerString.PlayerResumePromptTitleAE);
                };

                buttons = new List<MessageBoxButton>();
                // The first button resumes (bwActResumePlayer(true)) and the second declines
                // (false). The order added here is the left-to-right order on the slide.
                buttons.Add(new MessageBoxButton(lang => {
                    return playerService.PlayerFrameData.GetKnownStringForLanguage(lang, Enums.KnownPlayerString.PlayerResumePromptYes);
                }, new bwActResumePlayer(true)));
                buttons.Add(new MessageBoxButton(lang => {
                    return playerService.PlayerFrameData.GetKnownStringForLanguage(lang, Enums.KnownPlayerString.PlayerResumePromptNo);
                }, new bwActResumePlayer(false)));

                return CreateMessageBox(playerService, strId, getText, getTitle, buttons, window);
            }

            // Otherwise one string is fixed now. In a multi-language project it is the string for
            // the publish language; otherwise it is the player's default known string.
            title = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, Enums.KnownPlayerString.PlayerResumePromptTitleAE) : playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptTitleAE);            
            text = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, Enums.KnownPlayerString.PlayerResumePromptMessageAE) : playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptMessageAE);

            option1 = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, Enums.KnownPlayerString.PlayerResumePromptYes) : playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptYes);
            option2 = ProjectProvider.Current.IsMultiLanguageProject ? playerService.PlayerFrameData.GetKnownStringForLanguage(playerService.PublishSettings.Language, Enums.KnownPlayerString.PlayerResumePromptNo) : playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptNo);

            buttons = new List<MessageBoxButton>();
            buttons.Add(new MessageBoxButton(option1, new bwActResumePlayer(true)));
            buttons.Add(new MessageBoxButton(option2, new bwActResumePlayer(false)));

            // The string overload wraps these values in functions that ignore the language.
            return CreateMessageBox(playerService, strId, text, title, buttons, window);
        }

        /// <summary>
        /// Builds a warning slide in the given window that shows the external interface warning
        /// resource text with a single OK button.
        /// </summary>
        internal static bwSlide GetInvalidExternalInterfaceSlide(IPlayerService playerService, string slideId, bwWindow bwWindow)
        {
            return CreateWarningWithVariableText(playerService, bwWindow, slideId, Resources.Properties.Resources.ExternalInterfacePlayerWarningMessage);
        }


        ///<summary>
        /// Gets the color used for a specific objec.
        ///</summary>
        ///<param name="playerFrameData">The player data.</param>
        ///<param name="groupName">The id of the color group.</param>
        ///<param name="colorId"></param>
        ///<returns>The hex for the color.</returns>
        public static Color GetTemplateColor(IPlayerFrameData playerFrameData, string groupName, string colorId)
        {
            var fromPlayerColors = GetTemplateColors(playerFrameData, groupName, colorId);
            // A null result (no matching group or colour) and an empty one (a match whose fill has
            // no colours) both fall back to black.
            if (fromPlayerColors != null && fromPlayerColors.Count > 0)
            {
                // For a gradient, only the first colour stop's RGB value is used.
                return fromPlayerColors[0].RGB;
            }
            return Color.Black;
        }

        ///<summary>
        /// Gets the color used for a specific objec.
        ///</summary>
        ///<param name="playerFrameData">The player data.</param>
        ///<param name="groupName">The id of the color group.</param>
        ///<param name="colorId"></param>
        ///<returns>The hex for the color.</returns>
        public static IList<IPlayerColor> GetTemplateColors(IPlayerFrameData playerFrameData, string groupName, string colorId)
        {
            var results = new List<IPlayerColor>();
            // Group and colour names are compared ordinally, ignoring case. The first matching
            // colour in the first matching group wins.
            foreach (var colorGroup in playerFrameData.ColorScheme.ColorGroups)
            {
                if (String.Compare(colorGroup.Name, groupName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    foreach (var pclr in colorGroup.Colors)
                    {
                        if (String.Compare(pclr.Name, colorId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Support gradients!
                            foreach (var color in pclr.Fill.Colors)
                            {
                                results.Add(color);
                            }
                            // Returns as soon as the colour is found, even if later groups share
                            // the name.
                            return results;
                        }
                    }
                }
            }
            // Null, not an empty list, means nothing matched; GetTemplateColor checks for both.
            return null;
        }

        ///<summary>
        /// Gets the color used for a specific objec.
        ///</summary>
        ///<param name="playerFrameData">The player data.</param>
        ///<param name="groupName">The id of the color group.</param>
        ///<returns>The hex for the color.</returns>
        public static IList<bwColor> GetTemplateColors(IPlayerFrameData playerFrameData, string groupName)
        {
            var results = new List<bwColor>();

            // Unlike the three-argument overload, every group with a matching name contributes,
            // and every colour in it is returned.
            foreach (var colorGroup in playerFrameData.ColorScheme.ColorGroups)
            {
                if (String.Compare(colorGroup.Name, groupName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    foreach (var pclr in colorGroup.Colors)
                    {
                        var fill = new bwFill();
                        // Support gradients!
                        foreach (var color in pclr.Fill.Colors)
                        {
                            // Alpha is stored as a percentage and scaled to 0-255. For example,
                            // 100 gives 255, 50 gives Math.Round(127.5) = 128, and 0 gives 0.
                            var alpha = (int)Math.Round(255 * color.Alpha / 100f);
                            // Each stop keeps its stop position, so gradient fills carry over into
                            // the bwFill.
                            fill.AddColorStop(Color.FromArgb(alpha, color.RGB), color.Stop);
                        }
                        // The fill is stored under the scheme colour's own name; callers pass
                        // these straight to AddColor on player objects.
                        results.Add(new bwColor(pclr.Name, fill));
                    }
                }
            }

            // Empty, never null, when no group matches, so callers enumerate the result without a
            // null check.
            return results;
        }

        /// <summary>
        /// Creates a button for the resume framework slide.
        /// </summary>
        /// <param name="playerService">The player service.</param>
        /// <param name="slide">The slide to use.</param>
        /// <param name="strId">The id of the button.</param>
        /// <param name="depth">The depth of the button</param>
        /// <param name="layoutRectangle">The layout of the button</param>
        /// <param name="getTextFunc">The label of the button</param>
        /// <param name="familyName">The name of the font used by the button.</param>
        /// <param name="emSize">The size of the text in the button.</param>
        /// <param name="foreColor">The color of the text in the button.</param>
        /// <param name="style">The style of the font.</param>
        /// <returns>A bwObjButton</returns>
        static bwObjButton CreateButton(bwSlide slide,
                                        IPlayerService playerService,
                                        string strId,
                                        int depth,
                                        Rectangle layoutRectangle,
                                        Func<Translation.ILanguage, string> getTextFunc,
                                        string familyName,
                                        float emSize,
                                        Color foreColor,
                                        FontStyle style = FontStyle.Regular)
        {
            // The text for the publish language supplies the friendly name, the alt text and,
            // outside combined output, the only rendered label.
            var text = getTextFunc(playerService.PublishSettings.Language);

            var retval = new bwObjButton
            {
                Id = strId,
                XPos = layoutRectangle.X,
                YPos = layoutRectangle.Y,
                Width = layoutRectangle.Width,
                Height = layoutRectangle.Height,
                Depth = depth,
                FriendlyName = "Button - " + text,
                Data = new bwObjectData
                {
                    TextData = new bwTextData
                    {
                        Type = TextType.Vector,
                        VectorText = new bwVectorData
                        {
                            Common = true
                        },
                        AltText = text
                    }
                }
            };

            // In combined output, the publish-language label is rendered only when the modern
            // player feature is available. The per-language references set below carry the text
            // for each language.
            if(playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder) {
                if(FeatureExtensions.IsAvailable(Features.DefaultModernPlayerToCombinedIntoOneFolder)) {
                    using(var textProvider = TextPane.CreateTextProvider(new Rectangle(0, 0, layoutRectangle.Width, layoutRectangle.Height), text, familyName, emSize, foreColor, style, Enums.TextAlign.Center, Enums.VerticalAlign.Top)) {
                        playerService.AddText(textProvider, strId, strId, retval.Data.TextData);
                    }
                }

                // In this branch the text data is sized to the whole button.
                retval.Data.TextData.Width = layoutRectangle.Width;
                retval.Data.TextData.Height = layoutRectangle.Height;

                retval.Data.TextData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(playerService, slide, getTextFunc, "manifest");
                // For each language it is called with, the lambda lays out that language's label
                // in a pane the size of the button, centred and top-aligned. It embeds the label
                // with a filter that accepts every item and automatic text direction, and returns
                // the language string value.
                retval.Data.TextData.VarTextRef = LanguageReferenceHelper.CreateLanguageHtml5TextReference(playerService, slide, lang =>  {          
                    var textForLanguage = getTextFunc(lang);

                    // The provider is disposed once EmbedTextData returns, so only the extracted
                    // language string value leaves the using block.
                    using(var textProvider = TextPane.CreateTextProvider(new Rectangle(0, 0, layoutRectangle.Width, layoutRectangle.Height), textForLanguage, familyName, emSize, foreColor, style, Enums.TextAlign.Center, Enums.VerticalAlign.Top)) {
                        return TextBoxBase.EmbedTextData(playerService, 
                                                         textProvider, 
                                                         _ => { return true; },
                                                         null,
                                                         Enums.TextDirection.Auto).AsLanguageStringValue;
                    }
                }, "manifest");
            } else {
                // Separate output renders the single publish-language label into the button's text
                // data.
                using(var textProvider = TextPane.CreateTextProvider(new Rectangle(0, 0, layoutRectangle.Width, layoutRectangle.Height), text, familyName, emSize, foreColor, style, Enums.TextAlign.Center, Enums.VerticalAlign.Top)) {
                    playerService.AddText(textProvider, strId, strId, retval.Data.TextData);
                }
            }

            // Every colour of the editor group is attached to the button, not only the button text
            // colour.
            foreach (var color in GetTemplateColors(playerService.PlayerFrameData, EditorColorGroupName))
            {
                retval.AddColor(color);
            }

            return retval;
        }

        /// <summary>
        /// Calculates the size of the button required to fit the button text.
        /// </summary>
        /// <param name="playerFrameData">The player data.</param>
        /// <param name="buttonText">The text to use on the buttons.</param>
        /// <returns>A Size</returns>
        static Size CalcButtonSize(IPlayerFrameData playerFrameData, IEnumerable<string> buttonText)
        {
            // Starts at a 100-pixel minimum width and the fixed button height; only the width can
            // grow.
            var buttonSize = new Size(100, ButtonHeight);
            // Measures with the player font at the button font size in regular style, the same
            // settings both callers pass to CreateButton, so the labels fit.
            using (var boldFont = Fonts.CreateDefaultFont(playerFrameData.FontName, ButtonFontSize, FontStyle.Regular, 1))
            {
                foreach (var text in buttonText)
                {
                    // Each label gets 8 pixels of padding on each side. A label measuring 120
                    // pixels makes the button 136 wide, while shorter labels keep the 100-pixel
                    // minimum.
                    const int MarginLeftRight = 8;
                    var textSize = boldFont.MeasureString(text);
                    if (textSize.Width + (2 * MarginLeftRight) > buttonSize.Width)
                    {
                        buttonSize.Width = textSize.Width + (2 * MarginLeftRight);
                    }
                }
            }
            return buttonSize;
        }

        /// <summary>
        /// Creates a resume player prompt.
        /// </summary>
        /// <param name="playerService">The player service.</param>
        /// <param name="strId">The id of the slide</param>
        /// <param name="text">The message to show</param>
        /// <param name="title">The title of the message</param>
        /// <param name="buttons">A list of buttons</param>
        /// <param name="window">The window to use.</param>
        /// <returns>A new bwSlide that displays the message.</returns>
        public static bwSlide CreateMessageBox(IPlayerService playerService, string strId, string text, string title = "", IEnumerable<MessageBoxButton> buttons = null, bwWindow window = null)
        {
            // Constant text and title become functions that ignore their language argument, so
            // both overloads share one implementation.
            return CreateMessageBox(playerService, strId, _ => text, _ => title, buttons, window);
        }

        /// <summary>
        /// Creates a resume player prompt.
        /// </summary>
        /// <param name="playerService">The player service.</param>
        /// <param name="strId">The id of the slide</param>
        /// <param name="getTextFunc">The message to show</param>
        /// <param name="getTitleFunc">The title of the message</param>
        /// <param name="buttons">A list of buttons</param>
        /// <param name="window">The window to use.</param>
        /// <returns>A new bwSlide that displays the message.</returns>
        public static bwSlide CreateMessageBox(IPlayerService playerService, string strId, Func<Translation.ILanguage, string> getTextFunc, Func<Translation.ILanguage, string> getTitleFunc, IEnumerable<MessageBoxButton> buttons = null, bwWindow window = null)
        {
            // Both strings are resolved for the publish language. They drive the friendly name,
            // the layout measurement and, outside combined output, the displayed text.
            var title = getTitleFunc(playerService.PublishSettings.Language);
            var text = getTextFunc(playerService.PublishSettings.Language);

            // A null or empty title falls back to the Information resource, but only for this
            // resolved title; per-language titles built below are used as returned.
            if (String.IsNullOrEmpty(title))
            {
                title = Resources.Properties.Resources.Information;
            }

            // Without a window, the prompt opens in the player's MessageWnd window, whose width
            // and height size the slide.
            if (window == null)
            {
                window = playerService.GetWindow("MessageWnd");
            }

            // The slide is as wide as the window; its height is recalculated from the measured
            // text further down.
            var slide = new bwSlide(strId, String.Empty, 1000, window.Width, window.Height, false, null)
            {
                TrackViews = false,
                HistoryGroupId = HistoryGroupId,
                FriendlyName = title + " - " + text
            };

            var promptfont = playerService.PlayerFrameData.FontName;
            var rightToLeft = playerService.PlayerFrameData.GetRightToLeft(playerService.PublishSettings.Language);

            // Space for the button row is reserved whenever a button list is passed, even an empty
            // one; with null there is no button row.
            var buttonHeight = buttons != null ? ButtonHeight + bwMargins.WINDOW_MARGIN_BOTTOM : 0;

            // The title is HTML-encoded and wrapped in a paragraph that names the player font. Its
            // direction and alignment follow the publish language's right-to-left setting.
            slide.Title = string.Format(CultureInfo.InvariantCulture, "<p dir='{0}' align='{1}' style=\"font-family: '{2}';\">{3}</p>", rightToLeft ? "rtl" : "ltr", rightToLeft ? "right" : "left", promptfont, Html.HtmlEncode(title));
            // The HTML5 and LMS titles both use the font-annotated form of the same markup.
            slide.Html5Title = Html5FontHelper.AnnotateHtml5FontNames(slide.Title);
            slide.LmsTitle = slide.Html5Title;

            if (playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder) {
                // In combined output, each language gets its own title markup, using that
                // language's text direction. Each language's title text is also registered with
                // the frame inside the lambda.
                slide.TitleRef = LanguageReferenceHelper.CreateLanguageTextReference(playerService, slide, language => {                
                    var rightToLeftForLanguage = playerService.PlayerFrameData.GetRightToLeft(language);
                    var titleForLanguage = getTitleFunc(language);
                    playerService.AddTitleTextToFrame(titleForLanguage);
                    titleForLanguage = string.Format(CultureInfo.InvariantCulture, "<p dir='{0}' align='{1}' style=`font-family: '{2}';`>{3}</p>", rightToLeftForLanguage ? "rtl" : "ltr", rightToLeftForLanguage ? "right" : "left", promptfont, Html.HtmlEncode(titleForLanguage));

                    return Html5FontHelper.AnnotateHtml5FontNames(titleForLanguage);
                }, "manifest");
            } else {
                // Otherwise only the one resolved title is registered with the frame.
                playerService.AddTitleTextToFrame(title);
            }

            // The text area is the window width minus the side margins, by the window height minus
            // the caption, the top and bottom margins and the button row.
            var contentWidth = window.Width - (bwMargins.WINDOW_MARGIN_LEFT + bwMargins.WINDOW_MARGIN_RIGHT);
            var bounds = new Size(contentWidth, window.Height - bwMargins.WINDOW_CAPTION_HEIGHT - bwMargins.WINDOW_MARGIN_TOP- bwMargins.WINDOW_MARGIN_BOTTOM - buttonHeight);
            SizeF textSize;
            // The message is measured in the bold 14-point player font, word-wrapped at the
            // content width. CreateVectorTextObj is given the same font below.
            using (var font = new GdiFont(promptfont, 14, FontStyle.Bold))
            {
                textSize = (SizeF)font.MeasureString(text, new Rectangle(0, 0, bounds.Width, 0), DrawTextFlags.DT_WORDBREAK);
                // When the wrapped text is taller than the area, the content width shrinks by the
                // scroll bar width and the text is measured again. Narrower lines wrap into a
                // taller block, which the scroll area then scrolls.
                if (textSize.Height > bounds.Height)
                {
                    contentWidth -= bwMargins.SCROLL_BAR_WIDTH;
                    bounds.Width = contentWidth;
                    textSize = (SizeF)font.MeasureString(text, new Rectangle(0, 0, bounds.Width, 0), DrawTextFlags.DT_WORDBREAK);
                }
            }

            var fontcolor = GetTemplateColor(playerService.PlayerFrameData, EditorColorGroupName, SlideTextColorId);

            // The text shape is as tall as the measured text and sits at the origin, because it is
            // placed inside the scroll area rather than directly on the slide.
            var layoutRectangle = new Rectangle(0,0, contentWidth, (int)textSize.Height);
            // Object ids combine a key derived from the project GUID with the slide id, so prompts
            // built with different ids get different object ids.
            var masterKey = CommonUtils.GetUniqueKey(ProjectFile.Current.Project.Guid);
            var messageKey = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_text", masterKey, strId);

            // Depth 20 puts the text above the scroll area (15) and below the buttons (50 upward).
            var vectorShape = CreateVectorTextObj(slide, playerService, messageKey, 20, layoutRectangle, getTextFunc, promptfont, 14, fontcolor, FontStyle.Bold);
            
            // The slide height fits the content but is capped at window.Height: caption, top
            // margin, text height, bottom margin and button row added together.
            slide.Height = (int)Math.Min(window.Height, bwMargins.WINDOW_CAPTION_HEIGHT + bwMargins.WINDOW_MARGIN_TOP + textSize.Height + bwMargins.WINDOW_MARGIN_BOTTOM + buttonHeight);

            var timeline = slide.Timeline;
            // timeline refers to slide.Timeline, so the show actions added through it below all
            // start at time 0 on this slide.
            slide.Timeline.Duration = 1000;

            if (buttons != null)
            {
                // If the window is shorter than the slide, a new window with a fresh unique id and
                // the same link id is added at the slide's height, centred on the player.
                if (window.Height < slide.Height)
                {
                    // Need to resize window.
                    window = playerService.AddWindow(CommonUtils.GetUniqueKey(Guid.NewGuid()), 
                                                     window.LinkId, 
                                                     window.Width, 
                                                     slide.Height,
                                                     eAlign.center, 
                                                     eVAlign.center, 
                                                     eAlignTo.player);
                }
                else
                {
                    // Otherwise the slide is stretched to the full window height, so the button
                    // row, which is placed from the slide height, sits at the window's bottom.
                    slide.Height = window.Height;
                }

                var buttonColor = GetTemplateColor(playerService.PlayerFrameData, EditorColorGroupName, ButtonTextColorId);

                List<string> buttonTextToUse = new List<string>();

                if(playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder) {
                    // In combined output, each button is sized for its longest translation across
                    // all published languages, so one shared layout fits every language.
                    buttonTextToUse = buttons.Select(button => 
                        playerService.PublishSettings.Languages
                                     .Select(button.TextForLanguage)
                                     .OrderByDescending(buttonText => buttonText.Length)
                                     .FirstOrDefault()
                    ).ToList();
                } else {
                    // Separate output sizes the buttons from their single resolved text.
                    buttonTextToUse = buttons.Select(button => button.Text).ToList();
                }

                // All buttons share one width and form a centred row based on the final slide
                // height, so this has to run after the slide height is settled.
                var buttonLocations = GetButtonLocations(playerService.PlayerFrameData, slide, buttonTextToUse.ToArray());
                
                var btnCnt = 0;
                foreach (var button in buttons)
                {
                    // Button ids and depths follow each button's position in the list, starting at
                    // btn0 and depth 50. btnCnt also indexes buttonLocations, so it is increased
                    // only after CreateButton.
                    var key = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_btn{2}", masterKey, slide.Id, btnCnt);
                    var objButton = CreateButton(slide, playerService, 
                                                 key, 
                                                 50 + btnCnt, 
                                                 buttonLocations[btnCnt], 
                                                 button.TextForLanguage, 
                                                 promptfont, ButtonFontSize, 
                                                 buttonColor, 
                                                 FontStyle.Regular);
                    btnCnt++;
                    var btnEvent = new bwEvtRelease();
                    // A button given no actions gets a bwActCloseWindow on "_current" instead; a
                    // button with actions runs only those, in order.
                    if (button.Actions.Count > 0) 
                    {
                        foreach (var action in button.Actions)
                        {
                            btnEvent.AddAction(action);
                        }
                    }
                    else 
                    {
                        btnEvent.AddAction(new bwActCloseWindow("_current"));
                    }

                    objButton.AddEvent(btnEvent);
                    slide.AddObject(objButton);
                    // Each button is shown at time 0, addressed by its id relative to the slide.
                    timeline.AddAction(0, PlayerUtils.GetShowAction(slide.GetRelativeId(objButton)));
                }
            }

            // Create the scroll area.
            var scrollArea = new bwObjScrollArea
            {
                Id = strId + "_Scroll",
                XPos = (int)(bwMargins.WINDOW_MARGIN_LEFT - 3),
                YPos = bwMargins.WINDOW_MARGIN_TOP,
                Width = bounds.Width + bwMargins.SCROLL_BAR_WIDTH,
                Height = bounds.Height,
                Depth = 15,
                ContentHeight = (int)textSize.Height,
                ContentWidth = (int)textSize.Width,
                FriendlyName = "Scroll Area"
            };
            // The message shape is a child of the scroll area. The area's visible height is the
            // text area height, while its content size comes from the measured text, so taller
            // text scrolls. The area starts 3 pixels left of the margin and is one scroll bar
            // width wider than the text area.
            scrollArea.AddObject(vectorShape);

            // The scroll area takes every colour of the scrollbar group.
            foreach (var color in GetTemplateColors(playerService.PlayerFrameData, "scrollbar"))
            {
                scrollArea.AddColor(color);
            }

            slide.AddObject(scrollArea);
            // The text shape and the scroll area each get a show action at time 0. The text is
            // addressed by its id relative to the slide, even though it sits inside the scroll
            // area.
            timeline.AddAction(0, PlayerUtils.GetShowAction(slide.GetRelativeId(vectorShape)));
            timeline.AddAction(0, PlayerUtils.GetShowAction(slide.GetRelativeId(scrollArea)));

            return slide;
        }

        /// <summary>
        /// Builds a fixed-layout warning: an HTML message in a transparent vector shape above a
        /// single OK button at the bottom right. The title is always left-to-right in the player
        /// font.
        /// </summary>
        static bwSlide CreateWarningWithVariableText(IPlayerService playerService, bwWindow bwWindow, string slideId, string message)
        {
            var title = Resources.Properties.Resources.PlayerWarningTitle;
            var alt = Resources.Properties.Resources.PlayerWarningAltText;
            // The slide is 5 pixels narrower than the window and shorter by the caption height
            // plus 5 pixels.
            var slide = new bwSlide(slideId, String.Empty, 1000, bwWindow.Width - 5, bwWindow.Height - bwMargins.WINDOW_CAPTION_HEIGHT - 5, false, null)
            {
                FriendlyName = title,
                Title = string.Format("<p dir='ltr' align='left' style=\"font-family: '{0}';\">{1}</p>", playerService.PlayerFrameData.FontName, Html.HtmlEncode(title)),
                HistoryGroupId = HistoryGroupId,
                TrackViews = false
            };

            slide.Html5Title = Html5FontHelper.AnnotateHtml5FontNames(slide.Title);
            slide.LmsTitle = slide.Html5Title;

            // Only the one resolved title is registered; this slide builds no per-language title.
            playerService.AddTitleTextToFrame(title);

            // The message area starts at the left margin and the top edge. It leaves the bottom
            // margin and one button height free for the OK button.
            var bounds = new RectangleF
                            (
                                new PointF(bwMargins.WINDOW_MARGIN_LEFT, 0),
                                new SizeF(slide.Width - (bwMargins.WINDOW_MARGIN_LEFT + bwMargins.WINDOW_MARGIN_RIGHT), slide.Height - (bwMargins.WINDOW_MARGIN_BOTTOM + ButtonHeight))
                            );

            // Truncation to whole pixels keeps the later int casts of the bounds consistent with
            // each other.
            bounds = Rectangle.Truncate(bounds);

            // The message is placed in HTML at size 18, in the editor slide text colour converted
            // with ColorTranslator.ToHtml. The message is inserted as given, so any markup in it
            // stays markup.
            const string LabelElement = "<html><p dir='ltr' align='left'><font face='{0}' size='{1}pt'color='{2}'>{3}</font></p></html>";
            var labelHtml = string.Format(CultureInfo.CurrentCulture, LabelElement, playerService.PlayerFrameData.FontName, 18, (ColorTranslator.ToHtml(GetTemplateColor(playerService.PlayerFrameData, EditorColorGroupName, SlideTextColorId))), message);
            
            var data = new bwVectorData
            {
                Common = true,
                AltText = alt
            };

            // The shape's drawing is a transparent filled rectangle the size of the bounds; the
            // text data with id "01" is attached to it.
            var vector = new bwVectorShape("Text", (int)bounds.Left, (int)bounds.Top, (int)bounds.Width, (int)bounds.Height, 0, false);
            vector.Data = new bwObjectData { VectorData = data };
            vector.Data.VectorData.StartSolidFill(Color.Transparent);
            vector.Data.VectorData.DrawRectangle(new RectangleF(PointF.Empty, bounds.Size), null);
            vector.Data.VectorData.EndFill();
            var textData = vector.AddTextData("01");

            textData.Type = TextType.Text;
            // The message is inserted unencoded into the HTML label. Decoding "&amp;" here undoes
            // the encoding done by the string formatting and text helpers so that a literal
            // ampersand shows correctly.
            textData.VarText = labelHtml.Replace("&amp;", "&", StringComparison.Ordinal);
            // The HTML5 form is built from VarText after the ampersand replacement, so both forms
            // hold the same text.
            textData.VarTextData = VarTextDataHelper.FromHtml5String(textData.VarText);
            // Device font, vertical centring and the bounds size are set directly on the text
            // data.
            textData.UseDeviceFont = true;
            textData.VAlign = eVAlign.center;
            textData.Width = (int)bounds.Width;
            textData.Height = (int)bounds.Height;

            // Places text "01" at the shape's origin, using the same id given to AddTextData
            // above.
            vector.Data.VectorData.AddText("01", 0, 0, 0, false, false);
            slide.AddObject(vector);
            slide.Timeline.AddAction(0, PlayerUtils.GetShowAction(slide.GetRelativeId(vector)));

            // Only the width is taken from GetButtonLocations for the OK label. That width fits
            // the label, is at least 100 pixels, and is capped by the available width; the
            // position is set explicitly below.
            var buttonWidth = GetButtonLocations(playerService.PlayerFrameData, slide, new[] {playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptOk)})[0].Width;

            // Add the ok button.
            var okbutton = CreateButton(slide,
                                        playerService, "buttonOK",
                                        1,
                                        new Rectangle(slide.Width - bwMargins.WINDOW_MARGIN_RIGHT - buttonWidth, 
                                                        slide.Height - bwMargins.WINDOW_MARGIN_BOTTOM - ButtonHeight, 
                                                        buttonWidth, 
                                                        ButtonHeight),
                                        lang => { return playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? playerService.PlayerFrameData.GetKnownStringForLanguage(lang, Enums.KnownPlayerString.PlayerResumePromptOk) : playerService.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.PlayerResumePromptOk);},
                                        playerService.PlayerFrameData.FontName, ButtonFontSize,
                                        GetTemplateColor(playerService.PlayerFrameData, EditorColorGroupName, ButtonTextColorId), FontStyle.Regular);

            // The OK button closes the window passed in, by its id, rather than "_current".
            var btnEvent = new bwEvtRelease();
            btnEvent.AddAction(new bwActCloseWindow(bwWindow.Id));
            okbutton.AddEvent(btnEvent);
            slide.AddObject(okbutton);
            // The OK button is shown at time 0, alongside the message shape.
            slide.Timeline.AddAction(0, PlayerUtils.GetShowAction(slide.GetRelativeId(okbutton)));

            return slide;
        }

        #region CreateVectorTextObj

        /// <summary>
        /// Creates the vector shape to be used for displaying a text string on the slide.
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="service">The player service to use.</param>
        /// <param name="strId">The id of the shape</param>
        /// <param name="depth">The depth of the shape</param>
        /// <param name="layoutRectangle">The rectangle that the text will be drawn in.</param>
        /// <param name="getTextFunc">The text to display.</param>
        /// <param name="familyName">The font family</param>
        /// <param name="emSize">The size of the text.</param>
        /// <param name="foreColor">The color of the text.</param>
        /// <param name="style">The style of the font.</param>
        /// <returns>A bwVectorShape</returns>
        static bwVectorShape CreateVectorTextObj(bwSlide slide, IPlayerService service, string strId, int depth, Rectangle layoutRectangle, Func<Translation.ILanguage, string> getTextFunc, string familyName, float emSize, Color foreColor, FontStyle style = FontStyle.Regular)
        {            
            // The shape takes its position and size from the layout rectangle. CreateMessageBox
            // passes a rectangle at the origin because the shape is placed inside a scroll area.
            var retval = new bwVectorShape(strId, layoutRectangle.Left, layoutRectangle.Top, layoutRectangle.Width, layoutRectangle.Height, depth, false);
            
            // The text data gets the same id as the shape; that id links it to the AddText call on
            // the vector data and to service.AddText.
            var bwTextData = retval.AddTextData(strId);
            bwTextData.VectorText = new bwVectorData { Common = true };

            retval.Data = new bwObjectData();
            var text = getTextFunc(service.PublishSettings.Language);
            // Alignment follows the publish language: right for right-to-left, left otherwise. The
            // same flag is also passed to the text provider.
            var rightToLeft = service.PlayerFrameData.GetRightToLeft(service.PublishSettings.Language);
            var align = rightToLeft ? Enums.HorizontalAlign.Right : Enums.HorizontalAlign.Left;

            var vectorData = new bwVectorData
                {
                    Common = true,
                    AltText = text
                };

            vectorData.AddText(bwTextData.Id, 0, 0);
            retval.Data.VectorData = vectorData;

            // As in CreateButton, combined output renders the publish-language text only when the
            // modern player feature is available, and always attaches per-language alt text.
            // Separate output always renders the single text.
            if(service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder) {
                if(FeatureExtensions.IsAvailable(Features.DefaultModernPlayerToCombinedIntoOneFolder)) {
                    using(var textProvider = TextPane.CreateTextProvider(layoutRectangle, text, familyName, emSize, foreColor, style, align.ToTextAlign(), Enums.VerticalAlign.Top, rightToLeft)) {
                        service.AddText(textProvider, strId, strId, bwTextData);
                    }
                }
                // The per-language alt text reference replaces the single alt text set above for
                // players that read combined output.
                vectorData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(service, slide, getTextFunc, "manifest");
            } else {
                using(var textProvider = TextPane.CreateTextProvider(layoutRectangle, text, familyName, emSize, foreColor, style, align.ToTextAlign(), Enums.VerticalAlign.Top, rightToLeft)) {
                    service.AddText(textProvider, strId, strId, bwTextData);
                }
            }

            return retval;
        }

        #endregion
    }
}
