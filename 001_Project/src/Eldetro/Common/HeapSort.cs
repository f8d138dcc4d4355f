/*
 * Sorts indirectly: the values list is never reordered; instead a list of its indices is arranged
 * as a max-heap, compared through the values they point to, and then sorted so that reading values
 * at each index in turn gives ascending order.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Common
{
	public class HeapSort<T>
		where T: IComparable
	{		
		public static void Heapify(List<T> values, ref List<int> heap, int size, int node)
		{
			for(;;)
			{
				var index = node;
				T value = values[heap[node]];
		        // Children of node n sit at 2n+1 and 2n+2; a child replaces the parent only when
		        // it compares strictly greater, so ties keep the parent and the loop stops when
		        // neither child wins.
		        int childIndex = 2 * (node + 1) - 1;
		        if (childIndex < size)
		        {
		            int other = heap[childIndex];
		            T otherValue = values[other];
		            if (otherValue.CompareTo(value) > 0)
		            {
		                index = childIndex;
		                value = values[heap[childIndex]];
		            }
		        }
		        childIndex++;
		        if (childIndex < size)
		        {
		            int other = heap[childIndex];
		            T otherValue = values[other];
		            if (otherValue.CompareTo(value) > 0)
		            {
		                index = childIndex;
		                value = values[heap[childIndex]];
		            }
		        }
		        if (index == node)
		            break;
		        // childIndex is reused as the swap temporary; the moved index then keeps sinking
		        // from its new slot.
		        childIndex = heap[node];
		        heap[node] = heap[index];
		        heap[index] = childIndex;
		        node = index;
			}
		}
		
		public static void HeapSort_(List<T> values, ref List<int> outResultHeap)
		{
			outResultHeap.Clear();
			outResultHeap.Capacity = values.Count;
			for(int i = 0; i != values.Count; ++i)
				outResultHeap.Add(i);
			
			HeapSort_(values, outResultHeap, ref outResultHeap);
		}
		
		public static void HeapSort_(List<T> values, List<int> ai, ref List<int> outResultHeap)
		{
			// Sorting happens in place on ai, which the ref parameter then names; the first
			// overload passes the same list in both roles.
			outResultHeap = ai;
			
		    for (int i = outResultHeap.Count / 2 - 1; i != -1; --i)
				Heapify(values, ref outResultHeap, outResultHeap.Count, i);
		    // E.g. values [5,1,3]: the built heap stays [0,1,2], the swaps give [2,1,0] and then
		    // [1,2,0], which reads 1, 3, 5.
		    for (int i = outResultHeap.Count - 1; i >= 1; --i)
		    {
		        int val = outResultHeap[0];
		        outResultHeap[0] = outResultHeap[i];
		        outResultHeap[i] = val;
   				Heapify(values, ref outResultHeap, i, 0);
		    }
		}
		
	}
}
