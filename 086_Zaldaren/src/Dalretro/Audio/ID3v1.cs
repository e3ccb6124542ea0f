/*
 * A plain container for song tag text, holding title, artist, album, year and comment, plus a
 * Genre value. Each property just stores and returns what it is given, with no trimming, length
 * limit or validation.
 */
namespace Dalretro.Audio
{
    public class ID3v1
    {
        
        /// <summary>
        /// Genre starts as Genre.None, while the string fields start null until set.
        /// </summary>
        private Genre genre = Genre.None;
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private string artist;
        public string Artist
        {
            get { return artist; }
            set { artist = value; }
        }
        private string album;
        public string Album
        {
            get { return album; }
            set { album = value; }
        }
        private string year;
        public string Year
        {
            get { return year; }
            set { year = value; }
        }
        private string comment;
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        public Genre Genre
        {
            get { return genre; }
            set { genre = value; }
        }
    }
}
