/*
 * Converts a compiled program between three forms: the in-memory Program, a readable text dump,
 * and a binary file. The in-memory form holds a flat code list plus an initialization address and
 * a table of named function addresses. DumpToFile and SaveToFile walk the code list and choose
 * each element's output by its runtime type. LoadFromFile works the other way: it reads an opcode
 * byte, and the opcode decides how many operand bytes follow and what type they become. Saving and
 * loading share static stream fields and a static scratch buffer through the read and write
 * helpers, which use them for the whole call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using static Eldetro.Common.Common;

namespace Eldetro.IXPL.Runtime
{
    public class Program
    {
        /// <summary>
        /// Written as raw UTF-8 bytes with no length prefix; the loader reads back exactly this
        /// many bytes, which works because every character here is one byte in UTF-8.
        /// </summary>
        public const string DatFormatString = "IXPLDATA";
        /// <summary>
        /// Written as 4 bytes right after the header text; LoadFromFile rejects a file holding any
        /// other value.
        /// </summary>
        public const uint DatFormatVersion = 20141021;

        /// <summary>
        /// Opcodes and their operands sit side by side in one list as boxed values, and each
        /// element's runtime type decides how it is dumped or saved.
        /// </summary>
        public readonly List<object> Code;
        public readonly int InitializationAddress;
        /// <summary>
        /// Saved with a count prefix, and each name is prefixed by its UTF-8 byte length.
        /// </summary>
        public readonly Dictionary<string, int> GlobalFunctionAddresses;

        /// <summary>
        /// Keeps the given references as they are, so later changes to the list or dictionary show
        /// through this Program.
        /// </summary>
        public Program(List<object> code, int initializationAddress, Dictionary<string, int> globalFunctionAddresses)
        {
            Code = code;
            InitializationAddress = initializationAddress;
            GlobalFunctionAddresses = globalFunctionAddresses;
        }

        public void DumpToFile(string filePath)
        {
            StreamWriter w = null;
            try
            {
                w = MakeStreamWriter(new BufferedStream(File.Create(filePath)));

                var en = Environment.NewLine;
                w.Write("File format: ");
                w.Write(DatFormatString);
                w.Write(DatFormatVersion);
                w.Write(en);
                w.Write("Initialization address: ");
                w.Write(InitializationAddress);
                w.Write(en);
                w.Write("Global function addresses (");
                w.Write(GlobalFunctionAddresses.Count);
                w.Write("):");
                w.Write(en);
                foreach (var kvp in GlobalFunctionAddresses)
                {
                    w.Write('\t');
                    w.Write(kvp.Key);
                    w.Write(": ");
                    w.Write(kvp.Value);
                    w.Write(en);
                }
                w.Write("Code (");
                w.Write(Code.Count);
                w.Write("):");
                {
                    // Pads every printed index to the digit count of the last index that holds an
                    // Instruction. For example, with the last Instruction at index 147, the width
                    // is 3 and index 5 is printed with two leading spaces.
                    int maxDigits = -1;
                    // Scans backwards so that the first Instruction found is the last one in the
                    // list.
                    for (int digits = Code.Count - 1; digits != -1; digits--)
                        if (Code[digits] is Instruction)
                        {
                            maxDigits = digits.ToString().Length;
                            break;
                        }
                    for (int i = 0; i != Code.Count; i++)
                    {
                        var t = Code[i];
                        // Operand values are written inline after a space, so each one stays on
                        // the same line as the opcode before it.
                        if (t is int)
                        {
                            w.Write(" int(");
                            w.Write(((int) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is long)
                        {
                            w.Write(" long(");
                            w.Write(((long) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is float)
                        {
                            w.Write(" float(");
                            w.Write(((float) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is double)
                        {
                            w.Write(" double(");
                            w.Write(((double) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is byte)
                        {
                            w.Write(" ubyte(");
                            w.Write(((byte) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is sbyte)
                        {
                            w.Write(" sbyte(");
                            w.Write(((sbyte) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is short)
                        {
                            w.Write(" short(");
                            w.Write(((short) t).ToString(invariantCulture));
                            w.Write(')');
                        }
                        else if (t is InstructionObjFunc)
                        {
                            w.Write(' ');
                            w.Write((InstructionObjFunc) t);
                        }
                        else
                        {
                            w.Write(en);
                            w.Write('\t');
                            var s = i.ToString();
                            for (int j = maxDigits - s.Length; j != 0; j--)
                                w.Write(' ');
                            w.Write(s);
                            w.Write(' ');
                            w.Write((Instruction) t);
                        }
                    }
                    // Ends the last instruction line, since every line break is written before an
                    // instruction rather than after it.
                    w.Write(en);
                }
            }
            finally
            {
                if (w != null)
                    w.Close();
            }
        }

        public void SaveToFile(string filePath)
        {
            w = null;
            try
            {
                w = new BufferedStream(File.Create(filePath));
                // Header layout: name text, 4-byte version, 4-byte init address, 4-byte entry
                // count, then each entry's name length, name bytes and address. BitConverter uses
                // the machine's byte order, so the loader assumes the same order.
                write(utf8.GetBytes(DatFormatString));
                write(BitConverter.GetBytes(DatFormatVersion));
                write(BitConverter.GetBytes(InitializationAddress));
                write(BitConverter.GetBytes(GlobalFunctionAddresses.Count));
                foreach (var kvp in GlobalFunctionAddresses)
                {
                    var bytes = utf8.GetBytes(kvp.Key);
                    write(BitConverter.GetBytes(bytes.Length));
                    write(bytes);
                    write(BitConverter.GetBytes(kvp.Value));
                }
                // Each element is written at the width of its runtime type with no type tag, so
                // the file can only be read back by knowing each opcode's operand layout.
                foreach (var t in Code)
                {
                    if (t is int)
                    {
                        write(BitConverter.GetBytes((int) t));
                    }
                    else if (t is long)
                    {
                        write(BitConverter.GetBytes((long) t));
                    }
                    else if (t is float)
                    {
                        write(BitConverter.GetBytes((float) t));
                    }
                    else if (t is double)
                    {
                        write(BitConverter.GetBytes((double) t));
                    }
                    else if (t is byte)
                    {
                        w.WriteByte((byte) t);
                    }
                    else if (t is sbyte)
                    {
                        // The cast keeps the bit pattern: -1 is stored as 0xFF, and the loader's
                        // (sbyte) cast turns it back into -1.
                        w.WriteByte((byte) (sbyte) t);
                    }
                    else if (t is short)
                    {
                        write(BitConverter.GetBytes((short) t));
                    }
                    else if (t is InstructionObjFunc)
                    {
                        // Opcodes and ObjFunc selectors each take one byte. An element of any type
                        // not tested above reaches the Instruction cast and throws
                        // InvalidCastException.
                        w.WriteByte((byte) (InstructionObjFunc) t);
                    }
                    else
                    {
                        w.WriteByte((byte) (Instruction) t);
                    }
                }
            }
            finally
            {
                if (w != null)
                    w.Close();
            }
        }

        public static Program LoadFromFile(string filePath)
        {
            r = null;
            // Starts with an empty buffer so that the first read call grows it to the size it
            // needs.
            buf = new byte[0];
            try
            {
                r = new BufferedStream(File.OpenRead(filePath));
                bool success = false;
                uint v = 0;
                // The version is only read when the header text matches. Otherwise v stays 0, and
                // that is the value shown in the error message.
                if (utf8.GetString(read(DatFormatString.Length), 0, DatFormatString.Length).Equals(DatFormatString))
                {
                    v = BitConverter.ToUInt32(read(4), 0);
                    if (v == DatFormatVersion)
                        success = true;
                }
                if (!success)
                    throw new ApplicationException("This .dat file format version (" + v + ") is not supported, or the header is invalid.");
                var code = new List<object>();
                var globalFuncAddresses = new Dictionary<string, int>();
                int initAddress = BitConverter.ToInt32(read(4), 0);
                int gfaCount = BitConverter.ToInt32(read(4), 0);
                // Dictionary.Add throws if the same name appears twice.
                for (int i = 0; i != gfaCount; i++)
                {
                    int strLength = BitConverter.ToInt32(read(4), 0);
                    string name = utf8.GetString(read(strLength), 0, strLength);
                    int address = BitConverter.ToInt32(read(4), 0);
                    globalFuncAddresses.Add(name, address);
                }
                // Reads until the stream ends. Each opcode byte is followed by operands whose
                // count and width are fixed by the opcode in the switch below, and opcodes not
                // listed there take no operand.
                while (r.Position != r.Length)
                {
                    var instr = (Instruction) r.ReadByte();
                    code.Add(instr);
                    switch (instr)
                    {
                        // Single-byte pushes read their operand back as an sbyte, matching the
                        // sbyte elements SaveToFile writes as one byte.
                        case Instruction.PushISByte:
                        case Instruction.PushLSByte:
                        case Instruction.PushFSByte:
                        case Instruction.PushDSByte:
                            code.Add((sbyte) r.ReadByte());
                            break;
                        case Instruction.PushISShort:
                        case Instruction.PushLSShort:
                        case Instruction.PushFSShort:
                        case Instruction.PushDSShort:
                            code.Add(BitConverter.ToInt16(read(2), 0));
                            break;
                        case Instruction.PushI:
                        case Instruction.PushFuncAddress:
                        case Instruction.Deallocate:
                        case Instruction.LocalVarCopy:
                        case Instruction.LocalVarClone:
                        case Instruction.GlobalVarCopy:
                        case Instruction.GlobalVarClone:
                        case Instruction.TupleElementCopy:
                        case Instruction.TupleElementClone:
                        case Instruction.RefStoreVarLocal:
                        case Instruction.RefStoreVarLocalPop:
                        case Instruction.RefStoreVarGlobal:
                        case Instruction.RefStoreVarGlobalPop:
                        case Instruction.RefStoreTupleElement:
                        case Instruction.RefStoreTupleElementPop:
                        case Instruction.Jump:
                        case Instruction.JumpZero:
                        case Instruction.JumpBoolOr:
                        case Instruction.JumpBoolAnd:
                        case Instruction.FunctionObjectCallVoid:
                        case Instruction.FunctionObjectCallNonVoid:
                        case Instruction.Interrupt:
                            code.Add(BitConverter.ToInt32(read(4), 0));
                            break;
                        case Instruction.PushL:
                            code.Add(BitConverter.ToInt64(read(8), 0));
                            break;
                        case Instruction.PushF:
                            code.Add(BitConverter.ToSingle(read(4), 0));
                            break;
                        case Instruction.PushD:
                            code.Add(BitConverter.ToDouble(read(8), 0));
                            break;
                        // Three 4-byte floats follow this opcode and become three separate code
                        // elements.
                        case Instruction.PushVec3:
                            code.Add(BitConverter.ToSingle(read(4), 0));
                            code.Add(BitConverter.ToSingle(read(4), 0));
                            code.Add(BitConverter.ToSingle(read(4), 0));
                            break;
                        case Instruction.MakeTuple:
                            // The element count is stored first, and then one byte follows for
                            // every started group of 8 elements. For example, a size of 10 gives i
                            // = 0 and i = 8, so two bytes are read; a size of 0 reads none.
                            int tupleSize = BitConverter.ToInt32(read(4), 0);
                            code.Add(tupleSize);
                            for (int i = 0; i < tupleSize; i += 8)
                                code.Add((byte) r.ReadByte());
                            break;
                        case Instruction.MakeArray:
                            code.Add(BitConverter.ToInt32(read(4), 0));
                            code.Add((byte) r.ReadByte());
                            break;
                        case Instruction.AllocateArray:
                            code.Add((byte) r.ReadByte());
                            break;
                        // Two 4-byte ints follow this opcode, each added as its own element.
                        case Instruction.Call:
                            code.Add(BitConverter.ToInt32(read(4), 0));
                            code.Add(BitConverter.ToInt32(read(4), 0));
                            break;
                        case Instruction.ObjFunc:
                            code.Add((InstructionObjFunc) r.ReadByte());
                            break;
                    }
                }
                return new Program(code, initAddress, globalFuncAddresses);
            }
            finally
            {
                if (r != null)
                    r.Close();
                // Drops the scratch buffer so it is not kept after loading; the next load creates
                // a new one.
                buf = null;
            }
        }

        /// <summary>
        /// Static fields shared by every Program. r, w and buf are set up at the start of a save or
        /// load and used by the helpers below.
        /// </summary>
        static readonly System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
        private static CultureInfo invariantCulture = CultureInfo.InvariantCulture;
        private static Stream r; // used to load
        private static Stream w; // used to save
        private static byte[] buf;

        /// <summary>
        /// Grows the shared buffer only when it is too small (read(4) then read(8) replaces it with
        /// an 8-byte array) and returns that same array, so callers must convert the bytes before
        /// calling read again.
        /// </summary>
        private static byte[] read(int count)
        {
            if (buf.Length < count)
                buf = new byte[count];
            r.Read(buf, 0, count);
            return buf;
        }

        /// <summary>
        /// Writes the whole array to the save stream held in w, which SaveToFile sets before
        /// calling this.
        /// </summary>
        private static void write(byte[] bytes)
        {
            w.Write(bytes, 0, bytes.Length);
        }
    }
}
