namespace Zaldaren.DataModel.Enums
{
    public static class PictogramExtensions
    {
        /// <summary>
        /// True for the four chevrons.
        /// </summary>
        public static bool IsChevron(this Pictogram value) =>
            value is Pictogram.LeftChevron or Pictogram.RightChevron or Pictogram.UpChevron or Pictogram.DownChevron;
    }
}
