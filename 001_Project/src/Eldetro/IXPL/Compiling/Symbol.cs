namespace Eldetro.IXPL.Compiling
{
	/// <summary>
	/// A named entry of a scope: a type, a variable or a group of function overloads. It enters
	/// itself into its scope under its name when made.
	/// </summary>
	public abstract class Symbol
	{
		public readonly int Name;

		protected Symbol(int name, Scope parent)
		{
			Name = name;
			parent.Symbols[name] = this;
		}
	}
}
