/*
 * Holds a Patch9's anchor counts, quads per tile in each direction, and its anchor, point and
 * normal arrays, all set once in the constructor. The arrays are stored by reference, so later
 * changes made through the caller's arrays show through.
 */
using Eldetro.Common;

namespace Eldetro.Daldarix
{
    internal class Patch9
    {
        public readonly int AnchorsU, AnchorsV, QuadsPerTileU, QuadsPerTileV;
        public readonly vec3[] Anchors;
        public readonly vec3[] Points;
        public readonly vec3[] Normals;

        public Patch9(int anchorsU, int anchorsV, int quadsPerTileU, int quadsPerTileV, vec3[] anchors, vec3[] points, vec3[] normals)
        {
            AnchorsU = anchorsU;
            AnchorsV = anchorsV;
            QuadsPerTileU = quadsPerTileU;
            QuadsPerTileV = quadsPerTileV;
            Anchors = anchors;
            Points = points;
            Normals = normals;
        }
    }
}
