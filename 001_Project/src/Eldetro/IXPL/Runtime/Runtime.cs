/*
 * Runs a compiled script as a stack machine. `code` is a flat list of boxed values in which each
 * `Instruction` is followed by its operands, and `index` walks through it. One shared list of
 * `StackElement` values holds global variables at its bottom, then call frames, then working
 * operands. The host calls `SelectFunction` to choose an entry address and frame base, then calls
 * `Execute` with a step budget until it returns false, which happens when `Return` meets a null
 * return address; `BreakExecution` cuts the current budget short. Calls put a return address just
 * below the arguments and save the caller's frame base in `rLVBStack`, and the slot two below
 * `rLVB` receives return values. Strings travel as arrays of `SE_Int` code points, converted by
 * `IntArrayToString` and `StringToIntArray`.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Eldetro.Common;

namespace Eldetro.IXPL.Runtime
{
    using IxArray = SE_Array;

    /// <summary>
    /// Holds the interpreter state for one program: instruction pointer, frame bases, top-of-stack
    /// index and remaining step budget. `Execute` can pause between calls and resume from the same
    /// state. None of the members takes a lock, so a shared instance needs outside coordination.
    /// </summary>
    public class Runtime
    {
        /// <summary>
        /// Operand stack, local frames and globals in one list. It is public so the host can push
        /// entry arguments and read results, and the interrupt handler receives this same list.
        /// Elements are object references, so two slots can point at the same element and see each
        /// other's in-place changes.
        /// </summary>
        public readonly List<StackElement> Stack;

        /// <summary>
        /// `index` is the position of the current opcode in `code`. `rLVB` is the stack index of
        /// the current frame's first argument. `iTOS` is the stack index of the top element;
        /// instructions move it with each push and removal so that it stays `Stack.Count - 1`.
        /// </summary>
        private int index, rLVB, iTOS;

        /// <summary>
        /// Saved `rLVB` values of the callers. Calls push onto it and a non-final `Return` pops
        /// from it, so its depth equals the number of unfinished calls made inside the current run.
        /// </summary>
        private Stack<int> rLVBStack;

        private bool conversionSuccess;

        private List<object> code;

        /// <summary>
        /// Receives `Interrupt` instructions. It may be null; in that case an `Interrupt`
        /// instruction throws.
        /// </summary>
        private InterruptHandler interruptHandler;

        /// <summary>
        /// Instructions still allowed in the current `Execute` call. It is a field rather than a
        /// local so that `BreakExecution` can lower it while `Execute` is running.
        /// </summary>
        private int steps;

        /// <summary>
        /// Keeps a reference to the program's code list rather than a copy, so later changes to
        /// that list are seen by the runtime. The stack starts empty; the host fills globals and
        /// arguments before calling `SelectFunction`.
        /// </summary>
        public Runtime(Program p)
        {
            this.code = p.Code;

            this.Stack = new List<StackElement>();
            this.rLVBStack = new Stack<int>();
        }

        /// <summary>
        /// Prepares a run that starts at `address`, using the top `argCount` stack elements as the
        /// arguments of the entry frame. It must be called after the host has pushed those
        /// arguments, and again after any exception or `CleanUpStack`, since only this method
        /// recomputes `iTOS` from the stack length.
        /// </summary>
        public void SelectFunction(int address, int argCount, InterruptHandler interruptHandler)
        {
            this.index = address;
            this.interruptHandler = interruptHandler;

            // Recomputing `iTOS` from the list length keeps the invariant `iTOS == Stack.Count -
            // 1` however the host built the stack.
            iTOS = Stack.Count - 1;
            // Example: with 5 elements on the stack and `argCount` 2, `rLVB` is 3, so the
            // arguments sit at 3 and 4. Slot 2 is the one `Return` later reads as the return
            // address of the entry frame, and slot 1 is where `WriteReturnValue` stores.
            rLVB = Stack.Count - argCount;

            // Any frames left from a previous run are forgotten, so the entry frame has no saved
            // caller.
            rLVBStack.Clear();

            // `ConvSuccess` reads false until a conversion in this run sets the flag.
            conversionSuccess = false;
        }

        /// <summary>
        /// Makes the running `Execute` loop stop after the current instruction. It can be called
        /// from inside the interrupt handler, for example.
        /// </summary>
        public void BreakExecution()
        {
            // The loop decrements `steps` after the instruction finishes, so 1 becomes 0 and the
            // loop exits with `Execute` returning true. Calling this outside `Execute` has no
            // lasting effect, because the next `Execute` overwrites `steps`.
            this.steps = 1;
        }

        /// <summary>
        /// `Encoding.UTF32` is little-endian. `GetBytes` writes no byte-order mark, so each 4-byte
        /// group is exactly one code point.
        /// </summary>
        private static readonly System.Text.Encoding utf32 = System.Text.Encoding.UTF32;

        /// <summary>
        /// Decodes a script string, which is an array whose elements are each `SE_Int` holding one
        /// UTF-32 code point. Example: [72, 105] becomes "Hi". An empty array gives an empty
        /// string.
        /// </summary>
        public static string IntArrayToString(IxArray arr)
        {
            List<StackElement> l = arr.Value;

            // Four bytes per element, matching UTF-32's fixed width.
            byte[] b = new byte[4 * l.Count];

            int i = 0, j = 0;
            while (i != l.Count)
            {
                // Each element must be an `SE_Int`, otherwise the cast throws. `BitConverter` uses
                // the machine's byte order while the decoder reads little-endian, so the two agree
                // on little-endian hosts.
                byte[] c = BitConverter.GetBytes(((SE_Int)l[i]).Value);

                b[j] = c[0];
                b[j + 1] = c[1];
                b[j + 2] = c[2];
                b[j + 3] = c[3];

                i++;
                j += 4;
            }

            // Code point values that are not valid Unicode scalars are handled by the encoding's
            // decoder fallback.
            return utf32.GetString(b);
        }

        /// <summary>
        /// Fills `arr` in place with the code points of `s`, one `SE_Int` per code point. A
        /// surrogate pair in the .NET string becomes a single element, because UTF-32 encodes the
        /// combined code point. Example: "hi" gives [104, 105].
        /// </summary>
        public static void StringToIntArray(string s, IxArray arr)
        {
            List<StackElement> l = arr.Value;

            // The existing list object is reused, so any other reference to this array sees the
            // new content.
            l.Clear();
            byte[] b = utf32.GetBytes(s);
            // The byte count is always a multiple of 4, so this is the exact element count and the
            // adds below never grow the list.
            l.Capacity = b.Length / 4;

            // Steps through the bytes in 4-byte groups. Each group is read back as an `int` in
            // machine byte order, which mirrors `IntArrayToString`.
            for (int i = 0; i != b.Length; i += 4)
            {
                l.Add(new SE_Int(BitConverter.ToInt32(b, i)));
            }
        }

        /// <summary>
        /// Used for every number-to-text and text-to-number conversion, so "1.5" is written and
        /// read with a dot whatever the host's regional settings are.
        /// </summary>
        static System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;

        // Returns false if execution ended.
        public bool Execute(int steps_)
        {
            // Runs up to `steps_` instructions from the current `index` and leaves all state in
            // place, so the next call resumes exactly where this one stopped. It returns true when
            // the budget runs out or `BreakExecution` is called, and false when the entry frame
            // returns. Any exception empties the stack and is rethrown.
            try
            {
                // With 0 no instruction runs. A negative count is not stopped by the zero test
                // until the decrements wrap around, so in practice the run is ended by `Return`,
                // an exception or `BreakExecution`.
                steps = steps_;

                while (steps != 0)
                {
                    // The opcode slot must hold a boxed `Instruction`. Each case advances `index`
                    // past its own opcode and operands, or sets `index` to a jump target.
                    switch ((Instruction)code[index])
                    {
                        // The null element is also what `Return` recognises as the end marker when
                        // it sits where a return address is expected.
                        case Instruction.PushNull:
                            Stack.Add(null);
                            iTOS++;
                            index++;
                            break;

                        // Each push creates a new element object. Arithmetic cases write into
                        // their left operand, so a shared constant object would otherwise be
                        // changed for later uses.
                        case Instruction.PushI0:
                            Stack.Add(new SE_Int(0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushI1:
                            Stack.Add(new SE_Int(1));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushL0:
                            Stack.Add(new SE_Long(0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushL1:
                            Stack.Add(new SE_Long(1));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushF0:
                            Stack.Add(new SE_Float(0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushF1:
                            Stack.Add(new SE_Float(1));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushD0:
                            Stack.Add(new SE_Double(0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushD1:
                            Stack.Add(new SE_Double(1));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushVec30:
                            Stack.Add(new SE_Vec3(new vec3(0, 0, 0)));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushVec31:
                            Stack.Add(new SE_Vec3(new vec3(1, 1, 1)));
                            iTOS++;
                            index++;
                            break;

                        // Operands are read by unboxing, so this slot must hold a boxed `sbyte`;
                        // any other boxed type throws `InvalidCastException`. The value is widened
                        // to `int`, so -5 stays -5. The instruction takes two slots.
                        case Instruction.PushISByte:
                            Stack.Add(new SE_Int((sbyte)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        // Same pattern with a boxed `short` operand. The `Long`, `Float` and
                        // `Double` variants below widen these small operands into their own
                        // element types.
                        case Instruction.PushISShort:
                            Stack.Add(new SE_Int((short)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushLSByte:
                            Stack.Add(new SE_Long((sbyte)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushLSShort:
                            Stack.Add(new SE_Long((short)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushFSByte:
                            Stack.Add(new SE_Float((sbyte)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushFSShort:
                            Stack.Add(new SE_Float((short)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushDSByte:
                            Stack.Add(new SE_Double((sbyte)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushDSShort:
                            Stack.Add(new SE_Double((short)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        // Full-width operand forms need the operand boxed as exactly `int`,
                        // `long`, `float` or `double` respectively.
                        case Instruction.PushI:
                            Stack.Add(new SE_Int((int)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushL:
                            Stack.Add(new SE_Long((long)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushF:
                            Stack.Add(new SE_Float((float)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.PushD:
                            Stack.Add(new SE_Double((double)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        // Function addresses are plain `SE_Int` values. The function-object call
                        // instructions read them back from the stack, and -1 there stands for "no
                        // function".
                        case Instruction.PushFuncAddress:
                            Stack.Add(new SE_Int((int)code[++index]));
                            iTOS++;
                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.PushVec3:
                            // The three components are boxed floats in the slots after the opcode,
                            // so this instruction takes four slots, hence `index += 4`.
                            Stack.Add(new SE_Vec3(new vec3((float)code[index + 1], (float)code[index + 2], (float)code[index + 3])));
                            iTOS++;
                            index += 4;
                            break;

                        // Conversions replace the top element with a new object of the target type
                        // rather than changing the old one, so other references to the source
                        // element keep their type and value.
                        case Instruction.ConvIL:
                            Stack[iTOS] = new SE_Long(((SE_Int)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvIF:
                            Stack[iTOS] = new SE_Float(((SE_Int)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvID:
                            Stack[iTOS] = new SE_Double(((SE_Int)Stack[iTOS]).Value);
                            index++;
                            break;

                        // The narrowing cast keeps the low 32 bits: 4294967297L becomes 1.
                        case Instruction.ConvLI:
                            Stack[iTOS] = new SE_Int((int)((SE_Long)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvLF:
                            Stack[iTOS] = new SE_Float(((SE_Long)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvLD:
                            Stack[iTOS] = new SE_Double(((SE_Long)Stack[iTOS]).Value);
                            index++;
                            break;

                        // Float-to-integer casts truncate toward zero: 2.9f gives 2 and -2.9f
                        // gives -2. NaN and out-of-range values give an unspecified result in an
                        // unchecked context.
                        case Instruction.ConvFI:
                            Stack[iTOS] = new SE_Int((int)((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvFL:
                            Stack[iTOS] = new SE_Long((long)((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvFD:
                            Stack[iTOS] = new SE_Double(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvDI:
                            Stack[iTOS] = new SE_Int((int)((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvDL:
                            Stack[iTOS] = new SE_Long((long)((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ConvDF:
                            Stack[iTOS] = new SE_Float((float)((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.Conv3FVec3:
                            // Three floats on top become one vector stored in the slot of the
                            // first (X) float. The two removals below then drop the Y and Z slots.
                            Stack[iTOS - 2] = new SE_Vec3(new vec3(
                                ((SE_Float)Stack[iTOS - 2]).Value,
                                ((SE_Float)Stack[iTOS - 1]).Value,
                                ((SE_Float)Stack[iTOS]).Value));
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;


                        case Instruction.Vec3XCopy:
                            // The Copy variants pass the vector object itself plus the component
                            // number (0, 1 or 2 for X, Y, Z) to `SE_Float`'s constructor, so the
                            // new element's link to the vector is decided by that constructor.
                            Stack[iTOS] = new SE_Float((SE_Vec3)Stack[iTOS], 0);
                            index++;
                            break;

                        case Instruction.Vec3YCopy:
                            Stack[iTOS] = new SE_Float((SE_Vec3)Stack[iTOS], 1);
                            index++;
                            break;

                        case Instruction.Vec3ZCopy:
                            Stack[iTOS] = new SE_Float((SE_Vec3)Stack[iTOS], 2);
                            index++;
                            break;

                        case Instruction.Vec3XClone:
                            // The Clone variants take the component's current value, so the
                            // resulting float is independent of later changes to the vector.
                            Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.X);
                            index++;
                            break;

                        case Instruction.Vec3YClone:
                            Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.Y);
                            index++;
                            break;

                        case Instruction.Vec3ZClone:
                            Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.Z);
                            index++;
                            break;

                        case Instruction.InterpretIF:
                            // These reinterpret the raw bits instead of converting the value: the
                            // int 1065353216 becomes the float 1.0, and `InterpretFI` turns 1.0f
                            // back into 1065353216.
                            Stack[iTOS] = new SE_Float(BitConverter.ToSingle(BitConverter.GetBytes(((SE_Int)Stack[iTOS]).Value), 0));
                            index++;
                            break;

                        case Instruction.InterpretFI:
                            Stack[iTOS] = new SE_Int(BitConverter.ToInt32(BitConverter.GetBytes(((SE_Float)Stack[iTOS]).Value), 0));
                            index++;
                            break;

                        case Instruction.InterpretLD:
                            // `InterpretLD` and `InterpretDL` do the same 64-bit reinterpretation
                            // between `long` and `double`.
                            Stack[iTOS] = new SE_Double(BitConverter.ToDouble(BitConverter.GetBytes(((SE_Long)Stack[iTOS]).Value), 0));
                            index++;
                            break;

                        case Instruction.InterpretDL:
                            Stack[iTOS] = new SE_Long(BitConverter.ToInt64(BitConverter.GetBytes(((SE_Double)Stack[iTOS]).Value), 0));
                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.MakeTuple:

                            // Operands: the element count, then one flag byte for each started
                            // group of 8 elements. The instruction therefore takes 2 + ceil(count
                            // / 8) slots.
                            int count = (int)code[++index];

                            bool[] elementsAreRefs = new bool[count];

                            // Bits are read low to high, and bit k of byte g marks element 8g + k
                            // as held by reference. Example: with count 10, two bytes are read;
                            // the second byte's bits 0 and 1 set elements 8 and 9, and its other
                            // bits are ignored by the guards.
                            for (int i = 0; i < count; i += 8)
                            {
                                byte flags = (byte)code[++index];

                                elementsAreRefs[i] = (flags & 1) != 0;

                                if (i + 1 < count)
                                {
                                    elementsAreRefs[i + 1] = (flags & 2) != 0;

                                    if (i + 2 < count)
                                    {
                                        elementsAreRefs[i + 2] = (flags & 4) != 0;

                                        if (i + 3 < count)
                                        {
                                            elementsAreRefs[i + 3] = (flags & 8) != 0;

                                            if (i + 4 < count)
                                            {
                                                elementsAreRefs[i + 4] = (flags & 16) != 0;

                                                if (i + 5 < count)
                                                {
                                                    elementsAreRefs[i + 5] = (flags & 32) != 0;

                                                    if (i + 6 < count)
                                                    {
                                                        elementsAreRefs[i + 6] = (flags & 64) != 0;

                                                        if (i + 7 < count)
                                                        {
                                                            elementsAreRefs[i + 7] = (flags & 128) != 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The elements are the top `count` slots, with element 0 deepest.
                            // Example: with count 3 and `iTOS` 9, `iTOS` becomes 7 and elements
                            // come from slots 7, 8 and 9. Slot 7 is then reused for the tuple,
                            // which is why the count must be at least one.
                            iTOS -= (count - 1);
                            // The element references are copied into the tuple's own array, so the
                            // tuple shares the element objects but not the stack list.
                            StackElement[] arr = Stack.GetRange(iTOS, count).ToArray();
                            // Drops every element slot except the first, which the next line
                            // overwrites, so the stack shrinks by count - 1.
                            Stack.RemoveRange(iTOS + 1, count - 1);

                            Stack[iTOS] = new SE_Tuple(arr, elementsAreRefs);

                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.MakeArray:
                            // Operands: element count, then a byte whose nonzero value marks the
                            // elements as references. The instruction takes three slots.
                            int elementCount = (int)code[++index];
                            iTOS -= (elementCount - 1);
                            // `GetRange` returns a new list, so the array does not alias the
                            // stack. Element order is bottom to top: the deepest element becomes
                            // index 0.
                            List<StackElement> values = Stack.GetRange(iTOS, elementCount);
                            Stack.RemoveRange(iTOS + 1, elementCount - 1);

                            // The flag byte is read after the count. `MultiplyIXArray`,
                            // `MultiplyArrayXI` and `ArrayRange` use this flag to decide between
                            // sharing and cloning elements.
                            Stack[iTOS] = new SE_Array(values, (byte)code[++index] != 0);

                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.AllocateArray:
                            // One byte operand gives the reference flag. `SE_Array`'s constructor
                            // decides the initial content.
                            Stack.Add(new SE_Array((byte)code[++index] != 0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.Pop:
                            // Post-decrement removes the current top, then moves `iTOS` down to
                            // the new top.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.Deallocate:
                            // Removes the top `amount` elements at once, as when a scope's locals
                            // go away. Example: `amount` 3 with `iTOS` 9 removes slots 7 to 9 and
                            // leaves `iTOS` at 6. An amount of 0 removes nothing.
                            int amount = (int)code[++index];
                            iTOS -= amount;
                            this.Stack.RemoveRange(iTOS + 1, amount);
                            index++;
                            break;

                        case Instruction.LocalVarCopy:
                            // Pushes the same object that the local slot holds, not a copy.
                            // In-place instructions applied to this pushed element therefore
                            // change the local as well. The operand is an offset from `rLVB`, so
                            // offset 0 is the first argument.
                            Stack.Add(Stack[rLVB + (int)code[++index]]);
                            iTOS++;
                            index++;
                            break;

                        case Instruction.LocalVarClone:
                            // Pushes an independent copy made by the element's `Clone`, so
                            // in-place arithmetic on the result leaves the variable untouched.
                            Stack.Add(Stack[rLVB + (int)code[++index]].Clone());
                            iTOS++;
                            index++;
                            break;

                        case Instruction.GlobalVarCopy:
                            // Globals are addressed from the bottom of the stack, independent of
                            // the current frame.
                            Stack.Add(Stack[(int)code[++index]]);
                            iTOS++;
                            index++;
                            break;

                        case Instruction.GlobalVarClone:
                            Stack.Add(Stack[(int)code[++index]].Clone());
                            iTOS++;
                            index++;
                            break;

                        case Instruction.TupleElementCopy:
                            // Replaces the tuple on top with the element at the operand index. The
                            // tuple itself is no longer on the stack, but other references to it
                            // are unaffected.
                            Stack[iTOS] = ((SE_Tuple)Stack[iTOS]).Value[(int)code[++index]];
                            index++;
                            break;

                        case Instruction.TupleElementClone:
                            Stack[iTOS] = ((SE_Tuple)Stack[iTOS]).Value[(int)code[++index]].Clone();
                            index++;
                            break;

                        case Instruction.ArrayElementCopy:
                            // Stack layout: array below, int index on top. The index is popped
                            // first, then the array slot is replaced by the element.
                            int x = ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);

                            IxArray a = (SE_Array)Stack[iTOS];
                            List<StackElement> l = a.Value;

                            // Casting both sides to `uint` turns a negative index into a value
                            // above 2 billion, so a single comparison rejects both -1 and indexes
                            // ≥ length.
                            if ((uint)x >= (uint)l.Count)
                            {
                                throw new ApplicationException("Array index out of range. (length: " + l.Count + ", index: " + x + ')');
                            }

                            // The element is shared with the array, so later in-place changes
                            // through this slot also change the array's element.
                            Stack[iTOS] = l[x];
                            index++;
                            break;

                        case Instruction.ArrayElementClone:
                            int y = ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);

                            IxArray b = (SE_Array)Stack[iTOS];
                            List<StackElement> m = b.Value;

                            if ((uint)y >= (uint)m.Count)
                            {
                                throw new ApplicationException("Array index out of range. (length: " + m.Count + ", index: " + y + ')');
                            }

                            // The clone form detaches the result from the array.
                            Stack[iTOS] = m[y].Clone();
                            index++;
                            break;

                        case Instruction.StoreValue:
                            // The target at `iTOS - 1` takes over the value of the top element
                            // through its own `AssignValueFrom`, keeping its object identity.
                            // Every other reference to the target therefore sees the new value.
                            // The source is popped and the target stays on top.
                            Stack[iTOS - 1].AssignValueFrom(Stack[iTOS]);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.StoreValuePop:
                            // The same store, but both source and target are removed afterwards.
                            Stack[iTOS - 1].AssignValueFrom(Stack[iTOS]);
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RefStoreVarLocal:
                            // Rebinds the local slot to the top element's object instead of
                            // copying its value. The local and the stack top then share one
                            // object, and the top stays on the stack.
                            Stack[rLVB + (int)code[++index]] = Stack[iTOS];
                            index++;
                            break;

                        case Instruction.RefStoreVarLocalPop:
                            Stack[rLVB + (int)code[++index]] = Stack[iTOS];
                            // Pop variant: the value is only kept in the variable.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RefStoreVarGlobal:
                            // Same rebinding for a global, addressed from the bottom of the stack.
                            Stack[(int)code[++index]] = Stack[iTOS];
                            index++;
                            break;

                        case Instruction.RefStoreVarGlobalPop:
                            Stack[(int)code[++index]] = Stack[iTOS];
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RefStoreTupleElement:
                            ((SE_Tuple)Stack[iTOS - 1]).Value[(int)code[++index]] = Stack[iTOS];
                            // Pre-decrement removes the tuple at `iTOS - 1` rather than the value,
                            // so the stored value remains on top with `iTOS` now pointing at it.
                            Stack.RemoveAt(--iTOS);
                            index++;
                            break;

                        case Instruction.RefStoreTupleElementPop:
                            ((SE_Tuple)Stack[iTOS - 1]).Value[(int)code[++index]] = Stack[iTOS];
                            // Here both the value and the tuple are removed.
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RefStoreArrayElement:
                            // Stack layout: array at `iTOS - 2`, int index at `iTOS - 1`, value on
                            // top. The array slot is rebound to the value object itself, not a
                            // clone.
                            int z = ((SE_Int)Stack[iTOS - 1]).Value;
                            IxArray c = (SE_Array)Stack[iTOS - 2];
                            List<StackElement> n = c.Value;

                            if ((uint)z >= (uint)n.Count)
                            {
                                throw new ApplicationException("Array index out of range. (length: " + n.Count + ", index: " + z + ')');
                            }

                            n[z] = Stack[iTOS];
                            // Trace: the first pre-decrement removes the index slot, which shifts
                            // the value down by one. The second pre-decrement removes the array,
                            // so the value ends up on top at what was the array's slot.
                            Stack.RemoveAt(--iTOS);
                            Stack.RemoveAt(--iTOS);
                            index++;
                            break;

                        case Instruction.RefStoreArrayElementPop:
                            int aa = ((SE_Int)Stack[iTOS - 1]).Value;
                            IxArray d = (SE_Array)Stack[iTOS - 2];
                            List<StackElement> o = d.Value;

                            if ((uint)aa >= (uint)o.Count)
                            {
                                throw new ApplicationException("Array index out of range. (length: " + o.Count + ", index: " + aa + ')');
                            }

                            o[aa] = Stack[iTOS];
                            // The pop form removes the value, index and array in that order from
                            // the top down.
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.Clone:
                            // Detaches the top element from any other holder before in-place
                            // instructions modify it.
                            Stack[iTOS] = Stack[iTOS].Clone();
                            index++;
                            break;

                        case Instruction.CloneIncrementI:
                            // Produces a new element holding value + 1 instead of changing the
                            // existing one, so other references keep the old number. `IncrementI`
                            // further down changes the object in place.
                            Stack[iTOS] = new SE_Int(((SE_Int)Stack[iTOS]).Value + 1);
                            index++;
                            break;

                        case Instruction.CloneIncrementL:
                            Stack[iTOS] = new SE_Long(((SE_Long)Stack[iTOS]).Value + 1);
                            index++;
                            break;

                        case Instruction.CloneDecrementI:
                            Stack[iTOS] = new SE_Int(((SE_Int)Stack[iTOS]).Value - 1);
                            index++;
                            break;

                        case Instruction.CloneDecrementL:
                            Stack[iTOS] = new SE_Long(((SE_Long)Stack[iTOS]).Value - 1);
                            index++;
                            break;

                        case Instruction.WriteReturnValue:
                            // Frame layout puts the return-value slot two below `rLVB`, under the
                            // return address at `rLVB - 1`. The result is stored there by
                            // reference and popped from the top.
                            Stack[rLVB - 2] = Stack[iTOS];
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.Jump:
                            // Targets are absolute positions in `code`.
                            index = (int)code[++index];
                            break;

                        case Instruction.JumpZero:
                            // Reads the condition while `index` still points at the opcode.
                            // `code[++index]` then steps onto the operand and jumps to the target.
                            if (((SE_Int)Stack[iTOS]).Value == 0)
                            {
                                index = (int)code[++index];
                            }
                            else
                            {
                                // Not taken: skip the opcode and its target operand.
                                index += 2;
                            }

                            // The condition is removed on both paths.
                            Stack.RemoveAt(iTOS--);
                            break;

                        case Instruction.JumpBoolOr:
                            // Short-circuit OR: a nonzero left value is normalised to 1 in place
                            // and left on the stack as the result, then the jump skips the right
                            // operand. When it is zero, the 0 stays on the stack and execution
                            // falls through.
                            if (((SE_Int)Stack[iTOS]).Value != 0)
                            {
                                ((SE_Int)Stack[iTOS]).Value = 1;
                                index = (int)code[++index];
                            }
                            else
                            {
                                index += 2;
                            }
                            break;

                        case Instruction.JumpBoolAnd:
                            // Short-circuit AND: a zero left value stays as the result and the
                            // jump is taken. A nonzero value is left unchanged, not normalised to
                            // 1, and execution falls through.
                            if (((SE_Int)Stack[iTOS]).Value == 0)
                            {
                                index = (int)code[++index];
                            }
                            else
                            {
                                index += 2;
                            }
                            break;

                        //*********************************************************************************

                        case Instruction.Call:
                            // Operands: target address at `index + 1`, then the number of already
                            // pushed elements that belong to the callee. The return address is
                            // therefore `index + 3`, the instruction after the call.
                            int rValCount = (int)code[index + 2];
                            // The return address goes beneath those pushed elements, so they stay
                            // on top and become the start of the callee's frame.
                            Stack.Insert(Stack.Count - rValCount, new SE_Int(index + 3));
                            iTOS++;
                            // The caller's frame base is saved so `Return` can restore it.
                            rLVBStack.Push(rLVB);
                            // Example: with `iTOS` 10 and count 2 the arguments are at 9 and 10.
                            // After the insert they move to 10 and 11, the return address is at 9,
                            // `iTOS` is 11, and `rLVB` is 11 - 2 + 1 = 10.
                            rLVB = iTOS - rValCount + 1;
                            // Pre-increment reads the target operand. `index` is then overwritten
                            // with it, so the old position survives only in the pushed return
                            // address.
                            index = (int)code[++index];
                            break;

                        case Instruction.FunctionObjectCallVoid:
                            // The operand is the argument count. The function address was pushed
                            // beneath the arguments, at `iTOS - ufArgCount`.
                            int ufArgCount = (int)code[++index];
                            int address = ((SE_Int)Stack[iTOS - ufArgCount]).Value;

                            // -1 is the address value for "no function", and calling it is
                            // reported as an error.
                            if (address == -1)
                            {
                                throw new ApplicationException("Dynamic call to nothing.");
                            }

                            // The address slot is reused for the return address. `index` is on the
                            // operand, so `index + 1` is the next instruction. No return-value
                            // slot is added, since this form returns nothing.
                            Stack[iTOS - ufArgCount] = new SE_Int(index + 1);
                            rLVBStack.Push(rLVB);
                            // Points `rLVB` at the first argument, the same frame shape that
                            // `Call` builds.
                            rLVB = iTOS - ufArgCount + 1;
                            index = address;

                            break;

                        case Instruction.FunctionObjectCallNonVoid:
                            int ufArgCount2 = (int)code[++index];
                            int address2 = ((SE_Int)Stack[iTOS - ufArgCount2]).Value;

                            if (address2 == -1)
                            {
                                throw new ApplicationException("Dynamic call to nothing.");
                            }

                            Stack[iTOS - ufArgCount2] = new SE_Int(index + 1);
                            // The non-void form puts the return address into the address slot,
                            // then inserts a null beneath it as the return-value slot for
                            // `WriteReturnValue`. This shifts the return address and arguments up
                            // by one.
                            Stack.Insert(iTOS - ufArgCount2, null);
                            iTOS++;
                            rLVBStack.Push(rLVB);
                            // Example: with 2 arguments and `iTOS` 10, the address was at 8. After
                            // the insert the null is at 8, the return address at 9 and the
                            // arguments at 10 and 11, so `rLVB` is 11 - 2 + 1 = 10.
                            rLVB = iTOS - ufArgCount2 + 1;
                            index = address2;

                            break;

                        //*********************************************************************************

                        case Instruction.Interrupt:
                            if (this.interruptHandler == null) throw new ApplicationException("Attempted to conduct an interrupt call without an interrupt handler.");

                            int argumentCount = (int)code[++index];

                            // The handler gets the live stack and reads its arguments from the top
                            // `argumentCount` slots. It may replace elements, for example to store
                            // results below the arguments, but must leave `Stack.Count` unchanged,
                            // because `iTOS` is not recomputed after the call.
                            this.interruptHandler.HandleInterrupt(this.Stack, argumentCount);

                            // The arguments are removed after the handler returns.
                            iTOS -= argumentCount;
                            Stack.RemoveRange(iTOS + 1, argumentCount);

                            index++;
                            break;

                        //*********************************************************************************

                        case Instruction.Return:
                            // At this point the top element must be the frame's return address;
                            // locals and arguments have to be gone already.
                            if (Stack[iTOS] == null)
                            {
                                // End of execution.

                                Stack.RemoveAt(iTOS--);

                                // The null marker ends the run. It is popped, but `index`, `rLVB`
                                // and `steps` are left as they are.
                                return false;
                            }

                            // Restores the caller's frame before jumping back.
                            rLVB = rLVBStack.Pop();
                            // Jumps to the address stored by `Call` or a function-object call,
                            // then discards it.
                            index = ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);

                            break;

                        //*********************************************************************************

                        case Instruction.BoolOr:
                            ((SE_Int)Stack[iTOS - 1]).Value = ((((SE_Int)Stack[iTOS - 1]).Value == 0) && (((SE_Int)Stack[iTOS]).Value == 0)) ? 0 : 1;
                            // `BoolOr` has written 0 or 1 into the left operand in place. The
                            // right operand is dropped here.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BoolXOR:
                            ((SE_Int)Stack[iTOS - 1]).Value = ((((SE_Int)Stack[iTOS - 1]).Value == 0) == (((SE_Int)Stack[iTOS]).Value == 0)) ? 0 : 1;
                            // Logical XOR on truthiness, not bits: 2 and 5 are both nonzero, so
                            // the result is 0, while 2 and 0 give 1.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BoolAnd:
                            ((SE_Int)Stack[iTOS - 1]).Value = ((((SE_Int)Stack[iTOS - 1]).Value == 0) || (((SE_Int)Stack[iTOS]).Value == 0)) ? 0 : 1;
                            // `BoolAnd` gives 1 only when both sides are nonzero, written into the
                            // left operand in place.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitOrI:
                            ((SE_Int)Stack[iTOS - 1]).Value |= ((SE_Int)Stack[iTOS]).Value;
                            // The bitwise cases combine into the left element's own object. Any
                            // other slot or container holding that same object sees the new value.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitOrL:
                            ((SE_Long)Stack[iTOS - 1]).Value |= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitXORI:
                            ((SE_Int)Stack[iTOS - 1]).Value ^= ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitXORL:
                            ((SE_Long)Stack[iTOS - 1]).Value ^= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitAndI:
                            ((SE_Int)Stack[iTOS - 1]).Value &= ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BitAndL:
                            ((SE_Long)Stack[iTOS - 1]).Value &= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        //**********************************************************************************

                        case Instruction.EqualsI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value == ((SE_Int)Stack[iTOS]).Value) ? 1 : 0;
                            // The `int` comparison cases reuse the left `SE_Int` to hold the 1 or
                            // 0 result, which changes that object in place.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.EqualsL:
                            // `long`, float, double and vector comparisons create a new `SE_Int`,
                            // because the result type differs from the operand type.
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value == ((SE_Long)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.EqualsF:
                            // Floating equality follows IEEE rules: NaN is never equal, even to
                            // itself, so two NaN operands give 0.
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value == ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.EqualsD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value == ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.EqualsVec3:
                            Stack[iTOS - 1] = new SE_Int(((SE_Vec3)Stack[iTOS - 1]).Value == ((SE_Vec3)Stack[iTOS]).Value ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.EqualsOthers:
                            // Delegates to the left element's `Equals`. What counts as equal for
                            // arrays, tuples or other elements is decided by that override.
                            Stack[iTOS - 1] = new SE_Int(Stack[iTOS - 1].Equals(Stack[iTOS]) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value != ((SE_Int)Stack[iTOS]).Value) ? 1 : 0;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsL:
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value != ((SE_Long)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsF:
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value != ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value != ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsVec3:
                            Stack[iTOS - 1] = new SE_Int(((SE_Vec3)Stack[iTOS - 1]).Value != ((SE_Vec3)Stack[iTOS]).Value ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.NotEqualsOthers:
                            // Exactly the negation of `EqualsOthers`.
                            Stack[iTOS - 1] = new SE_Int(Stack[iTOS - 1].Equals(Stack[iTOS]) ? 0 : 1);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value < ((SE_Int)Stack[iTOS]).Value) ? 1 : 0;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessL:
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value < ((SE_Long)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessF:
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value < ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value < ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value > ((SE_Int)Stack[iTOS]).Value) ? 1 : 0;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterL:
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value > ((SE_Long)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterF:
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value > ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value > ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessOrEqualI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value > ((SE_Int)Stack[iTOS]).Value) ? 0 : 1;
                            // The `int` and `long` forms compute ≤ as "not greater", which is
                            // exact for integers.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessOrEqualL:
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value > ((SE_Long)Stack[iTOS]).Value) ? 0 : 1);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessOrEqualF:
                            // Floating forms use `<=` directly, so NaN gives 0. "Not greater"
                            // would give 1 for NaN.
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value <= ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LessOrEqualD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value <= ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterOrEqualI:
                            ((SE_Int)Stack[iTOS - 1]).Value = (((SE_Int)Stack[iTOS - 1]).Value < ((SE_Int)Stack[iTOS]).Value) ? 0 : 1;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterOrEqualL:
                            Stack[iTOS - 1] = new SE_Int((((SE_Long)Stack[iTOS - 1]).Value < ((SE_Long)Stack[iTOS]).Value) ? 0 : 1);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterOrEqualF:
                            // As with ≤, the floating ≥ forms give 0 whenever either side is NaN.
                            Stack[iTOS - 1] = new SE_Int((((SE_Float)Stack[iTOS - 1]).Value >= ((SE_Float)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.GreaterOrEqualD:
                            Stack[iTOS - 1] = new SE_Int((((SE_Double)Stack[iTOS - 1]).Value >= ((SE_Double)Stack[iTOS]).Value) ? 1 : 0);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ShiftLII:
                            ((SE_Int)Stack[iTOS - 1]).Value <<= ((SE_Int)Stack[iTOS]).Value;
                            // C# masks an `int` shift count to its low 5 bits (6 bits for `long`),
                            // so shifting 1 left by 33 gives 2.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ShiftLLI:
                            ((SE_Long)Stack[iTOS - 1]).Value <<= ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ShiftRII:
                            ((SE_Int)Stack[iTOS - 1]).Value = (int)(((uint)((SE_Int)Stack[iTOS - 1]).Value) >> ((SE_Int)Stack[iTOS]).Value);
                            // The cast to `uint` makes this a logical shift that fills with zeros:
                            // -8 shifted by 1 gives 2147483644 rather than -4.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ShiftRLI:
                            ((SE_Long)Stack[iTOS - 1]).Value = (long)(((ulong)((SE_Long)Stack[iTOS - 1]).Value) >> ((SE_Int)Stack[iTOS]).Value);
                            // The `long` logical shift works the same way through `ulong`.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddI:
                            ((SE_Int)Stack[iTOS - 1]).Value += ((SE_Int)Stack[iTOS]).Value;
                            // The sum replaces the left element's value in place, and `int`/`long`
                            // overflow wraps unless the build enables checked arithmetic. The
                            // right operand is popped and the left stays as the result.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddL:
                            ((SE_Long)Stack[iTOS - 1]).Value += ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddF:
                            ((SE_Float)Stack[iTOS - 1]).Value += ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddD:
                            ((SE_Double)Stack[iTOS - 1]).Value += ((SE_Double)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddVec3:
                            ((SE_Vec3)Stack[iTOS - 1]).Value += ((SE_Vec3)Stack[iTOS]).Value;
                            // Vector addition also happens inside the left `SE_Vec3` object.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.AddToArray:
                            ((SE_Array)Stack[iTOS - 1]).Value.Add(Stack[iTOS]);
                            // Appends the top element to the array below by reference, without
                            // cloning and whatever the array's reference flag. The array stays on
                            // top.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ConcatArrays:
                            ((SE_Array)Stack[iTOS - 1]).Value.AddRange(((SE_Array)Stack[iTOS]).Value);
                            // Appends the right array's element references to the left array,
                            // which grows in place. The right array itself is unchanged and
                            // popped.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SubtractI:
                            ((SE_Int)Stack[iTOS - 1]).Value -= ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SubtractL:
                            ((SE_Long)Stack[iTOS - 1]).Value -= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SubtractF:
                            ((SE_Float)Stack[iTOS - 1]).Value -= ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SubtractD:
                            ((SE_Double)Stack[iTOS - 1]).Value -= ((SE_Double)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SubtractVec3:
                            ((SE_Vec3)Stack[iTOS - 1]).Value -= ((SE_Vec3)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyI:
                            ((SE_Int)Stack[iTOS - 1]).Value *= ((SE_Int)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyL:
                            ((SE_Long)Stack[iTOS - 1]).Value *= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyF:
                            ((SE_Float)Stack[iTOS - 1]).Value *= ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyD:
                            ((SE_Double)Stack[iTOS - 1]).Value *= ((SE_Double)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyFXVec3:
                            ((SE_Vec3)Stack[iTOS]).Value *= ((SE_Float)Stack[iTOS - 1]).Value;
                            // Order is float then vector, with the vector on top. The vector is
                            // scaled in place, then the pre-decrement removes the float beneath it
                            // so the vector stays on top.
                            Stack.RemoveAt(--iTOS);
                            index++;
                            break;

                        case Instruction.MultiplyVec3XF:
                            ((SE_Vec3)Stack[iTOS - 1]).Value *= ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyVec3XVec3:
                            // Multiplying two vectors with `vec3`'s operator yields a scalar, so
                            // the left slot becomes a new `SE_Float`.
                            Stack[iTOS - 1] = new SE_Float(((SE_Vec3)Stack[iTOS - 1]).Value * ((SE_Vec3)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MultiplyIXArray:
                            // Stack layout: int repeat count beneath, array on top.
                            int repeat = ((SE_Int)Stack[iTOS - 1]).Value;

                            if (repeat < 0)
                            {
                                throw new ApplicationException("Multiply int x array: int value was negative.");
                            }

                            // Removes the count, which is below the array, so the array slides
                            // down to the new top.
                            Stack.RemoveAt(--iTOS);

                            IxArray arr3 = (SE_Array)Stack[iTOS];
                            List<StackElement> arrElems = arr3.Value;

                            // Zero repetitions empty the array in place, so every holder of this
                            // array sees it cleared.
                            if (repeat == 0)
                            {
                                arrElems.Clear();
                                index++;
                                break;
                            }

                            // The original length is captured first so the appended copies do not
                            // extend the inner loop. Example: [a, b] times 3 becomes [a, b, a, b,
                            // a, b].
                            int count3 = arrElems.Count;

                            // Reference arrays repeat the same element objects. The other branch
                            // appends clones, so each repetition can change independently.
                            if (arr3.ElementsAreRefs)
                            {
                                for (int i = 1; i != repeat; i++)
                                {
                                    for (int j = 0; j != count3; j++)
                                    {
                                        arrElems.Add(arrElems[j]);
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 1; i != repeat; i++)
                                {
                                    for (int j = 0; j != count3; j++)
                                    {
                                        arrElems.Add(arrElems[j].Clone());
                                    }
                                }
                            }

                            index++;
                            break;

                        case Instruction.MultiplyArrayXI:
                            // Mirror of `MultiplyIXArray` with the array beneath and the count on
                            // top, so the count is popped from the top.
                            int repeat2 = ((SE_Int)Stack[iTOS]).Value;

                            if (repeat2 < 0)
                            {
                                throw new ApplicationException("Multiply array x int: int value was negative.");
                            }

                            Stack.RemoveAt(iTOS--);

                            IxArray arr4 = ((SE_Array)Stack[iTOS]);
                            List<StackElement> arrElems2 = arr4.Value;

                            if (repeat2 == 0)
                            {
                                arrElems2.Clear();
                                index++;
                                break;
                            }

                            int count4 = arrElems2.Count;

                            if (arr4.ElementsAreRefs)
                            {
                                for (int i = 1; i != repeat2; i++)
                                {
                                    for (int j = 0; j != count4; j++)
                                    {
                                        arrElems2.Add(arrElems2[j]);
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 1; i != repeat2; i++)
                                {
                                    for (int j = 0; j != count4; j++)
                                    {
                                        arrElems2.Add(arrElems2[j].Clone());
                                    }
                                }
                            }

                            index++;
                            break;

                        case Instruction.DivideI:
                            ((SE_Int)Stack[iTOS - 1]).Value /= ((SE_Int)Stack[iTOS]).Value;
                            // Integer division truncates toward zero. A zero divisor throws
                            // `DivideByZeroException`, which the outer handler turns into a
                            // cleared stack.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivideL:
                            ((SE_Long)Stack[iTOS - 1]).Value /= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivideF:
                            ((SE_Float)Stack[iTOS - 1]).Value /= ((SE_Float)Stack[iTOS]).Value;
                            // Floating division by zero does not throw; it yields infinity or NaN.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivideD:
                            ((SE_Double)Stack[iTOS - 1]).Value /= ((SE_Double)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivideVec3XF:
                            ((SE_Vec3)Stack[iTOS - 1]).Value /= ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ModuloI:
                            ((SE_Int)Stack[iTOS - 1]).Value %= ((SE_Int)Stack[iTOS]).Value;
                            // C# remainder takes the sign of the dividend: -7 % 3 gives -1.
                            // `PModI` further down is computed separately by `Common.PMod`.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ModuloL:
                            ((SE_Long)Stack[iTOS - 1]).Value %= ((SE_Long)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ModuloF:
                            ((SE_Float)Stack[iTOS - 1]).Value %= ((SE_Float)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ModuloD:
                            ((SE_Double)Stack[iTOS - 1]).Value %= ((SE_Double)Stack[iTOS]).Value;
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.BoolNot:
                            ((SE_Int)Stack[iTOS]).Value = (((SE_Int)Stack[iTOS]).Value != 0) ? 0 : 1;
                            // Any nonzero value becomes 0 and zero becomes 1, in place.
                            index++;
                            break;

                        case Instruction.BitNotI:
                            ((SE_Int)Stack[iTOS]).Value = ~((SE_Int)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.BitNotL:
                            ((SE_Long)Stack[iTOS]).Value = ~((SE_Long)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.NegateI:
                            ((SE_Int)Stack[iTOS]).Value = -((SE_Int)Stack[iTOS]).Value;
                            // Negating `int.MinValue` wraps back to `int.MinValue` in an unchecked
                            // context.
                            index++;
                            break;

                        case Instruction.NegateL:
                            ((SE_Long)Stack[iTOS]).Value = -((SE_Long)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.NegateF:
                            ((SE_Float)Stack[iTOS]).Value = -((SE_Float)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.NegateD:
                            ((SE_Double)Stack[iTOS]).Value = -((SE_Double)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.NegateVec3:
                            ((SE_Vec3)Stack[iTOS]).Value = -((SE_Vec3)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.PowerF:
                            ((SE_Float)Stack[iTOS - 1]).Value = (float)Math.Pow(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            // `Math.Pow` works on doubles, so the float result is rounded back to
                            // `float`.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.PowerD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Pow(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.IncrementI:
                            ((SE_Int)Stack[iTOS]).Value++;
                            // Unlike `CloneIncrementI`, this changes the existing object, so a
                            // variable whose element was pushed by reference is incremented too.
                            index++;
                            break;

                        case Instruction.IncrementL:
                            ((SE_Long)Stack[iTOS]).Value++;
                            index++;
                            break;

                        case Instruction.DecrementI:
                            ((SE_Int)Stack[iTOS]).Value--;
                            index++;
                            break;

                        case Instruction.DecrementL:
                            ((SE_Long)Stack[iTOS]).Value--;
                            index++;
                            break;

                        //**********************************************************************************

                        case Instruction.ObjFunc:
                            // `ObjFunc` has a second opcode in the next slot that selects a
                            // built-in method on a vector or array. Each sub-case advances `index`
                            // past that second opcode.
                            index++;

                            // The slot must hold a boxed `InstructionObjFunc` value.
                            switch ((InstructionObjFunc)code[index])
                            {
                                case InstructionObjFunc.Vec3CrossP:
                                    // Cross product of the vector beneath with the vector on top,
                                    // stored as a new element in the lower slot.
                                    Stack[iTOS - 1] = new SE_Vec3(((SE_Vec3)Stack[iTOS - 1]).Value.CrossP(((SE_Vec3)Stack[iTOS]).Value));
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Length:
                                    // The length replaces the vector with a new float, so the
                                    // vector object itself is not touched.
                                    Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.Length());
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3SquaredLength:
                                    Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.SquaredLength());
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Negate:
                                    ((SE_Vec3)Stack[iTOS]).Value.Negate();
                                    // Calls `Negate` on the vector and leaves the element on top.
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Rotate:
                                    ((SE_Vec3)Stack[iTOS - 3]).Value.Rotate(
                                        ((SE_Float)Stack[iTOS - 2]).Value,
                                        ((SE_Float)Stack[iTOS - 1]).Value,
                                        ((SE_Float)Stack[iTOS]).Value);
                                    // The vector and its three floats are all removed, so nothing
                                    // is left on the stack. Any effect of `Rotate` is visible only
                                    // through other references to that vector element.
                                    Stack.RemoveRange(iTOS - 3, 4);
                                    iTOS -= 4;
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateH:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateH(((SE_Float)Stack[iTOS]).Value);
                                    // The single-angle rotations use a vector beneath and a float
                                    // on top and remove both afterwards.
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateP:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateP(((SE_Float)Stack[iTOS]).Value);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateB:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateB(((SE_Float)Stack[iTOS]).Value);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateDegOrtho:
                                    ((SE_Vec3)Stack[iTOS - 3]).Value.RotateDegOrtho(
                                        ((SE_Float)Stack[iTOS - 2]).Value,
                                        ((SE_Float)Stack[iTOS - 1]).Value,
                                        ((SE_Float)Stack[iTOS]).Value);
                                    // Same four-slot layout and cleanup as `Vec3Rotate`.
                                    Stack.RemoveRange(iTOS - 3, 4);
                                    iTOS -= 4;
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateDegHOrtho:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateDegHOrtho(((SE_Float)Stack[iTOS]).Value);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateDegPOrtho:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateDegPOrtho(((SE_Float)Stack[iTOS]).Value);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3RotateDegBOrtho:
                                    ((SE_Vec3)Stack[iTOS - 1]).Value.RotateDegBOrtho(((SE_Float)Stack[iTOS]).Value);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Heading:
                                    Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.Heading());
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Pitch:
                                    Stack[iTOS] = new SE_Float(((SE_Vec3)Stack[iTOS]).Value.Pitch());
                                    index++;
                                    break;

                                case InstructionObjFunc.Vec3Angle:
                                    // Stack layout: first vector, second vector, float on top. The
                                    // result float replaces the first vector and the other two
                                    // slots are removed.
                                    Stack[iTOS - 2] = new SE_Float(((SE_Vec3)Stack[iTOS - 2]).Value.Angle(((SE_Vec3)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value));
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayCapacity:
                                    // Stack layout: array beneath, requested capacity on top.
                                    int capacity = ((SE_Int)Stack[iTOS]).Value;

                                    if (capacity < 0)
                                    {
                                        throw new ApplicationException("Array.capacity: int value was negative.");
                                    }

                                    Stack.RemoveAt(iTOS--);

                                    ((SE_Array)Stack[iTOS]).Value.Capacity = capacity;

                                    // Both operands are gone afterwards and nothing is pushed.
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayClear:
                                    ((SE_Array)Stack[iTOS]).Value.Clear();

                                    // Clears the array in place and pops it, leaving no result.
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayEraseElement:
                                    // Stack layout: array beneath, index on top. The index must
                                    // name an existing element, checked with the same unsigned
                                    // comparison as element reads.
                                    int index3 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);

                                    IxArray element_erase_array = ((SE_Array)Stack[iTOS]);

                                    if ((uint)index3 >= (uint)element_erase_array.Value.Count)
                                    {
                                        throw new ApplicationException("Array.erase: Index out of range. (length: " + element_erase_array.Value.Count + ", index: " + index3 + ')');
                                    }

                                    element_erase_array.Value.RemoveAt(index3);
                                    // The array is popped after the removal, so this instruction
                                    // leaves no result.
                                    Stack.RemoveAt(iTOS--);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayEraseRange:
                                    // Stack layout: array, start index, length on top.
                                    int index5 = ((SE_Int)Stack[iTOS - 1]).Value, length5 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    IxArray range_erase_array = ((SE_Array)Stack[iTOS]);

                                    // Accepts start ≤ length and start + length ≤ array length
                                    // with a non-negative length. Example: array length 5, start
                                    // 2, length 3 removes elements 2 to 4. Start 5 with length 0
                                    // is allowed and removes nothing.
                                    if ((uint)index5 > (uint)range_erase_array.Value.Count || (uint)(index5 + length5) > (uint)range_erase_array.Value.Count || length5 < 0)
                                    {
                                        throw new ApplicationException("Array.erase: Index/length combination invalid or out of range. (array length: " + range_erase_array.Value.Count + ", index: " + index5 + ", length: " + length5 + ')');
                                    }

                                    range_erase_array.Value.RemoveRange(index5, length5);
                                    // The array is popped, leaving no result.
                                    Stack.RemoveAt(iTOS--);

                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayEquals:
                                    // Stack layout from the bottom: first array, its start index,
                                    // second array, its start index, compare length on top.
                                    int index6 = ((SE_Int)Stack[iTOS - 3]).Value;
                                    int otherIndex = ((SE_Int)Stack[iTOS - 1]).Value; int length6 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    // After the length and the second start index are removed, the
                                    // second array is on top.
                                    IxArray a2 = (SE_Array)Stack[iTOS]; List<StackElement> otherArray = a2.Value;

                                    // Removing the second array and the first start index brings
                                    // the first array to the top, where the result will go.
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    IxArray a1 = (SE_Array)Stack[iTOS]; List<StackElement> array = a1.Value;

                                    // Both ranges must lie inside their arrays, with the same
                                    // rules as `ArrayEraseRange`.
                                    if ((uint)index6 > (uint)array.Count || (uint)(index6 + length6) > (uint)array.Count || length6 < 0 ||
                                        (uint)otherIndex > (uint)otherArray.Count || (uint)(otherIndex + length6) > (uint)otherArray.Count || length6 < 0)
                                    {
                                        throw new ApplicationException("Array.equals: Index/length combination invalid or out of range. (array length: " + array.Count + ", index: " + index6 + ", other array's length: " + otherArray.Count + ", other index: " + otherIndex + ", length: " + length6 + ')');
                                    }

                                    bool b2 = true;

                                    // Compares pairs with the first array's element `Equals` and
                                    // stops at the first mismatch. A length of 0 compares nothing
                                    // and gives 1.
                                    for (int i = 0; i != length6; i++)
                                    {
                                        if (!array[index6 + i].Equals(otherArray[otherIndex + i]))
                                        {
                                            b2 = false;
                                            break;
                                        }
                                    }

                                    // The result replaces the first array on the stack.
                                    Stack[iTOS] = new SE_Int(b2 ? 1 : 0);

                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayIndexOfElement:
                                    // Stack layout: array beneath, searched element on top.
                                    List<StackElement> l1 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    StackElement i4 = Stack[iTOS];

                                    Stack.RemoveAt(iTOS--);

                                    int j1 = 0;
                                    while (j1 != l1.Count)
                                    {
                                        // Calls each array element's `Equals` with the searched
                                        // element, from index 0 upward.
                                        if (l1[j1].Equals(i4)) break;
                                        j1++;
                                    }

                                    // Reaching the end means no match, reported as -1. An empty
                                    // array therefore gives -1.
                                    if (j1 == l1.Count) j1 = -1;

                                    Stack[iTOS] = new SE_Int(j1);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayIndexOfElementStart:
                                    // Stack layout: array, searched element, start index on top.
                                    List<StackElement> l2 = ((SE_Array)Stack[iTOS - 2]).Value;
                                    StackElement i5 = Stack[iTOS - 1]; int i6 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    // The start may equal the length, in which case the loop below
                                    // does not run and the result is -1.
                                    if ((uint)i6 > (uint)l2.Count)
                                    {
                                        throw new ApplicationException("Array.indexOf: Start out of range. (length: " + l2.Count + ", start: " + i6 + ')');
                                    }

                                    int j2 = i6;
                                    while (j2 != l2.Count)
                                    {
                                        if (l2[j2].Equals(i5)) break;
                                        j2++;
                                    }

                                    if (j2 == l2.Count) j2 = -1;

                                    Stack[iTOS] = new SE_Int(j2);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayIndexOfRange:
                                    // Finds where the top array first occurs as a contiguous run
                                    // inside the array beneath. Example: searching [2, 3] in [1,
                                    // 2, 3, 2] gives 1.
                                    List<StackElement> l3 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    List<StackElement> l4 = ((SE_Array)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);

                                    // An empty pattern keeps `b4` true, so searching [] in []
                                    // gives 0. A non-empty pattern in an empty array gives -1.
                                    int j4 = 0; bool b4 = (l4.Count == 0)/*Start off true if no need to increase i1*/, hitEnd = false;
                                    int i1 = 0; while (i1 != l3.Count)
                                    {
                                        b4 = true; j4 = 0; while (j4 != l4.Count)
                                        {
                                            // Running off the end of the array during a partial
                                            // match means later start positions cannot fit either.
                                            // Example: searching [2, 3] in [1, 2] stops at start 1
                                            // with `hitEnd` set and gives -1.
                                            if (i1 + j4 == l3.Count || !l3[i1 + j4].Equals(l4[j4]))
                                            {
                                                b4 = false; hitEnd = i1 + j4 == l3.Count; break;
                                            }
                                            // The last pattern element has matched, so the search
                                            // succeeds at start `i1`.
                                            if (j4 + 1 == l4.Count)
                                            {
                                                b4 = true; break;
                                            }
                                            j4++;
                                        }
                                        // With an empty pattern the inner loop never runs and `b4`
                                        // stays true, so the result is the first start position.
                                        if (b4 || hitEnd) break; i1++;
                                    }

                                    // Without a match, `i1` would hold the stop position, so it is
                                    // replaced by -1.
                                    if (!b4) i1 = -1;

                                    Stack[iTOS] = new SE_Int(i1);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayIndexOfRangeStart:
                                    // Same substring search as `ArrayIndexOfRange`, but starting
                                    // at the start index on top of the stack.
                                    List<StackElement> l5 = ((SE_Array)Stack[iTOS - 2]).Value;
                                    List<StackElement> l6 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    int i7 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    if ((uint)i7 > (uint)l5.Count)
                                    {
                                        throw new ApplicationException("Array.indexOf: Start out of range. (length: " + l5.Count + ", start: " + i7 + ')');
                                    }

                                    // If the start equals the array length the loop does not run,
                                    // so an empty pattern returns the start itself and a non-empty
                                    // pattern returns -1.
                                    int j5 = 0; bool b5 = (l6.Count == 0), hitEnd2 = false;
                                    int i2 = i7; while (i2 != l5.Count)
                                    {
                                        b5 = true; j5 = 0; while (j5 != l6.Count)
                                        {
                                            if (i2 + j5 == l5.Count || !l5[i2 + j5].Equals(l6[j5]))
                                            {
                                                b5 = false; hitEnd2 = i2 + j5 == l5.Count; break;
                                            }
                                            if (j5 + 1 == l6.Count)
                                            {
                                                b5 = true; break;
                                            }
                                            j5++;
                                        }
                                        if (b5 || hitEnd2) break; i2++;
                                    }

                                    if (!b5) i2 = -1;

                                    Stack[iTOS] = new SE_Int(i2);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayInsertElement:
                                    // Stack layout: array, index, value on top. The index may
                                    // equal the length, which appends. The value is inserted by
                                    // reference and all three slots are popped.
                                    int i8 = ((SE_Int)Stack[iTOS - 1]).Value;
                                    List<StackElement> l7 = ((SE_Array)Stack[iTOS - 2]).Value;

                                    if ((uint)i8 > (uint)l7.Count)
                                    {
                                        throw new ApplicationException("Array.insert: Index out of range. (length: " + l7.Count + ", index: " + i8 + ')');
                                    }

                                    l7.Insert(i8, Stack[iTOS]);

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayInsertRange:
                                    // Inserts the top array's element references into the array
                                    // two below at the index. The elements are shared, not cloned,
                                    // and the three operands are popped.
                                    int i9 = ((SE_Int)Stack[iTOS - 1]).Value;
                                    List<StackElement> l8 = ((SE_Array)Stack[iTOS - 2]).Value;

                                    if ((uint)i9 > (uint)l8.Count)
                                    {
                                        throw new ApplicationException("Array.insert: Index out of range. (length: " + l8.Count + ", index: " + i9 + ')');
                                    }

                                    l8.InsertRange(i9, ((SE_Array)Stack[iTOS]).Value);

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayLastIndexOfElement:
                                    // Searches backwards from the last element. When nothing
                                    // matches, the loop ends at -1, which is also the "not found"
                                    // result.
                                    List<StackElement> l9 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    StackElement i10 = Stack[iTOS];

                                    Stack.RemoveAt(iTOS--);

                                    int j8 = l9.Count - 1;
                                    while (j8 != -1)
                                    {
                                        if (l9[j8].Equals(i10)) break;
                                        j8--;
                                    }

                                    Stack[iTOS] = new SE_Int(j8);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayLastIndexOfElementEnd:
                                    List<StackElement> l10 = ((SE_Array)Stack[iTOS - 2]).Value;
                                    StackElement i11 = Stack[iTOS - 1]; int i12 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    // Accepts an end from -1 to length - 1. An end of -1 skips the
                                    // search and gives -1.
                                    if ((uint)(i12 + 1) > (uint)l10.Count)
                                    {
                                        throw new ApplicationException("Array.lastIndexOf: End out of range. (length: " + l10.Count + ", end: " + i12 + ')');
                                    }

                                    int j9 = i12;
                                    while (j9 != -1)
                                    {
                                        if (l10[j9].Equals(i11)) break;
                                        j9--;
                                    }

                                    Stack[iTOS] = new SE_Int(j9);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayLastIndexOfRange:
                                    // Finds the last start position where the top array occurs as
                                    // a contiguous run in the array beneath, trying starts from
                                    // the end backwards.
                                    List<StackElement> l11 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    List<StackElement> l12 = ((SE_Array)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);

                                    // An empty pattern matches at the first start tried, so in a
                                    // non-empty array the result is length - 1. In an empty array
                                    // the loop does not run and the result is -1.
                                    int j11 = 0; bool b11 = (l12.Count == 0);
                                    int i13 = l11.Count - 1; while (i13 != -1)
                                    {
                                        b11 = true; j11 = 0; while (j11 != l12.Count)
                                        {
                                            // A partial match running off the end only rules out
                                            // this start; smaller starts are still tried, since
                                            // they leave more room.
                                            if (i13 + j11 == l11.Count || !l11[i13 + j11].Equals(l12[j11]))
                                            {
                                                b11 = false; break;
                                            }
                                            if (j11 + 1 == l12.Count)
                                            {
                                                b11 = true; break;
                                            }
                                            j11++;
                                        }
                                        // Stops at the first (rightmost) matching start.
                                        if (b11) break; i13--;
                                    }

                                    if (!b11) i13 = -1;

                                    Stack[iTOS] = new SE_Int(i13);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayLastIndexOfRangeEnd:
                                    List<StackElement> l13 = ((SE_Array)Stack[iTOS - 2]).Value;
                                    List<StackElement> l14 = ((SE_Array)Stack[iTOS - 1]).Value;
                                    int i14 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    // Same end range as `ArrayLastIndexOfElementEnd`: -1 to length
                                    // - 1. The search begins at that end and moves left.
                                    if ((uint)(i14 + 1) > (uint)l13.Count)
                                    {
                                        throw new ApplicationException("Array.lastIndexOf: End out of range. (length: " + l13.Count + ", end: " + i14 + ')');
                                    }

                                    int j12 = 0; bool b12 = (l14.Count == 0);
                                    int i15 = i14; while (i15 != -1)
                                    {
                                        b12 = true; j12 = 0; while (j12 != l14.Count)
                                        {
                                            if (i15 + j12 == l13.Count || !l13[i15 + j12].Equals(l14[j12]))
                                            {
                                                b12 = false; break;
                                            }
                                            if (j12 + 1 == l14.Count)
                                            {
                                                b12 = true; break;
                                            }
                                            j12++;
                                        }
                                        if (b12) break; i15--;
                                    }

                                    if (!b12) i15 = -1;

                                    Stack[iTOS] = new SE_Int(i15);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayLength:
                                    // The length replaces the array on the stack.
                                    Stack[iTOS] = new SE_Int(((SE_Array)Stack[iTOS]).Value.Count);
                                    index++;
                                    break;

                                case InstructionObjFunc.ArrayRange:
                                    // Stack layout: array, start, length on top. The result is a
                                    // new array that replaces the source on the stack.
                                    int i17 = ((SE_Int)Stack[iTOS - 1]).Value;
                                    int length11 = ((SE_Int)Stack[iTOS]).Value;

                                    Stack.RemoveAt(iTOS--);
                                    Stack.RemoveAt(iTOS--);

                                    IxArray array11 = ((SE_Array)Stack[iTOS]);
                                    List<StackElement> l17 = array11.Value;

                                    // Same range rules as `ArrayEraseRange`, so start = length
                                    // with length 0 gives an empty array.
                                    if ((uint)i17 > (uint)l17.Count || (uint)(i17 + length11) > (uint)l17.Count || length11 < 0)
                                    {
                                        throw new ApplicationException("Array.range: Index/length combination invalid or out of range. (array length: " + l17.Count + ", index: " + i17 + ", length: " + length11 + ')');
                                    }

                                    List<StackElement> l18 = new List<StackElement>(length11);
                                    // The new array keeps the source's reference flag.
                                    IxArray rangeArray = new SE_Array(l18, array11.ElementsAreRefs);

                                    // Reference arrays share element objects with the source.
                                    // Otherwise each element is cloned, so changes to the slice do
                                    // not reach the original.
                                    if (array11.ElementsAreRefs)
                                    {
                                        for (int i16 = 0; i16 != length11; i16++)
                                        {
                                            l18.Add(l17[i17 + i16]);
                                        }
                                    }
                                    else
                                    {
                                        for (int i16 = 0; i16 != length11; i16++)
                                        {
                                            l18.Add(l17[i17 + i16].Clone());
                                        }
                                    }

                                    Stack[iTOS] = rangeArray;
                                    index++;
                                    break;

                                default:
                                    // An unknown sub-opcode is reported like any other runtime
                                    // error.
                                    throw new ApplicationException("Invalid object function instruction.");
                            }

                            // Leaves the outer switch; the inner cases have already advanced
                            // `index`.
                            break;

                        //*********************************************************************************

                        case Instruction.AbsD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Abs(((SE_Double)Stack[iTOS]).Value);
                            // The `Abs` cases work in place on the top element.
                            index++;
                            break;

                        case Instruction.AbsF:
                            ((SE_Float)Stack[iTOS]).Value = Math.Abs(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.AbsI:
                            ((SE_Int)Stack[iTOS]).Value = Math.Abs(((SE_Int)Stack[iTOS]).Value);
                            // `Math.Abs(int.MinValue)` and `Math.Abs(long.MinValue)` throw
                            // `OverflowException`, since the positive value is not representable.
                            index++;
                            break;

                        case Instruction.AbsL:
                            ((SE_Long)Stack[iTOS]).Value = Math.Abs(((SE_Long)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ACosD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Acos(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ACosF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Acos(((SE_Float)Stack[iTOS]).Value);
                            // The float trigonometric cases compute in double and round back to
                            // `float`.
                            index++;
                            break;

                        case Instruction.ASinD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Asin(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ASinF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Asin(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ATanD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Atan(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ATanF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Atan(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ATan2D:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Atan2(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // The value beneath is y and the top is x, matching `Math.Atan2(y,
                            // x)`. Example: y = 1, x = 0 gives about 1.5708.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ATan2F:
                            ((SE_Float)Stack[iTOS - 1]).Value = (float)Math.Atan2(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ClampD:
                            ((SE_Double)Stack[iTOS - 2]).Value = Common.Common.Clamp(((SE_Double)Stack[iTOS - 2]).Value, ((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // Stack layout: value, then two bounds on top. `Common.Clamp` receives
                            // them in that order, its result replaces the value in place, and both
                            // bounds are popped.
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ClampF:
                            ((SE_Float)Stack[iTOS - 2]).Value = Common.Common.Clamp(((SE_Float)Stack[iTOS - 2]).Value, ((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ClampI:
                            ((SE_Int)Stack[iTOS - 2]).Value = Common.Common.Clamp(((SE_Int)Stack[iTOS - 2]).Value, ((SE_Int)Stack[iTOS - 1]).Value, ((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ClampL:
                            ((SE_Long)Stack[iTOS - 2]).Value = Common.Common.Clamp(((SE_Long)Stack[iTOS - 2]).Value, ((SE_Long)Stack[iTOS - 1]).Value, ((SE_Long)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.ConvSuccess:
                            // Pushes the flag from the most recent text-to-number conversion, 1
                            // for success and 0 for failure. Without such a conversion since
                            // `SelectFunction`, it pushes 0.
                            Stack.Add(new SE_Int(conversionSuccess ? 1 : 0));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.CosD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Cos(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.CosF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Cos(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.DirVector:
                            // Builds a new vector from the two floats, beneath first, using
                            // `vec3.DirectionVector`.
                            Stack[iTOS - 1] = new SE_Vec3(vec3.DirectionVector(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value));
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Common.Common.Div(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // The `Div` cases are computed by `Common.Div`, with the left operand
                            // beneath and the right on top, stored in place.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivF:
                            ((SE_Float)Stack[iTOS - 1]).Value = Common.Common.Div(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivI:
                            ((SE_Int)Stack[iTOS - 1]).Value = Common.Common.Div(((SE_Int)Stack[iTOS - 1]).Value, ((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.DivL:
                            ((SE_Long)Stack[iTOS - 1]).Value = Common.Common.Div(((SE_Long)Stack[iTOS - 1]).Value, ((SE_Long)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.Error:
                            // The message is the script string on top, decoded from its code
                            // points.
                            string ErrMsg = IntArrayToString((SE_Array)Stack[iTOS]);

                            Stack.RemoveAt(iTOS--);

                            // The outer handler clears the stack and rethrows this exception to
                            // the host.
                            throw new ApplicationException(ErrMsg);

                        case Instruction.FloorD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Floor(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.FloorF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Floor(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.FRand:
                            // Pushes a new float from `Common.FRand`. `SRand` further down seeds
                            // it.
                            Stack.Add(new SE_Float(Common.Common.FRand()));
                            iTOS++;
                            index++;
                            break;

                        case Instruction.LogD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Log(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // The value beneath is the number and the top is the base: 8 and 2
                            // give 3.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.LogF:
                            ((SE_Float)Stack[iTOS - 1]).Value = (float)Math.Log(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MaxD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Max(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // `Min` and `Max` store their result in the left operand and drop the
                            // right one.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MaxF:
                            ((SE_Float)Stack[iTOS - 1]).Value = Math.Max(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MaxI:
                            ((SE_Int)Stack[iTOS - 1]).Value = Math.Max(((SE_Int)Stack[iTOS - 1]).Value, ((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MaxL:
                            ((SE_Long)Stack[iTOS - 1]).Value = Math.Max(((SE_Long)Stack[iTOS - 1]).Value, ((SE_Long)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MinD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Min(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MinF:
                            ((SE_Float)Stack[iTOS - 1]).Value = Math.Min(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MinI:
                            ((SE_Int)Stack[iTOS - 1]).Value = Math.Min(((SE_Int)Stack[iTOS - 1]).Value, ((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.MinL:
                            ((SE_Long)Stack[iTOS - 1]).Value = Math.Min(((SE_Long)Stack[iTOS - 1]).Value, ((SE_Long)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.PModD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Common.Common.PMod(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // `PMod` is computed by `Common.PMod` with the dividend beneath and
                            // the divisor on top.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.PModF:
                            ((SE_Float)Stack[iTOS - 1]).Value = Common.Common.PMod(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.PModI:
                            ((SE_Int)Stack[iTOS - 1]).Value = Common.Common.PMod(((SE_Int)Stack[iTOS - 1]).Value, ((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.PModL:
                            ((SE_Long)Stack[iTOS - 1]).Value = Common.Common.PMod(((SE_Long)Stack[iTOS - 1]).Value, ((SE_Long)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RootD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Math.Pow(((SE_Double)Stack[iTOS - 1]).Value, 1/((SE_Double)Stack[iTOS]).Value);
                            // Computes the root as a power with exponent 1/n: 27 and 3 give about
                            // 3. With a negative base, `Math.Pow` returns NaN for a fractional
                            // exponent, so -8 and 3 give NaN.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RootF:
                            ((SE_Float)Stack[iTOS - 1]).Value = (float)Math.Pow(((SE_Float)Stack[iTOS - 1]).Value, 1/((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RotDeltaD:
                            ((SE_Double)Stack[iTOS - 1]).Value = Common.Common.RotationDelta(((SE_Double)Stack[iTOS - 1]).Value, ((SE_Double)Stack[iTOS]).Value);
                            // `RotationDelta` takes the two values in stack order, beneath first.
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.RotDeltaF:
                            ((SE_Float)Stack[iTOS - 1]).Value = Common.Common.RotationDelta(((SE_Float)Stack[iTOS - 1]).Value, ((SE_Float)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.SignD:
                            // The sign becomes a new `SE_Int` of -1, 0 or 1. `Math.Sign` throws
                            // `ArithmeticException` for NaN.
                            Stack[iTOS] = new SE_Int(Math.Sign(((SE_Double)Stack[iTOS]).Value));
                            index++;
                            break;

                        case Instruction.SignF:
                            Stack[iTOS] = new SE_Int(Math.Sign(((SE_Float)Stack[iTOS]).Value));
                            index++;
                            break;

                        case Instruction.SignI:
                            ((SE_Int)Stack[iTOS]).Value = Math.Sign(((SE_Int)Stack[iTOS]).Value);
                            // `SignI` reuses the `int` element in place, since the result type
                            // matches.
                            index++;
                            break;

                        case Instruction.SignL:
                            Stack[iTOS] = new SE_Int(Math.Sign(((SE_Long)Stack[iTOS]).Value));
                            index++;
                            break;

                        case Instruction.SinD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Sin(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.SinF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Sin(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.SortD:
                            // The sort cases read the top array, whose elements must all be the
                            // matching element type, and replace it with a new non-reference array
                            // of `SE_Int` indices. The source array object itself is not
                            // reordered.
                            List<StackElement> l29 = ((SE_Array)Stack[iTOS]).Value;
                            List<double> l30 = new List<double>(l29.Count);

                            for (int i = 0; i != l29.Count; i++)
                            {
                                l30.Add(((SE_Double)l29[i]).Value);
                            }

                            List<int> l32 = new List<int>();
                            // `HeapSort_` fills `l32` with int indices computed from `l30`, and
                            // they are wrapped in that order.
                            HeapSort<double>.HeapSort_(l30, ref l32);

                            List<StackElement> l33 = new List<StackElement>(l32.Count);

                            for (int i = 0; i != l32.Count; i++)
                            {
                                l33.Add(new SE_Int(l32[i]));
                            }

                            Stack[iTOS] = new SE_Array(l33, false);

                            index++;
                            break;

                        case Instruction.SortDStable:
                            // The stable form builds its order by insertion: each value goes into
                            // the slot chosen by `FindInsertionSlotPost` among the values inserted
                            // so far.
                            List<StackElement> l34 = ((SE_Array)Stack[iTOS]).Value;
                            List<double> l35 = new List<double>(l34.Count);
                            List<StackElement> l36 = new List<StackElement>(l34.Count);

                            for (int i = 0; i != l34.Count; i++)
                            {
                                double value = ((SE_Double)l34[i]).Value;

                                int pos = OrderedList<double>.FindInsertionSlotPost(l35, value);

                                l35.Insert(pos, value);
                                // The same position is used in both lists, so `l36[k]` always
                                // holds the original index of `l35[k]`. Each `Insert` shifts later
                                // entries, so the cost grows quadratically with the array length.
                                l36.Insert(pos, new SE_Int(i));
                            }

                            // The result holds original positions, not values, and replaces the
                            // source array on the stack.
                            Stack[iTOS] = new SE_Array(l36, false);

                            index++;
                            break;

                        case Instruction.SortF:
                            // Float version of `SortD`, with the same index-array result.
                            List<StackElement> l37 = ((SE_Array)Stack[iTOS]).Value;
                            List<float> l38 = new List<float>(l37.Count);

                            for (int i = 0; i != l37.Count; i++)
                            {
                                l38.Add(((SE_Float)l37[i]).Value);
                            }

                            List<int> l40 = new List<int>();
                            HeapSort<float>.HeapSort_(l38, ref l40);

                            List<StackElement> l41 = new List<StackElement>(l40.Count);

                            for (int i = 0; i != l40.Count; i++)
                            {
                                l41.Add(new SE_Int(l40[i]));
                            }

                            Stack[iTOS] = new SE_Array(l41, false);

                            index++;
                            break;

                        case Instruction.SortFStable:
                            // Float version of the stable insertion ordering.
                            List<StackElement> l42 = ((SE_Array)Stack[iTOS]).Value;
                            List<float> l43 = new List<float>(l42.Count);
                            List<StackElement> l44 = new List<StackElement>(l42.Count);

                            for (int i = 0; i != l42.Count; i++)
                            {
                                float value = ((SE_Float)l42[i]).Value;

                                int pos = OrderedList<float>.FindInsertionSlotPost(l43, value);

                                l43.Insert(pos, value);
                                l44.Insert(pos, new SE_Int(i));
                            }

                            Stack[iTOS] = new SE_Array(l44, false);

                            index++;
                            break;

                        case Instruction.SortI:
                            // `int` version of `SortD`.
                            List<StackElement> l45 = ((SE_Array)Stack[iTOS]).Value;
                            List<int> l46 = new List<int>(l45.Count);

                            for (int i = 0; i != l45.Count; i++)
                            {
                                l46.Add(((SE_Int)l45[i]).Value);
                            }

                            List<int> l48 = new List<int>();
                            HeapSort<int>.HeapSort_(l46, ref l48);

                            List<StackElement> l49 = new List<StackElement>(l48.Count);

                            for (int i = 0; i != l48.Count; i++)
                            {
                                l49.Add(new SE_Int(l48[i]));
                            }

                            Stack[iTOS] = new SE_Array(l49, false);

                            index++;
                            break;

                        case Instruction.SortIStable:
                            // `int` version of the stable insertion ordering.
                            List<StackElement> l50 = ((SE_Array)Stack[iTOS]).Value;
                            List<int> l51 = new List<int>(l50.Count);
                            List<StackElement> l52 = new List<StackElement>(l50.Count);

                            for (int i = 0; i != l50.Count; i++)
                            {
                                int value = ((SE_Int)l50[i]).Value;

                                int pos = OrderedList<int>.FindInsertionSlotPost(l51, value);

                                l51.Insert(pos, value);
                                l52.Insert(pos, new SE_Int(i));
                            }

                            Stack[iTOS] = new SE_Array(l52, false);

                            index++;
                            break;

                        case Instruction.SortL:
                            // `long` version of `SortD`; the result indices are still `int`.
                            List<StackElement> l53 = ((SE_Array)Stack[iTOS]).Value;
                            List<long> l54 = new List<long>(l53.Count);

                            for (int i = 0; i != l53.Count; i++)
                            {
                                l54.Add(((SE_Long)l53[i]).Value);
                            }

                            List<int> l56 = new List<int>();
                            HeapSort<long>.HeapSort_(l54, ref l56);

                            List<StackElement> l57 = new List<StackElement>(l56.Count);

                            for (int i = 0; i != l56.Count; i++)
                            {
                                l57.Add(new SE_Int(l56[i]));
                            }

                            Stack[iTOS] = new SE_Array(l57, false);

                            index++;
                            break;

                        case Instruction.SortLStable:
                            // `long` version of the stable insertion ordering.
                            List<StackElement> l58 = ((SE_Array)Stack[iTOS]).Value;
                            List<long> l59 = new List<long>(l58.Count);
                            List<StackElement> l60 = new List<StackElement>(l58.Count);

                            for (int i = 0; i != l58.Count; i++)
                            {
                                long value = ((SE_Long)l58[i]).Value;

                                int pos = OrderedList<long>.FindInsertionSlotPost(l59, value);

                                l59.Insert(pos, value);
                                l60.Insert(pos, new SE_Int(i));
                            }

                            Stack[iTOS] = new SE_Array(l60, false);

                            index++;
                            break;

                        case Instruction.SortStrings:
                            // Each element must itself be a string array. It is decoded to a .NET
                            // string first, and the strings are ordered by `HeapSort<string>`.
                            List<StackElement> l61 = ((SE_Array)Stack[iTOS]).Value;
                            List<string> l62 = new List<string>(l61.Count);

                            for (int i = 0; i != l61.Count; i++)
                            {
                                l62.Add(IntArrayToString((SE_Array)l61[i]));
                            }

                            List<int> l64 = new List<int>();
                            HeapSort<string>.HeapSort_(l62, ref l64);

                            List<StackElement> l65 = new List<StackElement>(l64.Count);

                            for (int i = 0; i != l64.Count; i++)
                            {
                                l65.Add(new SE_Int(l64[i]));
                            }

                            Stack[iTOS] = new SE_Array(l65, false);

                            index++;
                            break;

                        case Instruction.SortStringsStable:
                            // Stable string ordering decodes each element the same way before
                            // inserting it.
                            List<StackElement> l66 = ((SE_Array)Stack[iTOS]).Value;
                            List<string> l67 = new List<string>(l66.Count);
                            List<StackElement> l68 = new List<StackElement>(l66.Count);

                            for (int i = 0; i != l66.Count; i++)
                            {
                                string value = IntArrayToString((SE_Array)l66[i]);

                                int pos = OrderedList<string>.FindInsertionSlotPost(l67, value);

                                l67.Insert(pos, value);
                                l68.Insert(pos, new SE_Int(i));
                            }

                            Stack[iTOS] = new SE_Array(l68, false);

                            index++;
                            break;

                        case Instruction.SqrD:
                            ((SE_Double)Stack[iTOS]).Value = ((SE_Double)Stack[iTOS]).Value * ((SE_Double)Stack[iTOS]).Value;
                            // Squares in place by multiplying the value by itself.
                            index++;
                            break;

                        case Instruction.SqrF:
                            ((SE_Float)Stack[iTOS]).Value = ((SE_Float)Stack[iTOS]).Value * ((SE_Float)Stack[iTOS]).Value;
                            index++;
                            break;

                        case Instruction.SqrtD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Sqrt(((SE_Double)Stack[iTOS]).Value);
                            // `Math.Sqrt` of a negative number returns NaN rather than throwing.
                            index++;
                            break;

                        case Instruction.SqrtF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Sqrt(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.SRand:
                            // Seeds the generator behind `FRand` with the top int, which is then
                            // popped.
                            Common.Common.SRand(((SE_Int)Stack[iTOS]).Value);
                            Stack.RemoveAt(iTOS--);
                            index++;
                            break;

                        case Instruction.TanD:
                            ((SE_Double)Stack[iTOS]).Value = Math.Tan(((SE_Double)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.TanF:
                            ((SE_Float)Stack[iTOS]).Value = (float)Math.Tan(((SE_Float)Stack[iTOS]).Value);
                            index++;
                            break;

                        case Instruction.ToDouble:
                            double dValue;
                            try
                            {
                                dValue = Double.Parse(IntArrayToString((SE_Array)Stack[iTOS]), invariantCulture); conversionSuccess = true;
                            }
                            catch (FormatException)
                            {
                                // A format error gives 0 and clears the flag that `ConvSuccess`
                                // reports, so scripts can tell a real 0 from a failed parse.
                                dValue = 0; conversionSuccess = false;
                            }
                            catch (OverflowException)
                            {
                                // An `OverflowException` from the parse is handled the same way as
                                // a format error.
                                dValue = 0; conversionSuccess = false;
                            }
                            Stack[iTOS] = new SE_Double(dValue);
                            index++;
                            break;

                        case Instruction.ToFloat:
                            float f;
                            try
                            {
                                f = Single.Parse(IntArrayToString((SE_Array)Stack[iTOS]), invariantCulture); conversionSuccess = true;
                            }
                            catch (FormatException)
                            {
                                f = 0; conversionSuccess = false;
                            }
                            catch (OverflowException)
                            {
                                f = 0; conversionSuccess = false;
                            }
                            Stack[iTOS] = new SE_Float(f);
                            index++;
                            break;

                        case Instruction.ToInt:
                            int iValue;
                            try
                            {
                                // Example: "42" gives 42 with the flag set. "3000000000" overflows
                                // `int`, and "abc" is a format error; both give 0 with the flag
                                // cleared.
                                iValue = Int32.Parse(IntArrayToString((SE_Array)Stack[iTOS]), invariantCulture); conversionSuccess = true;
                            }
                            catch (FormatException)
                            {
                                iValue = 0; conversionSuccess = false;
                            }
                            catch (OverflowException)
                            {
                                iValue = 0; conversionSuccess = false;
                            }
                            Stack[iTOS] = new SE_Int(iValue);
                            index++;
                            break;

                        case Instruction.ToLong:
                            long lValue;
                            try
                            {
                                // `long` parsing, with the same 0-and-flag handling.
                                lValue = Int64.Parse(IntArrayToString((SE_Array)Stack[iTOS]), invariantCulture); conversionSuccess = true;
                            }
                            catch (FormatException)
                            {
                                lValue = 0; conversionSuccess = false;
                            }
                            catch (OverflowException)
                            {
                                lValue = 0; conversionSuccess = false;
                            }
                            Stack[iTOS] = new SE_Long(lValue);
                            index++;
                            break;

                        case Instruction.ToStringD:
                            // Number-to-text conversion writes into a new non-reference array,
                            // which replaces the number on the stack.
                            SE_Array a16 = new SE_Array(false);
                            // Invariant formatting means 1.5 becomes "1.5", stored as the code
                            // points [49, 46, 53].
                            StringToIntArray((((SE_Double)Stack[iTOS]).Value).ToString(invariantCulture), a16);
                            Stack[iTOS] = a16;
                            index++;
                            break;

                        case Instruction.ToStringF:
                            SE_Array a17 = new SE_Array(false);
                            StringToIntArray((((SE_Float)Stack[iTOS]).Value).ToString(invariantCulture), a17);
                            Stack[iTOS] = a17;
                            index++;
                            break;

                        case Instruction.ToStringI:
                            SE_Array a18 = new SE_Array(false);
                            // Example: -12 becomes "-12", stored as [45, 49, 50].
                            StringToIntArray((((SE_Int)Stack[iTOS]).Value).ToString(invariantCulture), a18);
                            Stack[iTOS] = a18;
                            index++;
                            break;

                        case Instruction.ToStringL:
                            SE_Array a19 = new SE_Array(false);
                            StringToIntArray((((SE_Long)Stack[iTOS]).Value).ToString(invariantCulture), a19);
                            Stack[iTOS] = a19;
                            index++;
                            break;

                        default:
                            // An opcode without a case here stops the run through the outer
                            // handler.
                            throw new ApplicationException("Invalid instruction.");
                    }

                    // Only completed instructions count. `Return` at the end of execution and
                    // thrown errors leave the loop before this line.
                    steps--;
                }
            }
            catch (Exception e)
            {
                // The stack is emptied before the exception propagates. `iTOS`, `rLVB` and
                // `rLVBStack` are not reset here, so `SelectFunction` must run before the next
                // `Execute`.
                Stack.Clear();
                throw e;
            }

            // Budget used up or `BreakExecution` called: the run is paused, and calling `Execute`
            // again continues at `index`.
            return true;
        }

        /// <summary>
        /// Empties the shared stack, including globals. As after an exception, `SelectFunction` is
        /// needed before `Execute` is used again, since `iTOS` is not updated here.
        /// </summary>
        public void CleanUpStack()
        {
            Stack.Clear();
        }
    }
}
