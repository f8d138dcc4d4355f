/*
 * Gives a stack-based runtime file I/O through interrupts. It opens files into a table of streams
 * indexed by small integers, reads and writes binary values through those indices, and closes
 * them. HandleInterrupt reads an operation code from the element `count` places below the top of
 * the stack and takes its arguments from the elements above it. It writes results into the
 * existing top element in place rather than pushing new ones. Slots freed by closing are reused by
 * later opens, and Finish closes whatever is still open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

using Eldetro.IXPL.Runtime;

namespace Eldetro
{
	public class MyIH : InterruptHandler
	{
		private static readonly System.Text.Encoding utf32 = System.Text.Encoding.UTF32;
		
		private static CultureInfo invariantCulture = CultureInfo.InvariantCulture;
		
		/// <summary>
		/// Table of open streams. A stream's position in this list is the integer handle given to
		/// the program, and a null entry is a closed slot that the next open may reuse.
		/// </summary>
		private readonly List<Stream> fileStreams;
		/// <summary>
		/// Scratch buffer shared by every read. Eight bytes holds the largest value read (a long or
		/// double), and each read's bytes are converted before the next read overwrites them.
		/// </summary>
		private static readonly byte[] buf8 = new byte[8];
		
		public MyIH()
		{
			fileStreams = new List<Stream>();
		}
		
		/// <summary>
		/// Closes each still-open stream, which also pushes any buffered writes to disk, and nulls
		/// its slot. The list keeps its length, so old handles now fail validation instead of
		/// indexing out of range.
		/// </summary>
		public void Finish()
		{
			for (int a = 0; a != fileStreams.Count; a++)
				if (fileStreams[a] != null)
				{
					fileStreams[a].Close();
					fileStreams[a] = null;
				}
		}

		/// <summary>
		/// `count` is how many top stack elements belong to this interrupt, with the deepest of
		/// them holding the operation code. Nothing is popped here. For example, closing handle 1
		/// expects the stack to end with SE_Int 2, SE_Int 1 and count 2.
		/// </summary>
		public void HandleInterrupt(List<StackElement> stack, int count)
		{
			// Close is the only two-element interrupt: the code, then the handle.
			if (count == 2 && stack[stack.Count - 2] is SE_Int && ((SE_Int) stack[stack.Count - 2]).Value == 2) // FILE_CLOSE
			{
				int index = ((SE_Int) stack[stack.Count - 1]).Value;
				// Rejects negative handles, handles past the table and already-closed slots, so
				// closing the same handle twice throws on the second call.
				if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
					throw new ApplicationException("Interrupt FILE_CLOSE: Invalid file stream specified.");
				fileStreams[index].Close();
				fileStreams[index] = null;
				return;
			}
			
			// Three-element interrupts: code, then one argument (a path or a handle), then the top
			// element, which is either the value to write or the slot that receives the result.
			if (count == 3 && stack[stack.Count - 3] is SE_Int)
				switch (((SE_Int) stack[stack.Count - 3]).Value)
				{
					case 0: // FILE_OPEN_WRITE
					{
						// Uses the lowest free slot. With slots [s0, null, s2] the new stream gets
						// handle 1, and with no null slot it is appended and gets handle Count.
						int freshIndex = -1;
						// The path arrives as an int array and is turned into a string by
						// Runtime.IntArrayToString. File.Create truncates an existing file. The
						// file is opened before the slot search, so if opening throws the table is
						// left unchanged.
						Stream fs = new BufferedStream(File.Create(Runtime.IntArrayToString((SE_Array) stack[stack.Count - 2])));
						for (int a = 0; a != fileStreams.Count; a++)
							if (fileStreams[a] == null)
							{
								fileStreams[a] = fs;
								freshIndex = a;
								break;
							}
						if (freshIndex == -1)
						{
							freshIndex = fileStreams.Count;
							fileStreams.Add(fs);
						}
						((SE_Int) stack[stack.Count - 1]).Value = freshIndex;
						return;
					}
					case 1: // FILE_OPEN_READ
					{
						int freshIndex = -1;
						// Same slot reuse as the write case, but the file must already exist and
						// the stream is read-only.
						Stream fs = new BufferedStream(File.OpenRead(Runtime.IntArrayToString((SE_Array) stack[stack.Count - 2])));
						for (int a = 0; a != fileStreams.Count; a++)
							if (fileStreams[a] == null)
							{
								fileStreams[a] = fs;
								freshIndex = a;
								break;
							}
						if (freshIndex == -1)
						{
							freshIndex = fileStreams.Count;
							fileStreams.Add(fs);
						}
						((SE_Int) stack[stack.Count - 1]).Value = freshIndex;
						return;
					}
					case 3: // FILE_LENGTH
					{
						// Takes a path rather than a handle, so the file does not need to be open.
						// Lengths above int.MaxValue (2,147,483,647) are refused because the
						// result slot holds an SE_Int.
						long length = new FileInfo(Runtime.IntArrayToString((SE_Array) stack[stack.Count - 2])).Length;
						if (length > int.MaxValue)
							throw new ApplicationException("Can't handle files greater than " + int.MaxValue + " bytes.");
						((SE_Int) stack[stack.Count - 1]).Value = (int) length;
						return;
					}
					case 4: // length of an open file stream
					{
						// Unlike case 3, this takes a handle, and reports the length of that
						// stream under the same int limit.
						long length = fileStreams[((SE_Int) stack[stack.Count - 2]).Value].Length;
						if (length > int.MaxValue)
							throw new ApplicationException("Can't handle files greater than " + int.MaxValue + " bytes.");
						((SE_Int) stack[stack.Count - 1]).Value = (int) length;
						return;
					}
					case 5: // FILE_WRITE_BYTE
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_BYTE: Invalid file stream specified.");
						// The cast keeps only the low 8 bits, so 300 is written as 44 and -1 as
						// 255.
						fileStreams[index].WriteByte((byte) ((SE_Int) stack[stack.Count - 1]).Value);
						return;
					}
					case 6: // FILE_WRITE_INT
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_INT: Invalid file stream specified.");
						// BitConverter emits the host's byte order. On a little-endian machine, 1
						// is written as 01 00 00 00, and the matching read case decodes it back
						// the same way.
						fileStreams[index].Write(BitConverter.GetBytes(((SE_Int) stack[stack.Count - 1]).Value), 0, 4);
						return;
					}
					case 7: // FILE_WRITE_LONG
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_LONG: Invalid file stream specified.");
						// The top element must be an SE_Long here; another element type makes the
						// cast throw before anything is written.
						fileStreams[index].Write(BitConverter.GetBytes(((SE_Long) stack[stack.Count - 1]).Value), 0, 8);
						return;
					}
					case 8: // FILE_WRITE_FLOAT
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_FLOAT: Invalid file stream specified.");
						fileStreams[index].Write(BitConverter.GetBytes(((SE_Float) stack[stack.Count - 1]).Value), 0, 4);
						return;
					}
					case 9: // FILE_WRITE_DOUBLE
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_DOUBLE: Invalid file stream specified.");
						fileStreams[index].Write(BitConverter.GetBytes(((SE_Double) stack[stack.Count - 1]).Value), 0, 8);
						return;
					}
					case 10: // FILE_WRITE_BYTES
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_BYTES: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						List<StackElement> array = ((SE_Array) stack[stack.Count - 1]).Value;
						// Each element is written as one byte, truncated as in FILE_WRITE_BYTE,
						// and an empty array writes nothing.
						foreach (StackElement se in array)
							fs.WriteByte((byte) ((SE_Int) se).Value);
						return;
					}
					case 11: // FILE_WRITE_INTS
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_INTS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						List<StackElement> array = ((SE_Array) stack[stack.Count - 1]).Value;
						// Each element takes 4 bytes in host order, so an array of 3 ints writes
						// 12 bytes.
						foreach (StackElement se in array)
							fs.Write(BitConverter.GetBytes(((SE_Int) se).Value), 0, 4);
						return;
					}
					case 12: // FILE_WRITE_LONGS
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_LONGS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						List<StackElement> array = ((SE_Array) stack[stack.Count - 1]).Value;
						foreach (StackElement se in array)
							fs.Write(BitConverter.GetBytes(((SE_Long) se).Value), 0, 8);
						return;
					}
					case 13: // FILE_WRITE_FLOATS
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_FLOATS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						List<StackElement> array = ((SE_Array) stack[stack.Count - 1]).Value;
						foreach (StackElement se in array)
							fs.Write(BitConverter.GetBytes(((SE_Float) se).Value), 0, 4);
						return;
					}
					case 14: // FILE_WRITE_DOUBLES
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_WRITE_DOUBLES: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						List<StackElement> array = ((SE_Array) stack[stack.Count - 1]).Value;
						foreach (StackElement se in array)
							fs.Write(BitConverter.GetBytes(((SE_Double) se).Value), 0, 8);
						return;
					}
					case 15: // FILE_READ_BYTE
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_BYTE: Invalid file stream specified.");
						// Any count other than 1, including 0 at end of stream, is reported as
						// passing the end of the file.
						int a = fileStreams[index].Read(buf8, 0, 1);
						if (a != 1)
							throw new ApplicationException("Interrupt FILE_READ_BYTE: Passed end of file stream.");
						((SE_Int) stack[stack.Count - 1]).Value = buf8[0];
						return;
					}
					case 16: // FILE_READ_INT
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_INT: Invalid file stream specified.");
						// Reads into the shared buffer and converts with BitConverter in host
						// order, matching FILE_WRITE_INT so values round-trip on the same kind of
						// machine.
						int a = fileStreams[index].Read(buf8, 0, 4);
						if (a != 4)
							throw new ApplicationException("Interrupt FILE_READ_INT: Passed end of file stream.");
						((SE_Int) stack[stack.Count - 1]).Value = BitConverter.ToInt32(buf8, 0);
						return;
					}
					case 17: // FILE_READ_LONG
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_LONG: Invalid file stream specified.");
						int a = fileStreams[index].Read(buf8, 0, 8);
						if (a != 8)
							throw new ApplicationException("Interrupt FILE_READ_LONG: Passed end of file stream.");
						((SE_Long) stack[stack.Count - 1]).Value = BitConverter.ToInt64(buf8, 0);
						return;
					}
					case 18: // FILE_READ_FLOAT
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_FLOAT: Invalid file stream specified.");
						int a = fileStreams[index].Read(buf8, 0, 4);
						if (a != 4)
							throw new ApplicationException("Interrupt FILE_READ_FLOAT: Passed end of file stream.");
						((SE_Float) stack[stack.Count - 1]).Value = BitConverter.ToSingle(buf8, 0);
						return;
					}
					case 19: // FILE_READ_DOUBLE
					{
						int index = ((SE_Int) stack[stack.Count - 2]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_DOUBLE: Invalid file stream specified.");
						int a = fileStreams[index].Read(buf8, 0, 8);
						if (a != 8)
							throw new ApplicationException("Interrupt FILE_READ_DOUBLE: Passed end of file stream.");
						((SE_Double) stack[stack.Count - 1]).Value = BitConverter.ToDouble(buf8, 0);
						return;
					}
				}
			
			// Four-element interrupts: code, handle, number of elements to read, then the array
			// element whose contents are replaced.
			if (count == 4 && stack[stack.Count - 4] is SE_Int)
				switch (((SE_Int) stack[stack.Count - 4]).Value)
				{
					case 20: // FILE_READ_BYTES
					{
						int index = ((SE_Int) stack[stack.Count - 3]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_BYTES: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						// Element count, not byte count. A count of 0 skips the loop and leaves
						// the array empty.
						int count2 = ((SE_Int) stack[stack.Count - 2]).Value;
						SE_Array array = (SE_Array) stack[stack.Count - 1];
						// The results are gathered into a new list and assigned only after the
						// loop. If the stream ends partway, the exception leaves the caller's
						// array as it was, though the bytes already read are consumed from the
						// stream.
						List<StackElement> a = new List<StackElement>();
						for (int abba = 0; abba != count2; abba++)
						{
							// Each element is fetched with its own Read call through buf8, with no
							// bulk read.
							int length = fs.Read(buf8, 0, 1);
							if (length != 1)
								throw new ApplicationException("Interrupt FILE_READ_BYTES: Passed end of file stream.");
							a.Add(new SE_Int(buf8[0]));
						}
						array.Value = a;
						return;
					}
					case 21: // FILE_READ_INTS
					{
						int index = ((SE_Int) stack[stack.Count - 3]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_INTS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						int count2 = ((SE_Int) stack[stack.Count - 2]).Value;
						SE_Array array = (SE_Array) stack[stack.Count - 1];
						List<StackElement> a = new List<StackElement>();
						for (int abba = 0; abba != count2; abba++)
						{
							// Each int needs exactly 4 bytes, so a count of 3 consumes 12 bytes,
							// and a short read on any element aborts the whole call.
							int length = fs.Read(buf8, 0, 4);
							if (length != 4)
								throw new ApplicationException("Interrupt FILE_READ_INTS: Passed end of file stream.");
							a.Add(new SE_Int(BitConverter.ToInt32(buf8, 0)));
						}
						array.Value = a;
						return;
					}
					case 22: // FILE_READ_LONGS
					{
						int index = ((SE_Int) stack[stack.Count - 3]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_LONGS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						int count2 = ((SE_Int) stack[stack.Count - 2]).Value;
						SE_Array array = (SE_Array) stack[stack.Count - 1];
						List<StackElement> a = new List<StackElement>();
						for (int abba = 0; abba != count2; abba++)
						{
							int length = fs.Read(buf8, 0, 8);
							if (length != 8)
								throw new ApplicationException("Interrupt FILE_READ_LONGS: Passed end of file stream.");
							// Each element becomes a new SE_Long, unlike the single-value reads,
							// which overwrite an existing element.
							a.Add(new SE_Long(BitConverter.ToInt64(buf8, 0)));
						}
						array.Value = a;
						return;
					}
					case 23: // FILE_READ_FLOATS
					{
						int index = ((SE_Int) stack[stack.Count - 3]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_FLOATS: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						int count2 = ((SE_Int) stack[stack.Count - 2]).Value;
						SE_Array array = (SE_Array) stack[stack.Count - 1];
						List<StackElement> a = new List<StackElement>();
						for (int abba = 0; abba != count2; abba++)
						{
							int length = fs.Read(buf8, 0, 4);
							if (length != 4)
								throw new ApplicationException("Interrupt FILE_READ_FLOATS: Passed end of file stream.");
							// Floats are rebuilt from 4 bytes in host order, the same layout
							// FILE_WRITE_FLOATS produces.
							a.Add(new SE_Float(BitConverter.ToSingle(buf8, 0)));
						}
						array.Value = a;
						return;
					}
					case 24: // FILE_READ_DOUBLES
					{
						int index = ((SE_Int) stack[stack.Count - 3]).Value;
						if (index < 0 || index >= fileStreams.Count || fileStreams[index] == null)
							throw new ApplicationException("Interrupt FILE_READ_DOUBLES: Invalid file stream specified.");
						Stream fs = fileStreams[index];
						int count2 = ((SE_Int) stack[stack.Count - 2]).Value;
						SE_Array array = (SE_Array) stack[stack.Count - 1];
						List<StackElement> a = new List<StackElement>();
						for (int abba = 0; abba != count2; abba++)
						{
							int length = fs.Read(buf8, 0, 8);
							if (length != 8)
								throw new ApplicationException("Interrupt FILE_READ_DOUBLES: Passed end of file stream.");
							// Doubles take 8 bytes each, so a count of 2 needs 16 bytes left in
							// the stream.
							a.Add(new SE_Double(BitConverter.ToDouble(buf8, 0)));
						}
						array.Value = a;
						return;
					}
				}
				
			// Reached by any combination that no branch above handles. That includes an unknown
			// code for the given count, such as code 2 with count 3, a matching count whose code
			// element is not an SE_Int, and any other count.
			throw new ApplicationException("Invalid interrupt triggered.");
		}
	}
}
