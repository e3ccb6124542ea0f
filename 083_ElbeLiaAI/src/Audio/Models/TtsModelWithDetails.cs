/*
 * Couples an offered TtsModel with the AiTtsModel entry whose ModelId equals its Id.
 */
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Audio.Models;

internal sealed record TtsModelWithDetails(TtsModel Model, AiTtsModel ApiModel);
