/*
 * Names vector and array functions as members of one enum, the Vec3 ones first and the Array ones
 * after.
 */
namespace Eldetro.IXPL.Runtime
{
	public enum InstructionObjFunc
	{	
		/// <summary>
		/// Values are implicit, starting at 0 here, so inserting or reordering members changes the
		/// number of every later member.
		/// </summary>
		Vec3CrossP,
		Vec3Length,
		Vec3SquaredLength,
		Vec3Negate,
		Vec3Rotate,
		Vec3RotateH,
		Vec3RotateP,
		Vec3RotateB,
		Vec3RotateDegOrtho,
		Vec3RotateDegHOrtho,
		Vec3RotateDegPOrtho,
		Vec3RotateDegBOrtho,
		Vec3Heading,
		Vec3Pitch,
		Vec3Angle,
		ArrayCapacity,
		ArrayClear,
		ArrayEraseElement,
		ArrayEraseRange,
		ArrayEquals,
		ArrayIndexOfElement,
		ArrayIndexOfElementStart,
		ArrayIndexOfRange,
		ArrayIndexOfRangeStart,
		ArrayInsertElement,
		ArrayInsertRange,
		ArrayLastIndexOfElement,
		ArrayLastIndexOfElementEnd,
		ArrayLastIndexOfRange,
		ArrayLastIndexOfRangeEnd,
		ArrayLength,
		ArrayRange,
	}
}
