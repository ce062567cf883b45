/*
 * Mirrors BinaryReaderEx for writing. A struct is marshalled into a pinned byte array and written
 * whole. Int, float and two-dimensional float arrays are packed into one byte buffer, four bytes
 * per element, and sent with a single Write call.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime.InteropServices;

public class BinaryWriterEx : BinaryWriter
{
	public BinaryWriterEx(Stream output) : base(output) {}

	public BinaryWriterEx(Stream output, Encoding encoding) : base(output, encoding) {}

	public BinaryWriterEx(string fileName, FileMode fileMode) : this(File.Open(fileName, fileMode, FileAccess.Write, FileShare.ReadWrite)) {}

	public BinaryWriterEx(string fileName) : this(fileName, FileMode.Create) {}

	public long Seek(long offset, SeekOrigin origin)
	{
		// Flushing first pushes any bytes the writer still holds to the stream, so they land at
		// the old position before the stream moves.
		Flush();
		return BaseStream.Seek(offset, origin);
	}
	
	/// <summary>
	/// The buffer is sized from the runtime type, so the object must be a marshallable struct or
	/// formatted class; passing false skips freeing old contents because the buffer is fresh.
	/// </summary>
	public void WriteStruct(object theStruct)
	{
		byte[] buffer = new byte[Marshal.SizeOf(theStruct.GetType())];

	    GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
	    Marshal.StructureToPtr(theStruct, handle.AddrOfPinnedObject(), false);
	    handle.Free();
	    Write(buffer);
	}
	
	public void Write(int[] array)
	{ 
		byte[] buffer = new byte[4 * array.Length];
		int n = 0;
		
		foreach (int f in array)
		{
	        byte[] buf = BitConverter.GetBytes(f);

	        buffer[n++] = buf[0];
	        buffer[n++] = buf[1];
	        buffer[n++] = buf[2];
	        buffer[n++] = buf[3];
		}
		
		Write(buffer);
	}
	
	public void Write(float[] array)
	{ 
		byte[] buffer = new byte[4 * array.Length];
		int n = 0;
		
		foreach (float f in array)
		{
	        byte[] buf = BitConverter.GetBytes(f);

	        buffer[n++] = buf[0];
	        buffer[n++] = buf[1];
	        buffer[n++] = buf[2];
	        buffer[n++] = buf[3];
		}
		
		Write(buffer);
	}
	
	/// <summary>
	/// Packs by the first index, then the second: for w = 2 and h = 3 the order is [0,0], [0,1],
	/// [0,2], [1,0], [1,1], [1,2]; w and h must not exceed the array's bounds.
	/// </summary>
	public void Write(float[,] array, int w, int h)
	{ 
		byte[] buffer = new byte[4 * w * h];
		int n = 0;
		
		for (int i = 0; i < w; i++) 
		{
			for (int j = 0; j < h; j++) 
			{	
		        byte[] buf = BitConverter.GetBytes(array[i, j]);
	
		        buffer[n++] = buf[0];
		        buffer[n++] = buf[1];
		        buffer[n++] = buf[2];
		        buffer[n++] = buf[3];
			}
		}
		
		Write(buffer);
	}
}
