/*
 * Keeps a camera distance along the view axis and two transforms built from it. The view transform
 * moves to (0, 0, -distance) whenever the distance changes. The projection transform is rebuilt
 * from the distance and a frame size on each request. FocalLength is the same distance scaled by
 * 12, so both properties read and write one field.
 */
using System;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal class Camera : ICamera, IDisposable
    {
        private float _distance;
        private readonly Transform _view;
        private readonly Transform _projection;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally disposes the view even if disposing the projection throws.
                try
                {
                    _projection.Dispose();
                }
                finally
                {
                    _view.Dispose();
                }
            }
        }

        #region ICamera Members

        public float FocalLength
        {
            get
            {
                return this._distance*12;
            }
            set
            {
                // Setting 24 stores a distance of 2 and moves the view to (0, 0, -2); reading it
                // back gives 2 * 12 = 24.
                var distance = value/12;

                if (this._distance != distance)
                {
                    this._distance = distance;
                    this._view.SetTranslation(0, 0, -distance);
                }
            }
        }

        public float Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                if (this._distance != value)
                {
                    this._distance = value;
                    this._view.SetTranslation(0, 0, -value);
                }
            }
        }

        public virtual Transform View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// The same projection object is updated and returned on every call, so a projection
        /// returned earlier changes when this is called again with another frame size or distance.
        /// </summary>
        public virtual Transform GetProjection(FrameSize frameSize)
        {
            _projection.SetProjection(
                _distance,
                frameSize);
            return _projection;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
