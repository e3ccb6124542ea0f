/*
 * A plain mutable set of project totals, from slides through characters, with no logic; each count
 * is zero until a caller sets it.
 */
namespace Zaldaren.Globalization
{
    public sealed class ProjectContentCounts
    {

    public int Slides
        {
            get; set;
        }

        public int Scenes
        {
            get; set;
        }

        public int Layers
        {
            get; set;
        }

        public int MastersAndLayouts
        {
            get; set;
        }

        public int Strings
        {
            get; set;
        }
        public int Words
        {
            get; set;
        }
        public int Chars
        {
            get; set;
        }

    }

}
