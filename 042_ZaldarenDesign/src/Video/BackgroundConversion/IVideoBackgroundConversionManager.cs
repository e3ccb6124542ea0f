namespace Zaldaren.Design.Video.BackgroundConversion;

public interface IVideoBackgroundConversionManager
{
	//Will automatically skip any assets that already has a set alternate format or if it's the same type e.g. only start conversion for non webm assets.
	void EnsureWebmAlternateFormat(IProject project, IMutableVideoAsset videoAsset);
}
