/*
 * Reports the shape and asset of inserted audio, whether it replaced existing audio, and a
 * favorite offer.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

internal sealed record InsertGeneratedAudioV2ToolResponse(string Message, string ShapeId, string AssetId,
    bool ReplacedExisting, FavoriteOfferModel FavoriteOffer);
