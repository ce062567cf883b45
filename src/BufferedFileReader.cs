/*
 * Opens a file read-only behind a BufferedStream, with a 64 KiB buffer by default, and keeps the
 * path in FileName.
 */
using UnityEngine;
using System.IO;

public class BufferedFileReader : BinaryReaderEx
{
	public string FileName { get; private set; }
	
	public BufferedFileReader(string fileName, int size) : base(new BufferedStream(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), size))
	{
		FileName = fileName;
	}

	public BufferedFileReader(string fileName) : this(fileName, 65536) {}
}
