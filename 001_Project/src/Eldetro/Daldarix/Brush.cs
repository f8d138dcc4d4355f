/*
 * Holds the planes that make up one brush, kept as the given array.
 */
using Eldetro.Common;

namespace Eldetro.Daldarix
{
    internal class Brush
    {
        public readonly Plane[] Planes;

        public Brush(Plane[] planes)
        {
            Planes = planes;
        }
    }
}
