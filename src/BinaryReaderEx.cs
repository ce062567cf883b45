/*
 * Extends BinaryReader with two kinds of helper. One reads a struct by marshalling raw bytes
 * through a pinned buffer. The other reads a fixed count of ints or floats at four bytes each. The
 * file-name constructors open the file read-only while still letting other handles write to it.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime.InteropServices;

public class BinaryReaderEx : BinaryReader
{
	public BinaryReaderEx(Stream input) : base(input) {}

	public BinaryReaderEx(Stream input, Encoding encoding) : base(input, encoding) {}

	public BinaryReaderEx(string fileName, FileMode fileMode) : this(File.Open(fileName, fileMode, FileAccess.Read, FileShare.ReadWrite)) {}

	public BinaryReaderEx(string fileName) : this(fileName, FileMode.Open) {}
	
	/// <summary>
	/// Reads exactly Marshal.SizeOf(T) bytes; a short read at the end of the stream throws
	/// EndOfStreamException instead of marshalling a partly filled buffer.
	/// </summary>
	public T ReadStruct<T>()
	{
	    Type type = typeof(T);
	    int size = Marshal.SizeOf(type);
	    byte[] buffer = ReadBytes(size);
	    if (buffer.Length < size)
	        throw new EndOfStreamException();
	 
	    // Pinning stops the garbage collector moving the array while PtrToStructure copies from
	    // its address.
	    GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
	    T temp = (T) Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
	    handle.Free();
	 
	    return temp;
	}

	public long Seek(long offset, SeekOrigin origin)
	{
		return BaseStream.Seek(offset, origin);
	}
	
	/// <summary>
	/// length counts elements, not bytes, so length 3 consumes 12 bytes; BitConverter decodes in
	/// the machine's byte order, and ReadFloatArray follows the same layout.
	/// </summary>
	public int[] ReadIntArray(int length)
	{
		int[] f = new int[length];
		byte[] buffer = ReadBytes(length * 4);
		int n = 0;
		for (int i = 0; i < length; i++)
		{
			f[i] = BitConverter.ToInt32(buffer, n);
			n += 4;
		}		
		
		return f;
	}
	
	public float[] ReadFloatArray(int length)
	{		
		float[] f = new float[length];		
		byte[] buffer = ReadBytes(length * 4);
		
		int n = 0;
		for (int i = 0; i < length; i++)
		{
			f[i] = BitConverter.ToSingle(buffer, n);
			n += 4;
		}
		
		return f;
	}
}
