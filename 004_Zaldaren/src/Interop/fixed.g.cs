using System;

namespace Interop
{
	internal class RenderTextureHandle : IDisposable
	{
		private Zaldaren.Replay.Platform.IRenderTexture texture;

		public RenderTextureHandle()
		{
			texture = null;
		}

		public Zaldaren.Replay.Platform.IRenderTexture get()
		{
			return texture;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public Zaldaren.Replay.Platform.IRenderTexture op_MemberSelection()
		{
			return texture;
		}

		public void reset()
		{
			Zaldaren.Replay.Platform.IRenderTexture iRenderTexture = texture;
			if (iRenderTexture != null)
			{
				iRenderTexture.Dispose();
				texture = null;
			}
		}

		public void reset(Zaldaren.Replay.Platform.IRenderTexture _new_ptr)
		{
			Zaldaren.Replay.Platform.IRenderTexture iRenderTexture = texture;
			if (iRenderTexture != _new_ptr)
			{
				if (texture != null)
				{
					IDisposable disposable = iRenderTexture;
					disposable?.Dispose();
				}
				texture = _new_ptr;
			}
		}

		protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Zaldaren.Replay.Platform.IRenderTexture iRenderTexture = texture;
				if (iRenderTexture != null)
				{
					IDisposable disposable = iRenderTexture;
					disposable?.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	internal class MemoryTextureHandle : IDisposable
	{
		private Zaldaren.Replay.Platform.IMemoryTexture texture;

		public MemoryTextureHandle()
		{
			texture = null;
		}

		public Zaldaren.Replay.Platform.IMemoryTexture get()
		{
			return texture;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public Zaldaren.Replay.Platform.IMemoryTexture op_MemberSelection()
		{
			return texture;
		}

		public void reset()
		{
			Zaldaren.Replay.Platform.IMemoryTexture iMemoryTexture = texture;
			if (iMemoryTexture != null)
			{
				iMemoryTexture.Dispose();
				texture = null;
			}
		}

		public void reset(Zaldaren.Replay.Platform.IMemoryTexture _new_ptr)
		{
			Zaldaren.Replay.Platform.IMemoryTexture iMemoryTexture = texture;
			if (iMemoryTexture != _new_ptr)
			{
				if (texture != null)
				{
					IDisposable disposable = iMemoryTexture;
					disposable?.Dispose();
				}
				texture = _new_ptr;
			}
		}

		protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Zaldaren.Replay.Platform.IMemoryTexture iMemoryTexture = texture;
				if (iMemoryTexture != null)
				{
					IDisposable disposable = iMemoryTexture;
					disposable?.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

internal partial class BufferOwner : IDisposable
{
	protected unsafe Zaldaren.Replay.Platform.RenderToTextureSession* session;

	protected long memoryPressure;

	public unsafe BufferOwner()
	{
		session = null;
		memoryPressure = 0L;
	}

	private unsafe void ReleaseNativeState()
	{
		long num = memoryPressure;
		if (0L < num)
		{
			GC.RemoveMemoryPressure(num);
		}
		else if (num < 0L)
		{
			GC.AddMemoryPressure(-num);
		}
		memoryPressure = 0L;
		((BufferBase)this).resetPtr(null);
	}

	public unsafe void reset()
	{
		long num = memoryPressure;
		if (0L < num)
		{
			GC.RemoveMemoryPressure(num);
		}
		else if (num < 0L)
		{
			GC.AddMemoryPressure(-num);
		}
		memoryPressure = 0L;
		((BufferBase)this).resetPtr(null);
	}

	public unsafe void reset(Zaldaren.Replay.Platform.RenderToTextureSession* newSession)
	{
		long newPressure;
		if (newSession != null)
		{
			long sessionPressure = 228L;
			newPressure = sessionPressure;
		}
		else
		{
			newPressure = 0L;
		}
		long oldPressure = memoryPressure;
		if (newPressure < oldPressure)
		{
			GC.RemoveMemoryPressure(oldPressure - newPressure);
		}
		else if (oldPressure < newPressure)
		{
			GC.AddMemoryPressure(newPressure - oldPressure);
		}
		memoryPressure = newPressure;
		((BufferBase)this).resetPtr(newSession);
	}

	public unsafe void reset(Zaldaren.Replay.Platform.RenderToTextureSession* newSession, long memoryPressure)
	{
		long num = this.memoryPressure;
		if (memoryPressure < num)
		{
			GC.RemoveMemoryPressure(num - memoryPressure);
		}
		else if (num < memoryPressure)
		{
			GC.AddMemoryPressure(memoryPressure - num);
		}
		this.memoryPressure = memoryPressure;
		((BufferBase)this).resetPtr(newSession);
	}

	public long MemoryPressure
	{
		get
		{
			return memoryPressure;
		}
		set
		{
			long num = memoryPressure;
			if (value < num)
			{
				GC.RemoveMemoryPressure(num - value);
			}
			else if (num < value)
			{
				GC.AddMemoryPressure(value - num);
			}
			memoryPressure = value;
		}
	}

	protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseNativeState();
			return;
		}
		ReleaseNativeMemory();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
