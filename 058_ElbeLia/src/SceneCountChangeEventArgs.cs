/*
 * Event data for a change in scene count, carrying a RebindScene flag that is fixed at
 * construction.
 */
using System;

namespace ElbeLia
{
    public class SceneCountChangeEventArgs : EventArgs
    {
        #region properties

        public bool RebindScene { get; }

        #endregion

        #region ctor's
            
            public SceneCountChangeEventArgs(bool rebindScene)
        {
            RebindScene = rebindScene;
        }

        #endregion
    }
}
