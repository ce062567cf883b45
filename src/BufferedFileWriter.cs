/*
 * Writes binary data to a file through a buffered stream and keeps the name of the file it opened.
 */
using UnityEngine;
using System.IO;

public class BufferedFileWriter : BinaryWriterEx
{
	public string FileName { get; private set; }
	
	/// <summary>
	/// FileMode.Create makes a new file or truncates an existing one; writes collect in a buffer of
	/// size bytes before they reach the file.
	/// </summary>
	public BufferedFileWriter(string fileName, int size) : base(new BufferedStream(new FileStream(fileName, FileMode.Create), size))
	{
		FileName = fileName;
	}

	/// <summary>
	/// Uses a 65536-byte buffer.
	/// </summary>
	public BufferedFileWriter(string fileName) : this(fileName, 65536) {}
}
