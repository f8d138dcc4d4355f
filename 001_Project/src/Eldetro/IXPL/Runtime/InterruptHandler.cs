using System.Collections.Generic;

namespace Eldetro.IXPL.Runtime
{
	/// <summary>
	/// Handles interrupts.
	/// </summary>
	public interface InterruptHandler
	{
		/// <summary>
		/// Handles the interrupt.
		/// </summary>
		/// <param name='stack'>The stack to push the return values on.</param>
		/// <param name='count'>The amount of values to be returned.</param>
		void HandleInterrupt(List<StackElement> stack, int count);
	}
}
