/*
 * Contract to record the remotely enabled feature names and query one by key.
 */
using System.Collections.Generic;

namespace Zaldaren.Configuration
{
  public interface IRemoteFeatureFlagRegistry
  {
    bool IsEnabledRemotely(string key);

    void SetEnabledFeatures(IEnumerable<string> featureNames);
  }
}
