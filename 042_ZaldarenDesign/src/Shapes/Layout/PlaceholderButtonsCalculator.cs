/*
 * Chooses the ordered list of button kinds shown on an empty placeholder of a given type. The
 * Content and Picture lists depend on the AI assistant subscription feature. The Content, Movie
 * and Character lists also gain an AI avatar button when that feature is available. Feature flags
 * are read on every call, so results can change between calls. The order here becomes the
 * row-major order of the grid laid out by PlaceholderButtonsFactory.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

internal sealed class PlaceholderButtonsCalculator : IPlaceholderButtonsCalculator
{
    public IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> Calculate(PlaceholderType placeholderType)
    {
        // WebObject and Flash each map to a single fixed button.
        switch (placeholderType)
        {
            case PlaceholderType.Content:
                return CalculateContentPlaceholderButtons();
            case PlaceholderType.Picture:
                return CalculatePicturePlaceholderButtons();
            case PlaceholderType.WebObject:
                return new[] { Zaldaren.Design.Shapes.PlaceholderButton.WebObject };
            case PlaceholderType.Movie:
                return CalculateMoviePlaceholderButtons();
            case PlaceholderType.Character:
                return CalculateCharacterPlaceholderButtons();
            case PlaceholderType.Flash:
                return new[] { Zaldaren.Design.Shapes.PlaceholderButton.Flash };
            default:
                // Any other value, including undefined enum values, throws.
                throw new ArgumentOutOfRangeException(nameof(placeholderType), placeholderType, null);
        }
    }

    private IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> CalculateContentPlaceholderButtons()
    {
        // Without the subscription there are seven buttons and no AI entries.
        // PlaceholderButtonsFactory lays seven out as 3 columns by 3 rows.
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            return new List<Zaldaren.Design.Shapes.PlaceholderButton>
            {
                Zaldaren.Design.Shapes.PlaceholderButton.StockMedia,
                Zaldaren.Design.Shapes.PlaceholderButton.Picture,
                Zaldaren.Design.Shapes.PlaceholderButton.MediaLibrary,
                Zaldaren.Design.Shapes.PlaceholderButton.Movie,
                Zaldaren.Design.Shapes.PlaceholderButton.Character,
                Zaldaren.Design.Shapes.PlaceholderButton.Text,
                Zaldaren.Design.Shapes.PlaceholderButton.WebObject,
            };
        }

        // With the subscription, AiPicture follows Picture and AiText follows Text. That gives 9
        // buttons without the avatar (a 3 by 3 grid) or 10 with it (5 columns by 2 rows).
        var placeholderButtons = new List<Zaldaren.Design.Shapes.PlaceholderButton>
        {
            Zaldaren.Design.Shapes.PlaceholderButton.StockMedia,
            Zaldaren.Design.Shapes.PlaceholderButton.Picture,
            Zaldaren.Design.Shapes.PlaceholderButton.AiPicture,
            Zaldaren.Design.Shapes.PlaceholderButton.MediaLibrary,
            Zaldaren.Design.Shapes.PlaceholderButton.Movie,
            Zaldaren.Design.Shapes.PlaceholderButton.Character,
        };

        // The avatar, when added, sits between Character and Text.
        AddAiAvatarButton(placeholderButtons);

        placeholderButtons.Add(Zaldaren.Design.Shapes.PlaceholderButton.Text);
        placeholderButtons.Add(Zaldaren.Design.Shapes.PlaceholderButton.AiText);
        placeholderButtons.Add(Zaldaren.Design.Shapes.PlaceholderButton.WebObject);

        return placeholderButtons;
    }

    private IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> CalculatePicturePlaceholderButtons()
    {
        // Three buttons without the subscription. With it, AiPicture makes four, which the factory
        // lays out as a 2 by 2 grid.
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            return new List<Zaldaren.Design.Shapes.PlaceholderButton>
            {
                Zaldaren.Design.Shapes.PlaceholderButton.StockPhoto,
                Zaldaren.Design.Shapes.PlaceholderButton.Picture,
                Zaldaren.Design.Shapes.PlaceholderButton.MediaLibrary,
            };
        }

        return new List<Zaldaren.Design.Shapes.PlaceholderButton>
        {
            Zaldaren.Design.Shapes.PlaceholderButton.StockPhoto,
            Zaldaren.Design.Shapes.PlaceholderButton.Picture,
            Zaldaren.Design.Shapes.PlaceholderButton.AiPicture,
            Zaldaren.Design.Shapes.PlaceholderButton.MediaLibrary,
        };
    }

    /// <summary>
    /// Two buttons, or three with the avatar.
    /// </summary>
    private IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> CalculateMoviePlaceholderButtons()
    {
        var placeholderButtons = new List<Zaldaren.Design.Shapes.PlaceholderButton>
        {
            Zaldaren.Design.Shapes.PlaceholderButton.StockVideo,
            Zaldaren.Design.Shapes.PlaceholderButton.Movie,
        };

        AddAiAvatarButton(placeholderButtons);

        return placeholderButtons;
    }

    /// <summary>
    /// One button, or two with the avatar.
    /// </summary>
    private IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> CalculateCharacterPlaceholderButtons()
    {
        var placeholderButtons = new List<Zaldaren.Design.Shapes.PlaceholderButton>
        {
            Zaldaren.Design.Shapes.PlaceholderButton.Character
        };

        AddAiAvatarButton(placeholderButtons);

        return placeholderButtons;
    }

    private static void AddAiAvatarButton(ICollection<Zaldaren.Design.Shapes.PlaceholderButton> buttons)
    {
        // This check is independent of the subscription check, so the avatar can appear without
        // the other AI buttons.
        if (Features.AiAvatarsAvailable.IsAvailable())
        {
            buttons.Add(Zaldaren.Design.Shapes.PlaceholderButton.AiAvatar);
        }
    }
}
