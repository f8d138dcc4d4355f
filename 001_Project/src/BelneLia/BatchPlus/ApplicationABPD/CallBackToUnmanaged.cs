/*
 * Declares a property ID and material type pair and a parameterless callback delegate.
 */
namespace BelneLia.BatchPlus.ApplicationABPD
{
    public struct PropIdTypePair
    {
        public long lPorpID;
        public int nMatType;
    }

    public delegate void CallBackToUnmanaged();
}
