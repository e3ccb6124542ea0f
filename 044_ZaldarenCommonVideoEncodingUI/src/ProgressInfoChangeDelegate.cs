namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Declares a callback that receives progress information as a string.
	/// </summary>
	public delegate void ProgressInfoChangeDelegate(string value);
	
}
