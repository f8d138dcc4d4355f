/*
 * Keeps a List<T> sorted ascending by CompareTo through static helpers, each of which assumes the
 * list is already sorted that way. Three binary searches return a slot in [0, Count]:
 * FindInsertionSlot returns some slot bordering a run of equal items, the Pre variant the slot
 * before that run and the Post variant the slot after it. The insert, remove and lookup methods
 * pick one of these searches and then use Equals, not CompareTo, to test the neighbours of the
 * slot for duplicates.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Common
{
	public class OrderedList<T>
		where T: IComparable
	{	
		
					
		public static void Insert(List<T> list, T val, bool noDuplicates)
		{
			var slot = FindInsertionSlot(list, val);
			
			if(noDuplicates)
			{
				// The slot may fall anywhere inside a run of equal items, so both neighbours are
				// checked; e.g. [1,2,2,3] with 2 gives slot 2.
				if(!(slot != list.Count && list[slot].Equals(val)) && !(slot != 0 && list[slot - 1].Equals(val)))
					list.Insert(slot, val);
			}
			else
				list.Insert(slot, val);
		}
		
		public static void InsertPre(List<T> list, T val, bool noDuplicates)
		{
			var slot = FindInsertionSlotPre(list, val);
			if(noDuplicates)
			{
				if(!(slot != list.Count && list[slot].Equals(val)))
					list.Insert(slot, val);
			}
			else
				list.Insert(slot, val);
		}

		public static void InsertPost(List<T> list, T val, bool noDuplicates)
		{
			var slot = FindInsertionSlotPost(list, val);
			if(noDuplicates)
			{
				if(!(slot != 0 && list[slot - 1].Equals(val)))
					list.Insert(slot, val);
			}
			else
				list.Insert(slot, val);
		}
				
		public static void Remove(List<T> list, T val)
		{
			var slot = FindInsertionSlot(list, val);
			
			if(slot != list.Count && list[slot].Equals(val))
				list.RemoveAt(slot);
			else if(slot != 0 && list[slot - 1].Equals(val))
				list.RemoveAt(slot - 1);
		}
		
		/// <summary>
		/// Starts at the first equal item and extends while Equals holds; on an empty list or with
		/// no match the removed range has length 0.
		/// </summary>
		public static void RemoveAll(List<T> list, T val)
		{
			var slot = FindInsertionSlotPre(list, val);
			int end = slot;
			while(end != list.Count && list[end].Equals(val))
				++end;
			list.RemoveRange(slot, end - slot);
		}
		
		public static bool Contains(List<T> list, T val)
		{
			var slot = FindInsertionSlot(list, val);
			
			if(slot != list.Count && list[slot].Equals(val))
				return true;
			else if(slot != 0 && list[slot - 1].Equals(val))
				return true;
			else
				return false;
		}
		
		// Finds an insertion slot for val -> in [0, list.Count]
		public static int FindInsertionSlot(List<T> list, T val)
		{
			if(list.Count == 0 || val.CompareTo(list[0]) <= 0)
				return 0;
			if(val.CompareTo(list[list.Count - 1]) >= 0)
				return list.Count;
			
			// The loop keeps list[s] <= val < list[e], so each midpoint moves one bound, and it
			// returns once e is s+1.
			int s = 0, e = list.Count - 1;
			for(;;)
			{
				var i = (s + e)/2;
				if(list[i].CompareTo(val) <= 0 && val.CompareTo(list[i + 1]) <= 0)
					return i + 1;
				if(val.CompareTo(list[i]) < 0)
					e = i;
				else
					s = i;
			}
		}
		
		// Finds the insertion slot prior to existing items with the same val -> in [0, list.Count]
		public static int FindInsertionSlotPre(List<T> list, T val)
		{
			if(list.Count == 0 || val.CompareTo(list[0]) <= 0)
				return 0;
			if(val.CompareTo(list[list.Count - 1]) > 0)
				return list.Count;
			
			// With [1,2,2,3] and val 2 this search yields 1, while FindInsertionSlotPost yields 3.
			int s = 0, e = list.Count - 1;
			for(;;)
			{
				var i = (s + e)/2;
				if(list[i].CompareTo(val) < 0 && val.CompareTo(list[i + 1]) <= 0)
					return i + 1;
				if(val.CompareTo(list[i]) <= 0)
					e = i;
				else
					s = i;
			}
		}
		
		// Finds the insertion slot after existing items with the same val -> in [0, list.Count]
		public static int FindInsertionSlotPost(List<T> list, T val)
		{
			if(list.Count == 0 || val.CompareTo(list[0]) < 0)
				return 0;
			if(val.CompareTo(list[list.Count - 1]) >= 0)
				return list.Count;
			
			int s = 0, e = list.Count - 1;
			for(;;)
			{
				var i = (s + e)/2;
				if(list[i].CompareTo(val) <= 0 && val.CompareTo(list[i + 1]) < 0)
					return i + 1;
				if(val.CompareTo(list[i]) < 0)
					e = i;
				else
					s = i;
			}
		}
	}
}
