/*
 * Runtime value boxes for an interpreter stack. StackElement fixes three operations:
 * AssignValueFrom overwrites this object's contents in place, so every holder of the same object
 * sees the new value; Clone makes a separate object; and Equals compares contents. Each subclass
 * casts the argument to its own type, so mixing kinds throws InvalidCastException. An SE_Float can
 * be a view of one component of an SE_Vec3, and tuples and arrays use flags to choose between
 * sharing and cloning their elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eldetro.Common;

namespace Eldetro.IXPL.Runtime
{
	public abstract class StackElement
	{
		public abstract void AssignValueFrom(StackElement other);
		public abstract StackElement Clone();
		
		/// <summary>
		/// Overloads rather than overrides object.Equals, so it applies only where the argument is
		/// typed as StackElement; default collection equality does not use it.
		/// </summary>
		public abstract bool Equals(StackElement other);
	}
	
	public class SE_Int: StackElement
	{
		public int Value;		
		
		public SE_Int(int value)
		{
			Value = value;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			Value = ((SE_Int)other).Value;
		}
		
		public override StackElement Clone()
		{
			return new SE_Int(Value);
		}
		
		public override bool Equals(StackElement other)
		{
			// The identity check is a shortcut; otherwise the cast fails for an element of another
			// kind.
			return other == this || ((SE_Int)other).Value == Value;
		}
	}
	
	public class SE_Long: StackElement
	{
		public long Value;		
		
		public SE_Long(long value)
		{
			Value = value;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			Value = ((SE_Long)other).Value;
		}
		
		public override StackElement Clone()
		{
			return new SE_Long(Value);
		}
		
		public override bool Equals(StackElement other)
		{
			return other == this || ((SE_Long)other).Value == Value;
		}
	}
	
	public class SE_Float: StackElement
	{
		private float value;
		
		/// <summary>
		/// When parent is set, this element holds no value of its own and reads and writes go to
		/// one component of the parent: 0 is X, 1 is Y, and any other number is Z.
		/// </summary>
		private SE_Vec3 parent;
		private byte vec3Component;
		
		public float Value
		{
			get {
				if(parent != null)
				{
					switch(vec3Component)
					{
						case 0: return parent.Value.X;
						case 1: return parent.Value.Y;
						default: return parent.Value.Z;
					}
				} else {
					return value;
				}
			}
			
			set {
				if(parent != null)
				{
					switch(vec3Component)
					{
						case 0: parent.Value.X = value; break;
						case 1: parent.Value.Y = value; break;
						default: parent.Value.Z = value; break;
					}
				} else {
					this.value = value;
				}
			}			
		}
		
		public SE_Float(float value)
		{
			this.value = value;
			parent = null;
			vec3Component = 0;
		}
		
		public SE_Float(SE_Vec3 parent, byte vec3Component)
		{
			value = 0;
			this.parent = parent;
			this.vec3Component = vec3Component;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			Value = ((SE_Float)other).Value;
		}
		
		public override StackElement Clone()
		{
			// The copy is standalone, detached from any parent vector, and holds the current
			// component value.
			return new SE_Float(Value);
		}
		
		public override bool Equals(StackElement other)
		{
			return other == this || ((SE_Float)other).Value == Value;
		}
	}
	
	public class SE_Double: StackElement
	{
		public double Value;		
		
		public SE_Double(double value)
		{
			Value = value;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			Value = ((SE_Double)other).Value;
		}
		
		public override StackElement Clone()
		{
			return new SE_Double(Value);
		}
		
		public override bool Equals(StackElement other)
		{
			return other == this || ((SE_Double)other).Value == Value;
		}
	}
	
	public class SE_Vec3: StackElement
	{
		public vec3 Value;		
		
		public SE_Vec3(vec3 value)
		{
			Value = value;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			Value = ((SE_Vec3)other).Value;
		}
		
		public override StackElement Clone()
		{
			return new SE_Vec3(new vec3(Value));
		}
		
		public override bool Equals(StackElement other)
		{
			return other == this || ((SE_Vec3)other).Value == Value;
		}
	}
	
	public class SE_Tuple: StackElement
	{
		public StackElement[] Value;
		public readonly bool[] ElementRefFlags;
		
		public SE_Tuple(StackElement[] value, bool[] elementRefFlags)
		{
			Value = value;
			ElementRefFlags = elementRefFlags;
		}
		
		/// <summary>
		/// Copies element object references rather than their values, so both tuples then share
		/// element objects; other must have at least Value.Length elements.
		/// </summary>
		public override void AssignValueFrom(StackElement other)
		{
			var ov = ((SE_Tuple)other).Value;
			for(int i = 0; i != Value.Length; ++i)
				Value[i] = ov[i];
		}
		
		public override StackElement Clone()
		{
			// Elements flagged as references are shared with the copy and the others are cloned;
			// the flag array itself is shared.
			var newValues = new StackElement[Value.Length];
			var ret = new SE_Tuple(newValues, ElementRefFlags);
 			for(int i = 0; i != newValues.Length; ++i)
				if(ElementRefFlags[i])
					newValues[i] = Value[i]; //(!) Yes, just copies the ref
				else		
					newValues[i] = Value[i].Clone();				
			return ret;
		}
		
		public override bool Equals(StackElement other)
		{
			if(other == this)
				return true;
			var ov = ((SE_Tuple)other).Value;
			for(int i = 0; i != Value.Length; ++i)
				if(!ov[i].Equals(Value[i]))
					return false;
			return true;
		}
	}
	
	public class SE_Array: StackElement
	{
		public List<StackElement> Value;
		public readonly bool ElementsAreRefs;
		
		public SE_Array(bool elementsAreRefs)
		{
			Value = new List<StackElement>();
			ElementsAreRefs = elementsAreRefs;
		}
		
		public SE_Array(List<StackElement> value, bool elementsAreRefs)
		{
			Value = value;
			ElementsAreRefs = elementsAreRefs;
		}
		
		public override void AssignValueFrom(StackElement other)
		{
			// Takes a snapshot before Clear so that assigning an array from itself keeps its
			// elements instead of emptying the source.
			var ov = ((SE_Array)other).Value.ToArray();
			Value.Clear();
			Value.AddRange(ov);
		}
		
		public override StackElement Clone()
		{
			var newValues = new List<StackElement>(Value.Count);
			var ret = new SE_Array(newValues, ElementsAreRefs);
 			if(ElementsAreRefs)
				newValues.AddRange(Value); //(!) Yes, just copies refs
			else
			 	for(int i = 0; i != Value.Count; ++i)
					newValues.Add(Value[i].Clone());				
			return ret;
		}
		
		public override bool Equals(StackElement other)
		{
			if(other == this)
				return true;
			var ov = ((SE_Array)other).Value;
			// A length mismatch settles inequality before the elements are compared pairwise.
			if(Value.Count != ov.Count)
				return false;
			for(int i = 0; i != Value.Count; ++i)
				if(!ov[i].Equals(Value[i]))
					return false;
			return true;
		}
	}
}
