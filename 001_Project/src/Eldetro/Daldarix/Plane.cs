/*
 * Holds a plane as three vec3 values, P0, U and V, plus its contour vertices, which are kept as
 * the given array.
 */
using Eldetro.Common;

namespace Eldetro.Daldarix
{
    internal class Plane
    {
        public readonly vec3 P0, U, V;
        public readonly vec3[] ContourVertices;

        public Plane(vec3 p0, vec3 u, vec3 v, vec3[] contourVertices)
        {
            P0 = p0;
            U = u;
            V = v;
            ContourVertices = contourVertices;
        }
    }
}
