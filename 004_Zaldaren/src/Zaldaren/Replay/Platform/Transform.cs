/*
 * Holds one D3DX matrix inside a MatrixHolder and rebuilds it with D3DX helpers as a scaling,
 * translation or camera-distance matrix, or multiplies another matrix into it in place. Callers
 * read the raw pointer through op_Implicit or op_AddressOf, and Dispose releases the holder.
 */
namespace Zaldaren.Replay.Platform
{
    using System;
    using Zaldaren.Drawing;

    internal unsafe class Transform
        : IDisposable
    {
        readonly MatrixHolder matrix = new MatrixHolder();

        public unsafe D3DXMATRIX* op_Implicit()
        {
            return this.matrix.get();
        }

        public unsafe D3DXMATRIX* op_AddressOf()
        {
            return this.matrix.get();
        }

        /// <summary>
        /// Each setter overwrites the whole matrix, so SetScaling after SetTranslation discards the
        /// translation; combine matrices with op_MultiplicationAssignment instead.
        /// </summary>
        public void SetScaling(float s)
        {
            Module1.D3DXMatrixScaling(this.matrix.get(), s, s, s);
        }

        public void SetScaling(float sx, float sy, float sz)
        {
            Module1.D3DXMatrixScaling(this.matrix.get(), sx, sy, sz);
        }


        public void SetTranslation(Point3F offset)
        {
            Module1.D3DXMatrixTranslation(this.matrix.get(), offset.X, offset.Y, offset.Z);
        }

        public void SetTranslation(float x, float y, float z)
        {
            Module1.D3DXMatrixTranslation(this.matrix.get(), x, y, z);
        }

        /// <summary>
        /// Pushes the scene back along Z, so a distance of 5 yields a translation of (0, 0, -5).
        /// </summary>
        public void SetView(float distance)
        {
            // 由于使用左手系坐标，摄像机的位置变换要考虑fZ\cmax
            Module1.D3DXMatrixTranslation(this.matrix.get(), 0f, 0f, -distance);
        }

        public unsafe void op_MultiplicationAssignment(D3DXMATRIX* other)
        {
            Module1.MultiplyAssign(this.matrix.get(), other);
        }

        #region IDisposable 成员

        /// <summary>
        /// Only the explicit Dispose path frees the holder; with false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool beforeFinalization)
        {
            if (beforeFinalization)
            {
                this.matrix.Dispose();
            }
        }

        public void Dispose()
        {
            // 执行实际的丢弃/清理工作
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
