using System;

namespace Zaldaren.Configuration.Internal
{
	/// <summary>
	/// Handles parsing 360 api uri file entries
	/// </summary>
	internal interface IFileSystemApiUriOverrideParser
	{
		// 360 shareStageApiUris
		bool TryGetServiceValue(string serviceName, out Uri uriOverride);

		void SetServiceValue(string serviceName, Uri uriOverride);
	}
}
