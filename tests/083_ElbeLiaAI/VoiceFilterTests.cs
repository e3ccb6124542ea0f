using System.Linq;
using ElbeLia.AI.Audio.AudioV2.ViewModel;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Voices;
using Xunit;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// The voice tabs' filters (a filter whose options match the voice's typed value, as the tabs
    /// build them) over the program's list of legacy voices.
    /// </summary>
    public sealed class VoiceFilterTests
    {
        // The filter starts on its "all" option, which lets every voice through; choosing an option
        // keeps only the voices of that value and reports the option chosen before.
        [Fact]
        public void AGenderFilterKeepsOnlyTheVoicesOfTheChosenGender()
        {
            var voices = LegacyVoices.Voices.ToList();
            var filter = new AccountVoiceFilter<AccountVoiceFilterOption<SharedVoiceGender>>(
                "Gender", "Gender", voice => voice.Gender, (voice, option) => voice.GenderValue == option.MatchValue);
            var female = new AccountVoiceFilterOption<SharedVoiceGender>("Female", SharedVoiceGender.Female, "female");
            filter.AddOption(female);
            filter.AddOption(new AccountVoiceFilterOption<SharedVoiceGender>("Male", SharedVoiceGender.Male, "male"));
            filter.SelectedOption = filter.Options.First();
            VoiceFilterOption previous = null;
            filter.SelectionChanged += (_, option) => previous = option;

            Assert.True(filter.SelectedOption.IsAll);
            Assert.All(voices, voice => Assert.True(filter.IsMatch(voice)));

            filter.SelectedOption = female;

            Assert.True(previous.IsAll);
            var matching = voices.Where(filter.IsMatch).ToList();
            Assert.NotEmpty(matching);
            Assert.All(matching, voice => Assert.Equal(SharedVoiceGender.Female, voice.GenderValue));
            Assert.Equal(voices.Count(voice => voice.GenderValue == SharedVoiceGender.Female), matching.Count);
        }
    }
}
