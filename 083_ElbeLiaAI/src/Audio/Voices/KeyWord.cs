/*
 * Holds one editable keyword string plus a flag marking it last.
 */
namespace ElbeLia.AI.Audio.Voices
{
    public sealed class KeyWord(string word)
    {
        public string Word { get; set; } = word;
        public bool IsLast { get; set; }
    }
}
