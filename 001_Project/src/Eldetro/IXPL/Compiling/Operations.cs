/*
 * Declares the enumerations that name value kinds and built-in scalar, vec3 and array function
 * identifiers; no member has an explicit value, so each member's number is its position in the
 * list.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
	/// <summary>
	/// Void comes first, so it has value 0 and is what a default-initialised EType holds.
	/// </summary>
	public enum EType
	{
		Void,
		
		Int, Long, Float, Double,
		Vec3, Tuple, Array, Function,
	}

	public enum SystemFunction
	{
        AbsD,
        AbsF,
        AbsI,
        AbsL,
        ACosD,
        ACosF,
        ASinD,
        ASinF,
        ATanD,
        ATanF,
        ATan2D,
        ATan2F,
        ClampD,
        ClampF,
        ClampI,
        ClampL,
        ConstE,
        ConstPi,
        ConvSuccess,
        CosD,
        CosF,
        DirVector,
        DivD,
        DivF,
        DivI,
        DivL,
        Error,
        FloorD,
        FloorF,
        FRand,	    
        LogD,
        LogF,
        MaxD,
        MaxF,
        MaxI,
        MaxL,
        MinD,
        MinF,
        MinI,
        MinL,
        PModD,
        PModF,
        PModI,
        PModL,
        PowD,
        PowF,
        RootD,
        RootF,
        RotDeltaD,
        RotDeltaF,
        SignD,
        SignF,
        SignI,
        SignL,
        SinD,
        SinF,
        SortD, 		
        SortDStable,		
        SortF, 		
        SortFStable,		
        SortI, 		
        SortIStable,		
        SortL, 		
        SortLStable,		
        SortStrings,		
        SortStringsStable,		
        SqrD,
        SqrF,
        SqrtD,
        SqrtF,     		
		SRand,
        TanD,
        TanF,
        ToDouble,
        ToFloat,
        ToInt,
        ToLong,
        ToStringD,			
        ToStringF,			
        ToStringI,			
        ToStringL,
	}
	
	public enum Vec3Function
	{
        CrossP,
        Length,
        SquaredLength,
        Negate,
        Rotate,
        RotateH,
        RotateP,
        RotateB,
        RotateDegOrtho,
        RotateDegHOrtho,
        RotateDegPOrtho,
        RotateDegBOrtho,
        Heading,
        Pitch,
        Angle,
	}
	
	/// <summary>
	/// Names containing an underscore split one operation into variants, such as Erase_Element and
	/// Erase_Range.
	/// </summary>
	public enum ArrayFunction
	{
        Capacity,
        Clear,
        Erase_Element,
        Erase_Range,
        Equals,
        IndexOf_Element,
        IndexOf_ElementStart,
        IndexOf_Range,
        IndexOf_RangeStart,
        Insert_Element,
        Insert_Range,
        LastIndexOf_Element,
        LastIndexOf_ElementEnd,
        LastIndexOf_Range,
        LastIndexOf_RangeEnd,
        Length,
        Range,
	}

}
