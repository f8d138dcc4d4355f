/*
 * Holds a level as an array of brushes and an array of patches, and converts it between a compact
 * binary format, a bracketed text format, the HL1, HL2 and Q3 map formats, and Wavefront OBJ. Each
 * brush is a list of planes, and each plane is stored as a point P0 and two edge vectors U and V;
 * each patch is a grid of anchor points. The static Load methods read a byte stream or a parse
 * tree and build arrays through the private collect and process helpers. The instance Save methods
 * walk the same arrays and print them. The flag HasComputedFeatures decides whether planes also
 * carry contour vertices and patches carry tessellated points and normals. Map files store points
 * as (x, y, z) while the world holds (x, z, -y), and every map importer and exporter applies that
 * swap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using Eldetro.Common;
using vec3 = Eldetro.Common.vec3;
using Mb3TXTParser = Eldetro.Daldarix.Mb3TXTParser;
using HL1MAPParser = Eldetro.Daldarix.HL1MAPParser;
using HL2VMFParser = Eldetro.Daldarix.HL2VMFParser;
using Q3MAPParser = Eldetro.Daldarix.Q3MAPParser;
namespace Eldetro.Daldarix{/// <summary>
/// Represents a level prepared for Daldarix by the Eldetro tool.
/// </summary>
internal class World {
    /// <summary>
    /// Encoder for the header tag; the tag's characters each take one byte, so its byte length
    /// equals its string length.
    /// </summary>
    private static readonly Encoding utf8 = System.Text.Encoding.UTF8;
    /// <summary>
    /// Every float is parsed and printed with the invariant culture, so the decimal separator stays
    /// '.' whatever the machine's locale is.
    /// </summary>
    private static CultureInfo invariantCulture = CultureInfo.InvariantCulture;
    /// <summary>
    /// One parser instance per text format, created once and reused by every load of that format.
    /// </summary>
    private static Mb3TXTParser.Parser mb3TXTP = new Mb3TXTParser.Parser();
    private static HL1MAPParser.Parser hl1MAPP = new HL1MAPParser.Parser();
    private static HL2VMFParser.Parser hl2VMFP = new HL2VMFParser.Parser();
    private static Q3MAPParser.Parser q3MAPP = new Q3MAPParser.Parser();
    
    /// <summary>
    /// "Mb3World" bytes.
    /// </summary>
    private const string datFormatString = "Mb3World";
    
    /// <summary>
    /// Written right after the header tag; LoadFromDATFile rejects any file whose version integer
    /// differs, so a change to the binary layout below needs a new value here.
    /// </summary>
    private const int datFormatVersion = 201501280;
    
    /// <summary>
    /// When true, planes hold contour vertices and patches hold tessellated points and normals;
    /// when false, every load in this class leaves those arrays null.
    /// </summary>
    public readonly bool HasComputedFeatures;
    public readonly Brush[] Brushes;
    public readonly Patch9[] Patch9s;
    
    /// <summary>
    /// Keeps references to the given arrays as they are, without copying them or checking that
    /// their contents agree with hasComputedFeatures.
    /// </summary>
    public World(bool hasComputedFeatures, Brush[] brushes, Patch9[] patch9s) {
        HasComputedFeatures = hasComputedFeatures;
        Brushes = brushes;
        Patch9s = patch9s;
    }

    /// <summary>
    /// Reads the map from a binary .dat file at the specified path.
    /// Throws an exception if the file is not found or damaged.
    /// </summary>
    public static World LoadFromDATFile(string path) {
        // Assigned only at the end of the try block; an exception while reading propagates after
        // the finally block has closed the stream.
        World world;
        // Resets the static stream and scratch buffer shared with read and readVec3; the empty
        // buffer makes the first read allocate one of exactly the requested size.
        r = null;
        buf = new byte[0];
        
        try {
            r = new BufferedStream(File.OpenRead(path));
            
            /// Check file identifier and format version.
            if (!utf8.GetString(read(datFormatString.Length), 0, datFormatString.Length).Equals(datFormatString)
                || BitConverter.ToInt32(read(4), 0) != datFormatVersion)
            {
                // Both the header bytes and the version integer must match, so reading stops here
                // before any count from the file is used.
                throw new ApplicationException("Target world file damaged or of an incompatible format.");
            }
            
            // Any non-zero byte counts as true, which matches the 1 or 0 that SaveToDATFile
            // writes.
            bool hasComputedFeatures = r.ReadByte() != 0;
            // Counts are raw Int32 values in the platform byte order used by BitConverter, the
            // same order in which SaveToDATFile wrote them.
            int brushCount = BitConverter.ToInt32(read(4), 0);
            int patch9Count = BitConverter.ToInt32(read(4), 0);
            Brush[] brushes = new Brush[brushCount];
            for (int brushI = 0; brushI != brushCount; brushI++) {
                // The flags byte packs two 2-bit size codes: bits 0-1 give the width of the plane
                // count and bits 2-3 the width of every contour vertex count in this brush; code 0
                // is one byte, 1 is two bytes, and anything else is four bytes.
                byte brushFlags = (byte)r.ReadByte();
                int planeCount;
                // Example: flags 0x05 gives plane-count code 1 and contour code 1, so the plane
                // count comes from two bytes and so does each plane's vertex count.
                switch (brushFlags & 3) {
                case 0: planeCount = r.ReadByte(); break;
                case 1: planeCount = BitConverter.ToInt16(read(2), 0); break;
                default: planeCount = BitConverter.ToInt32(read(4), 0); break;
                }
                
                Plane[] planes = new Plane[planeCount];
                for (int planeI = 0; planeI != planeCount; planeI++) {
                    // Each plane is three vectors of three 4-byte floats, 36 bytes in all, read as
                    // P0, U and V in the order SaveToDATFile writes them.
                    vec3 p0 = readVec3();
                    vec3 u = readVec3();
                    vec3 v = readVec3();
                    vec3[] contourVertices;
                    
                    // Contour data exists in the stream only when the world-wide flag is set;
                    // without the flag the next plane follows directly.
                    if (hasComputedFeatures) {
                        int contourVertexCount;
                        switch ((brushFlags & 12) >> 2) {
                        case 0: contourVertexCount = r.ReadByte(); break;
                        case 1: contourVertexCount = BitConverter.ToInt16(read(2), 0); break;
                        default: contourVertexCount = BitConverter.ToInt32(read(4), 0); break;
                        }
                        
                        contourVertices = new vec3[contourVertexCount];
                        for (int contourI = 0; contourI != contourVertexCount; contourI++) {
                            contourVertices[contourI] = readVec3();
                        }
                    } else {
                        contourVertices = null;
                    }
                    
                    planes[planeI] = new Plane(p0, u, v, contourVertices);
                }
                
                brushes[brushI] = new Brush(planes);
            }
            // Patches follow all brushes in the stream, in the order they were written.
            Patch9[] patch9s = new Patch9[patch9Count];
            for (int patch9I = 0; patch9I != patch9Count; patch9I++) {
                // Same two-code scheme as brushes: bits 0-1 size the pair of anchor-grid
                // dimensions and bits 2-3 size the pair of quads-per-tile values, and each pair
                // shares one width.
                byte patch9Flags = (byte)r.ReadByte();
                int tileSizeU;
                int tileSizeV;
                switch (patch9Flags & 3) {
                case 0: tileSizeU = r.ReadByte(); tileSizeV = r.ReadByte(); break;
                case 1: tileSizeU = BitConverter.ToInt16(read(2), 0); tileSizeV = BitConverter.ToInt16(read(2), 0); break;
                default: tileSizeU = BitConverter.ToInt32(read(4), 0); tileSizeV = BitConverter.ToInt32(read(4), 0); break;
                }
                
                int quadsPerTileU;
                int quadsPerTileV;
                switch ((patch9Flags & 12) >> 2) {
                case 0: quadsPerTileU = r.ReadByte(); quadsPerTileV = r.ReadByte(); break;
                case 1: quadsPerTileU = BitConverter.ToInt16(read(2), 0); quadsPerTileV = BitConverter.ToInt16(read(2), 0); break;
                default: quadsPerTileU = BitConverter.ToInt32(read(4), 0); quadsPerTileV = BitConverter.ToInt32(read(4), 0); break;
                }
                
                // Anchors form a tileSizeU by tileSizeV grid stored row by row with U varying
                // fastest, so a 3 by 5 grid reads 15 vectors.
                vec3[] anchors = new vec3[tileSizeU * tileSizeV];
                for (int anchorI = 0; anchorI != anchors.Length; anchorI++) {
                    anchors[anchorI] = readVec3();
                }
                
                vec3[] pnts;
                vec3[] nrms;
                if (hasComputedFeatures) {
                    // The tessellated grid has tileSizeU / 2 * quadsPerTileU + 1 columns and the
                    // matching count of rows, using integer division; 5 by 3 anchors with 4 quads
                    // per tile give (2*4+1) * (1*4+1) = 45 points, then 45 normals.
                    pnts = new vec3[(tileSizeU / 2 * quadsPerTileU + 1) * (tileSizeV / 2 * quadsPerTileV + 1)];
                    nrms = new vec3[pnts.Length];
                    for (int pntI = 0; pntI != pnts.Length; pntI++) {
                        pnts[pntI] = readVec3();
                    }
                    // Normals come after all the points rather than interleaved with them, one
                    // normal per point.
                    for (int nrmI = 0; nrmI != nrms.Length; nrmI++) {
                        nrms[nrmI] = readVec3();
                    }
                } else {
                    pnts = null;
                    nrms = null;
                }
                
                patch9s[patch9I] = new Patch9(tileSizeU, tileSizeV, quadsPerTileU, quadsPerTileV
                        ,anchors, pnts, nrms);
            }
            
            world = new World(hasComputedFeatures, brushes, patch9s);
        } finally {
            if (r != null) {
                r.Close();
            }
            // Drops the scratch buffer whether the load succeeded or not; the next LoadFromDATFile
            // replaces it with an empty array before reading.
            buf = null;
        }
        
        return world;
    }
    
    /// <summary>
    /// Reads the map from a .txt file at the specified path.
    /// Throws an exception if the file is not found or doesn't match the syntax.
    /// </summary>
    public static World LoadFromTXTFile(string path) {
        // Parses the whole text in one pass; the root's first child is taken as the world rule,
        // and that rule's fourth child is compared with the true keyword to set the flag.
        Mb3TXTParser.RuleInstance world = mb3TXTP.Parse(Common.Common.ReadAllText(path));
        Mb3TXTParser.RuleInstance worldData = (Mb3TXTParser.RuleInstance)world.Children[0];
        bool hasComputedFeatures = worldData.Children[3].Type==Mb3TXTParser.NodeType.Tok_KeyTrue;
        List<Brush> brushes = new List<Brush>();
        List<Patch9> patch9s = new List<Patch9>();
        // Brushes and patches are picked from the world rule's direct children in file order.
        collectObjects(worldData, hasComputedFeatures, brushes, patch9s);
        return new World(hasComputedFeatures, brushes.ToArray(), patch9s.ToArray());
    }
    
    /// <summary>
    /// Reads the map from HL1's .map file at the specified path.
    /// Throws an exception if the file is not found or doesn't match the syntax.
    /// </summary>
    public static World LoadFromHL1MAPFile(string path) {
        HL1MAPParser.RuleInstance mapFile;
        
        // HL1 maps carry no contours or patches, so the result always has the flag cleared and an
        // empty patch array.
        mapFile = hl1MAPP.Parse(Common.Common.ReadAllText(path));
        List<Brush> brushes = new List<Brush>();
        collectSolids(mapFile, brushes);
        return new World(false, brushes.ToArray(), new Patch9[0]);
    }
    
    /// <summary>
    /// Reads the map from HL2's .vmf file at the specified path.
    /// Throws an exception if the file is not found or doesn't match the syntax.
    /// </summary>
    public static World LoadFromHL2VMFFile(string path) {
        HL2VMFParser.RuleInstance world = hl2VMFP.Parse(Common.Common.ReadAllText(path));
        List<Brush> brushes = new List<Brush>();
        // collectSolids starts at the parse root and descends into world, entity and hidden
        // groups, so brushes from every entity are gathered, not only those of the world.
        collectSolids(world, brushes);
        
        return new World(false, brushes.ToArray(), new Patch9[0]);
    }
    
    /// <summary>
    /// Reads the map from Q3's .map file at the specified path.
    /// Throws an exception if the file is not found or doesn't match the syntax.
    /// </summary>
    public static World LoadFromQ3MAPFile(string path) {
        Q3MAPParser.RuleInstance mapFile = q3MAPP.Parse(Common.Common.ReadAllText(path));
        List<Brush> brushes = new List<Brush>();
        List<Patch9> patch9s = new List<Patch9>();
        // Patches are kept but get no computed points or normals, so the flag stays false.
        collectObjects(mapFile, brushes, patch9s);
        
        return new World(false, brushes.ToArray(), patch9s.ToArray());
    }
    
    /// <summary>
    /// Writes the map to a binary .dat file at the specified path.
    /// </summary>
    public void SaveToDATFile(string path) {
        // Sets the static output stream used by both write helpers; it must be assigned before
        // either helper is called.
        w = null;
        
        try {
            w = new BufferedStream(File.Create(path));
            
            /// Write file identifier and format version.
            write(utf8.GetBytes(datFormatString));
            write(BitConverter.GetBytes(datFormatVersion));
            
            // One flag byte, then both counts as four-byte integers, mirroring the read order in
            // LoadFromDATFile.
            w.WriteByte((HasComputedFeatures) ? (byte)1 : (byte)0);
            write(BitConverter.GetBytes(Brushes.Length));
            write(BitConverter.GetBytes(Patch9s.Length));
            
            foreach (Brush brush in Brushes) {
                // Picks the narrowest width for this brush's plane count: up to 255 planes use
                // code 0 (one byte), up to 65535 use code 1 (two bytes), and more use code 2 (four
                // bytes); 300 planes, for example, give code 1.
                byte planeCountSizeCode = (brush.Planes.Length<=byte.MaxValue) ? (byte)0
                        :(brush.Planes.Length<=ushort.MaxValue) ? (byte)1 : (byte)2;
                // Stays 0 when computed features are off, so bits 2-3 of the flags byte are then
                // zero.
                byte contourVertexCountSizeCode = 0x00;
                
                if (HasComputedFeatures) {
                    foreach (Plane plane in brush.Planes) {
                        // Takes the widest code that any plane of the brush needs, because the
                        // reader uses one width for all contour counts of a brush; planes with 4
                        // and 260 vertices both get two-byte counts.
                        contourVertexCountSizeCode = Math.Max(contourVertexCountSizeCode
                                ,(plane.ContourVertices.Length<=byte.MaxValue) ? (byte)0
                                :(plane.ContourVertices.Length<=ushort.MaxValue) ? (byte)1 : (byte)2);
                    }
                }
                
                // Packs both codes into one byte, the plane-count code in bits 0-1 and the contour
                // code in bits 2-3; codes 1 and 2 give 0x09.
                w.WriteByte((byte)(planeCountSizeCode | contourVertexCountSizeCode << 2));
                switch (planeCountSizeCode) {
                case 0: w.WriteByte((byte)brush.Planes.Length); break;
                case 1: write(BitConverter.GetBytes((short)brush.Planes.Length)); break;
                default: write(BitConverter.GetBytes(brush.Planes.Length)); break;
                }
                
                foreach (Plane plane in brush.Planes) {
                    // Plane vectors go out as P0, U and V, the order LoadFromDATFile reads them
                    // back in.
                    write(plane.P0);
                    write(plane.U);
                    write(plane.V);
                    
                    if (HasComputedFeatures) {
                        switch (contourVertexCountSizeCode) {
                        case 0: w.WriteByte((byte)plane.ContourVertices.Length); break;
                        case 1: write(BitConverter.GetBytes((short)plane.ContourVertices.Length)); break;
                        default: write(BitConverter.GetBytes(plane.ContourVertices.Length)); break;
                        }
                        
                        foreach (vec3 contourVertex in plane.ContourVertices) {
                            write(contourVertex);
                        }
                    }
                }
            }
            foreach (Patch9 patch9 in Patch9s) {
                // A code applies only when both dimensions fit it, since the reader uses one width
                // for the pair; AnchorsU 3 with AnchorsV 300 writes two bytes for each.
                byte tileSizeSizeCode = (patch9.AnchorsU<=byte.MaxValue && patch9.AnchorsV<=byte.MaxValue) ? (byte)0
                        :(patch9.AnchorsU<=ushort.MaxValue && patch9.AnchorsV<=ushort.MaxValue) ? (byte)1 : (byte)2;
                byte quadsPerTileSizeCode = (patch9.QuadsPerTileU<=byte.MaxValue && patch9.QuadsPerTileV<=byte.MaxValue) ? (byte)0
                        :(patch9.QuadsPerTileU<=ushort.MaxValue && patch9.QuadsPerTileV<=ushort.MaxValue) ? (byte)1 : (byte)2;
                
                w.WriteByte((byte)(tileSizeSizeCode | quadsPerTileSizeCode << 2));
                switch (tileSizeSizeCode) {
                case 0: w.WriteByte((byte)patch9.AnchorsU); w.WriteByte((byte)patch9.AnchorsV); break;
                case 1: write(BitConverter.GetBytes((short)patch9.AnchorsU)); write(BitConverter.GetBytes((short)patch9.AnchorsV)); break;
                default: write(BitConverter.GetBytes(patch9.AnchorsU)); write(BitConverter.GetBytes(patch9.AnchorsV)); break;
                }
                switch (quadsPerTileSizeCode) {
                case 0: w.WriteByte((byte)patch9.QuadsPerTileU); w.WriteByte((byte)patch9.QuadsPerTileV); break;
                case 1: write(BitConverter.GetBytes((short)patch9.QuadsPerTileU)); write(BitConverter.GetBytes((short)patch9.QuadsPerTileV)); break;
                default: write(BitConverter.GetBytes(patch9.QuadsPerTileU)); write(BitConverter.GetBytes(patch9.QuadsPerTileV)); break;
                }
                
                foreach (vec3 anchor in patch9.Anchors) {
                    write(anchor);
                }
                
                // Points and then normals follow the anchors; LoadFromDATFile reads them back only
                // when the file's computed-features byte is set.
                if (patch9.Points!=null) {
                    foreach (vec3 point in patch9.Points) {
                        write(point);
                    }
                    foreach (vec3 normal in patch9.Normals) {
                        write(normal);
                    }
                }
            }
        } finally {
            if (w != null) {
                w.Close();
            }
        }
    }
    
    /// <summary>
    /// Writes the map to a .txt file at the specified path.
    /// </summary>
    public void SaveToTXTFile(string path) {
        // Writes the layout that LoadFromTXTFile and its helpers read back by fixed child
        // positions, so keywords and separators here must stay in step with those indices.
        StreamWriter sw = null;
        
        try {
            sw = new StreamWriter(new BufferedStream(File.Create(path)));
            sw.WriteLine("world(");
            
            // The flag is written as the word true or false; the loader checks the world rule's
            // fourth child for the true keyword.
            sw.Write("computedFeatures ");
            sw.Write((HasComputedFeatures) ? "true" : "false");
            
            // Each brush and each plane starts on a new line and is closed with a bare
            // parenthesis.
            foreach (Brush brush in Brushes) {
                sw.WriteLine();
                sw.Write("brush(");
                
                foreach (Plane plane in brush.Planes) {
                    sw.WriteLine();
                    sw.Write("plane(");
                    // Each plane prints P0, U and V as three space-separated numbers, with a comma
                    // and a space between the vectors.
                    sw.Write(plane.P0.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.P0.Y.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.P0.Z.ToString(invariantCulture));
                    
                    sw.Write(", ");
                    sw.Write(plane.U.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.U.Y.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.U.Z.ToString(invariantCulture));
                    
                    sw.Write(", ");
                    sw.Write(plane.V.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.V.Y.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.V.Z.ToString(invariantCulture));
                    
                    if (HasComputedFeatures) {
                        // Contour vertices are listed in stored order inside polygon[...],
                        // separated by commas, and readVec3List later splits this list into
                        // vectors.
                        sw.Write(" polygon[");
                        // Tracks the first element so that no comma is written before it.
                        bool notFirst = false;
                        foreach (vec3 contourVertex in plane.ContourVertices) {
                            if (notFirst) {
                                sw.Write(", ");
                            } else {
                                notFirst = true;
                            }
                            sw.Write(contourVertex.X.ToString(invariantCulture));
                            sw.Write(' ');
                            sw.Write(contourVertex.Y.ToString(invariantCulture));
                            sw.Write(' ');
                            sw.Write(contourVertex.Z.ToString(invariantCulture));
                        }
                        sw.Write(']');
                    }
                    
                    sw.Write(')');
                }
                
                sw.Write(')');
            }
            
            foreach (Patch9 patch9 in Patch9s) {
                sw.WriteLine();
                // The header line holds AnchorsU, AnchorsV, QuadsPerTileU and QuadsPerTileV in
                // that order, the order in which processPatch9 parses its children 2 to 5.
                sw.WriteLine("patch9(");
                sw.Write(patch9.AnchorsU);
                sw.Write(' ');
                sw.Write(patch9.AnchorsV);
                sw.Write(' ');
                sw.Write(patch9.QuadsPerTileU);
                sw.Write(' ');
                sw.WriteLine(patch9.QuadsPerTileV);
                sw.Write("anchors[");
                
                bool notFirst = false;
                foreach (vec3 anchor in patch9.Anchors) {
                    if (notFirst) {
                        sw.Write(", ");
                    } else {
                        notFirst = true;
                    }
                    sw.Write(anchor.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(anchor.Y.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(anchor.Z.ToString(invariantCulture));
                }
                
                sw.Write(']');
                
                // Points and normals are written only with the world flag set, and every patch
                // must then have non-null Points and Normals.
                if (HasComputedFeatures) {
                    sw.WriteLine();
                    sw.Write("points[");
                    
                    notFirst = false;
                    foreach (vec3 point in patch9.Points) {
                        if (notFirst) {
                            sw.Write(", ");
                        } else {
                            notFirst = true;
                        }
                        sw.Write(point.X.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(point.Y.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(point.Z.ToString(invariantCulture));
                    }
                    
                    sw.WriteLine(']');
                    sw.Write("normals[");
                    
                    notFirst = false;
                    foreach (vec3 normal in patch9.Normals) {
                        if (notFirst) {
                            sw.Write(", ");
                        } else {
                            notFirst = true;
                        }
                        sw.Write(normal.X.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(normal.Y.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(normal.Z.ToString(invariantCulture));
                    }
                    
                    sw.Write(']');
                }
                
                sw.Write(')');
            }
            
            sw.WriteLine(')');
        } finally {
            if (sw != null) {
                sw.Close();
            }
        }
    }

    /// <summary>
    /// Writes the map to HL1's .map file at the specified path.
    /// This module only exports the worldspawn.
    /// Does not work with computed world features.
    /// </summary>
    public void SaveToHL1MAPFile(string path) {
        StreamWriter sw = null;
        
        try {
            // Puts every brush into one worldspawn entity; patches and contours are not written.
            sw = new StreamWriter(new BufferedStream(File.Create(path)));
            sw.WriteLine('{');
            sw.WriteLine("\"classname\" \"worldspawn\"");
            sw.Write("\"mapversion\" \"220\"");
            
            foreach (Brush brush in Brushes) {
                sw.WriteLine();
                sw.Write('{');
                
                foreach (Plane plane in brush.Planes) {
                    // The map format takes three points per face, so they are rebuilt as P0, P0 +
                    // V and P0 + U, the reverse of the importer's U = p2 - p0 and V = p1 - p0; an
                    // imported face therefore keeps its point order.
                    vec3 borderPoint1 = plane.P0 + plane.V;
                    vec3 borderPoint2 = plane.P0 + plane.U;
                    
                    sw.WriteLine();
                    sw.Write('(');
                    // Each point is written as (X, -Z, Y), undoing the import mapping from file
                    // (x, y, z) to (x, z, -y); a world point (1, 3, -2) prints as 1 2 3.
                    sw.Write(plane.P0.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-plane.P0.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.P0.Y.ToString(invariantCulture));
                    sw.Write(") (");
                    sw.Write(borderPoint1.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint1.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint1.Y.ToString(invariantCulture));
                    sw.Write(") (");
                    sw.Write(borderPoint2.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint2.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint2.Y.ToString(invariantCulture));
                    sw.Write(") ");
                    sw.Write("CLIP");
                    
                    // The normal's largest absolute component chooses fixed texture axes: Y
                    // largest writes [1 0 0 0] and [0 -1 0 0]; otherwise Z at least X writes [1 0
                    // 0 0] and [0 0 -1 0]; otherwise [0 1 0 0] and [0 0 -1 0]. Ties go to Y first,
                    // then to Z, and normalising does not change which component wins.
                    vec3 normal = plane.U.CrossP(plane.V);
                    normal /= normal.Length();
                    normal.X = Math.Abs(normal.X);
                    normal.Y = Math.Abs(normal.Y);
                    normal.Z = Math.Abs(normal.Z);
                    if (normal.Y>=normal.X && normal.Y>=normal.Z) {
                        sw.Write(" [1 0 0 0]");
                        sw.Write(" [0 -1 0 0]");
                    } else if (normal.Z>=normal.X) {
                        sw.Write(" [1 0 0 0]");
                        sw.Write(" [0 0 -1 0]");
                    } else {
                        sw.Write(" [0 1 0 0]");
                        sw.Write(" [0 0 -1 0]");
                    }
                    
                    // Every face ends with the same fixed trailing values, after the CLIP material
                    // written above.
                    sw.Write(" 0 1 1");
                }
                
                sw.WriteLine();
                sw.Write('}');
            }
            
            sw.WriteLine();
            sw.WriteLine('}');
        } finally {
            if (sw != null) {
                sw.Close();
            }
        }
    }
    
    /// <summary>
    /// Writes the map to HL2's .vmf file at the specified path.
    /// This module only exports the world.
    /// Does not work with computed world features.
    /// </summary>
    public void SaveToHL2VMFFile(string path) {
        StreamWriter sw = null;
        
        try {
            // Builds one world block holding every brush as a solid with one side per plane; only
            // the classname, plane, material and axis keys are written.
            sw = new StreamWriter(new BufferedStream(File.Create(path)));
            sw.WriteLine("world{");
            sw.Write("\"classname\" \"worldspawn\"");
            
            foreach (Brush brush in Brushes) {
                sw.WriteLine();
                sw.Write("solid{");
                
                foreach (Plane plane in brush.Planes) {
                    vec3 borderPoint1 = plane.P0 + plane.V;
                    vec3 borderPoint2 = plane.P0 + plane.U;
                    
                    sw.WriteLine();
                    sw.WriteLine("side{");
                    // Same three points and axis swap as SaveToHL1MAPFile, but the whole triple
                    // goes into one quoted plane value, which the HL2 processSolid parses back by
                    // hand.
                    sw.Write("\"plane\" \"(");
                    sw.Write(plane.P0.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-plane.P0.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.P0.Y.ToString(invariantCulture));
                    sw.Write(") (");
                    sw.Write(borderPoint1.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint1.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint1.Y.ToString(invariantCulture));
                    sw.Write(") (");
                    sw.Write(borderPoint2.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint2.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint2.Y.ToString(invariantCulture));
                    sw.WriteLine(")\"");
                    sw.WriteLine("\"material\" \"TOOLS/TOOLSNODRAW\"");
                    
                    vec3 normal = plane.U.CrossP(plane.V);
                    normal /= normal.Length();
                    normal.X = Math.Abs(normal.X);
                    normal.Y = Math.Abs(normal.Y);
                    normal.Z = Math.Abs(normal.Z);
                    // Axes are chosen by the same rule as in the HL1 exporter, with a fixed scale
                    // of 0.25 on each axis; the side's closing brace is written on the vaxis line.
                    if (normal.Y>=normal.X && normal.Y>=normal.Z) {
                        sw.WriteLine("\"uaxis\" \"[1 0 0 0] 0.25\"");
                        sw.Write("\"vaxis\" \"[0 -1 0 0] 0.25\"}");
                    } else if (normal.Z>=normal.X) {
                        sw.WriteLine("\"uaxis\" \"[1 0 0 0] 0.25\"");
                        sw.Write("\"vaxis\" \"[0 0 -1 0] 0.25\"}");
                    } else {
                        sw.WriteLine("\"uaxis\" \"[0 1 0 0] 0.25\"");
                        sw.Write("\"vaxis\" \"[0 0 -1 0] 0.25\"}");
                    }
                }
                
                sw.Write('}');
            }
            
            sw.WriteLine('}');
        } finally {
            if (sw != null) {
                sw.Close();
            }
        }
    }

    /// <summary>
    /// Writes the map to Q3's .map file at the specified path.
    /// On export worldspawn and brushes are processed,
    /// but it doesn't create any of the entities otherwise required for the map to run.
    /// Does not work with computed world features.
    /// </summary>
    public void SaveToQ3MAPFile(string path) {
        StreamWriter sw = null;
        
        try {
            // Writes brushes and patches inside one worldspawn entity, giving every face the same
            // fixed material and texture values.
            sw = new StreamWriter(new BufferedStream(File.Create(path)));
            sw.WriteLine('{');
            sw.Write("\"classname\" \"worldspawn\"");
            
            foreach (Brush brush in Brushes) {
                sw.WriteLine();
                sw.Write('{');
                
                foreach (Plane plane in brush.Planes) {
                    // Points follow the HL1 exporter: P0, P0 + V and P0 + U, each written as (X,
                    // -Z, Y).
                    vec3 borderPoint1 = plane.P0 + plane.V;
                    vec3 borderPoint2 = plane.P0 + plane.U;
                    
                    sw.WriteLine();
                    sw.Write("( ");
                    sw.Write(plane.P0.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-plane.P0.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(plane.P0.Y.ToString(invariantCulture));
                    sw.Write(" ) ( ");
                    sw.Write(borderPoint1.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint1.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint1.Y.ToString(invariantCulture));
                    sw.Write(" ) ( ");
                    sw.Write(borderPoint2.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write((-borderPoint2.Z).ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(borderPoint2.Y.ToString(invariantCulture));
                    sw.Write(" ) common/caulk 0 0 0 0.5 0.5 0 4 0");
                }
                
                sw.WriteLine();
                sw.Write('}');
            }
            
            // Each patch becomes its own brace block holding a patchDef2 with a fixed material and
            // a header of AnchorsU, AnchorsV and three zeros.
            foreach (Patch9 patch9 in Patch9s) {
                sw.WriteLine();
                sw.WriteLine('{');
                sw.WriteLine("patchDef2");
                sw.WriteLine('{');
                sw.WriteLine("radiant/notex");
                sw.Write("( ");
                sw.Write(patch9.AnchorsU);
                sw.Write(' ');
                sw.Write(patch9.AnchorsV);
                sw.WriteLine(" 0 0 0 )");
                sw.WriteLine('(');
                
                // Anchors go out one row per V index with U fastest, the same row-major order
                // processPatch9 fills; each anchor's last two numbers are its integer grid indices
                // u and v. QuadsPerTile, points and normals are not written.
                for (int anchorV = 0; anchorV != patch9.AnchorsV; anchorV++) {
                    sw.Write("( ");
                    
                    for (int anchorU = 0; anchorU != patch9.AnchorsU; anchorU++) {
                        vec3 anchor = patch9.Anchors[anchorU + patch9.AnchorsU * anchorV];
                        
                        sw.Write("( ");
                        sw.Write(anchor.X.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write((-anchor.Z).ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(anchor.Y.ToString(invariantCulture));
                        sw.Write(' ');
                        sw.Write(anchorU);
                        sw.Write(' ');
                        sw.Write(anchorV);
                        sw.Write(" ) ");
                    }
                    
                    sw.WriteLine(')');
                }
                
                sw.WriteLine(')');
                sw.WriteLine('}');
                sw.Write('}');
            }
            
            sw.WriteLine();
            sw.WriteLine('}');
        } finally {
            if (sw != null) {
                sw.Close();
            }
        }
    }
    
    /// <summary>
    /// Writes the map to a Wavefront object data file at the specified path.
    /// Does not work without computed world features.
    /// </summary>
    public void SaveToWavefrontObjFile(string path) {
        // OBJ faces are built from contour vertices and tessellated points, which exist only when
        // computed features are set.
        if (!HasComputedFeatures) {
            throw new ApplicationException("Wavefront object file saving only works with computed features.");
        }
        
        StreamWriter sw = null;
        int firstVertex = 1; /// Wavefront .obj vertex numbers are absolute and start at 1.
        
        try {
            sw = new StreamWriter(new BufferedStream(File.Create(path)));
            // Per-brush vertex list: a vertex shared by several faces of one brush is written
            // once, and a face refers to it by its position in this list plus firstVertex.
            List<vec3> vertexList = new List<vec3>();
        
            foreach (Brush brush in Brushes) {
                sw.WriteLine("#brush");
            
                foreach (Plane plane in brush.Planes) {
                    foreach (vec3 contourVertex in plane.ContourVertices) {
                        // Contains and IndexOf use the list's default equality, so only vertices
                        // that compare equal are merged, and each lookup scans the whole list.
                        if (!vertexList.Contains(contourVertex)) {
                            vertexList.Add(contourVertex);
                            sw.Write("v ");
                            sw.Write(contourVertex.X.ToString(invariantCulture));
                            sw.Write(' ');
                            sw.Write(contourVertex.Y.ToString(invariantCulture));
                            sw.Write(' ');
                            sw.WriteLine(contourVertex.Z.ToString(invariantCulture));
                        }
                    }
                }
                
                // The second pass writes one face per plane, giving its contour vertices in stored
                // order as absolute OBJ numbers.
                foreach (Plane plane in brush.Planes) {
                    sw.Write('f');
                    
                    foreach (vec3 contourVertex in plane.ContourVertices) {
                        sw.Write(' ');
                        sw.Write(firstVertex+vertexList.IndexOf(contourVertex));
                    }
                    sw.WriteLine();
                }
                
                // Moves the base past this brush's vertices and empties the list, so the next
                // brush starts fresh; after a first brush with 8 distinct vertices, the next
                // brush's first vertex is numbered 9.
                firstVertex += vertexList.Count;
                vertexList.Clear();
            }
            foreach (Patch9 patch9 in Patch9s) {
                sw.WriteLine("#patch9");
                
                // All points are written without merging, in stored order, row by row with U
                // fastest, as the face indices below assume.
                foreach (vec3 pnt in patch9.Points) {
                    sw.Write("v ");
                    sw.Write(pnt.X.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.Write(pnt.Y.ToString(invariantCulture));
                    sw.Write(' ');
                    sw.WriteLine(pnt.Z.ToString(invariantCulture));
                }
                
                // Points per row is the number of quad columns plus one, the same count
                // LoadFromDATFile uses; AnchorsU 3 with QuadsPerTileU 4 gives 1 * 4 + 1 = 5.
                int pointsPerCurveAndRow = patch9.AnchorsU/2*patch9.QuadsPerTileU + 1;
                // The grid has AnchorsV / 2 * QuadsPerTileV quad rows and AnchorsU / 2 *
                // QuadsPerTileU quad columns, one fewer than the point counts in each direction.
                for (int curveV = 0; curveV != patch9.AnchorsV/2*patch9.QuadsPerTileV; curveV++) {
                    for (
                        int curveU = 0;
                        curveU != patch9.AnchorsU/2*patch9.QuadsPerTileU;
                        curveU++)
                    {
                        // Each quad lists the corners (u, v), (u, v+1), (u+1, v+1) and (u+1, v);
                        // with 5 points per row and firstVertex 1, quad (0, 0) is written as f 1 6
                        // 7 2.
                        sw.Write("f ");
                        sw.Write(firstVertex
                                +curveU
                                +curveV*pointsPerCurveAndRow);
                        sw.Write(' ');
                        sw.Write(firstVertex
                                +curveU
                                +(curveV+1)*pointsPerCurveAndRow);
                        sw.Write(' ');
                        sw.Write(firstVertex
                                +curveU
                                +(curveV+1)*pointsPerCurveAndRow
                                +1);
                        sw.Write(' ');
                        sw.WriteLine(firstVertex
                                +curveU
                                +curveV*pointsPerCurveAndRow
                                +1);
                    }
                }
                
                // Advances past every point of the patch, so numbering for the next patch lines up
                // with where its points start.
                firstVertex += patch9.Points.Length;
            }
        } finally {
            if (sw != null) {
                sw.Close();
            }
        }
    }
    
    /// <summary>
    /// Scans only the direct children of the world rule, in order; the switch skips children of any
    /// other type, such as the flag tokens.
    /// </summary>
    private static void collectObjects(
            Mb3TXTParser.RuleInstance r
            ,bool hasComputedFeatures
            ,List<Brush> brushes, List<Patch9> patch9s)
    {
        foreach (Mb3TXTParser.Node childNode in r.Children) {
            switch (childNode.Type) {
            case Mb3TXTParser.NodeType.Rule_Brush:
                brushes.Add(processBrush(hasComputedFeatures, (Mb3TXTParser.RuleInstance)childNode));
                break;
            case Mb3TXTParser.NodeType.Rule_Patch9:
                patch9s.Add(processPatch9(hasComputedFeatures, (Mb3TXTParser.RuleInstance)childNode));
                break;
            }
        }
    }
    
    /// <summary>
    /// Reads each plane rule by fixed child positions: P0 from children 2-4, U from 6-8 and V from
    /// 10-12, plus the contour list from child 14 when computed features are set; other children of
    /// the brush rule are ignored.
    /// </summary>
    private static Brush processBrush(
            bool hasComputedFeatures
            ,Mb3TXTParser.RuleInstance r)
    {
        List<Plane> planes = new List<Plane>();
        foreach (Mb3TXTParser.Node node0 in r.Children) {
            if (node0.Type==Mb3TXTParser.NodeType.Rule_Plane) {
                Mb3TXTParser.Node[] c = ((Mb3TXTParser.RuleInstance)node0).Children;
                vec3 p0 = new vec3(
                    float.Parse(((Mb3TXTParser.Token)c[2]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[3]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[4]).Image, invariantCulture));
                vec3 u = new vec3(
                    float.Parse(((Mb3TXTParser.Token)c[6]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[7]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[8]).Image, invariantCulture));
                vec3 v = new vec3(
                    float.Parse(((Mb3TXTParser.Token)c[10]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[11]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)c[12]).Image, invariantCulture));
                vec3[] contourVertices;
                
                if (hasComputedFeatures) {
                    contourVertices = readVec3List((Mb3TXTParser.RuleInstance)c[14]);
                } else {
                    contourVertices = null;
                }
                
                planes.Add(new Plane(p0, u, v, contourVertices));
            }
        }
        return new Brush(planes.ToArray());
    }
    
    /// <summary>
    /// Reads the four size integers from children 2-5, the anchors from child 7 and, with computed
    /// features, points and normals from children 9 and 11; the vector counts come from the lists
    /// and are not compared with the sizes.
    /// </summary>
    private static Patch9 processPatch9(
            bool hasComputedFeatures
            ,Mb3TXTParser.RuleInstance r)
    {
        int anchorsU = int.Parse(((Mb3TXTParser.Token)r.Children[2]).Image);
        int anchorsV = int.Parse(((Mb3TXTParser.Token)r.Children[3]).Image);
        int quadsPerTileU = int.Parse(((Mb3TXTParser.Token)r.Children[4]).Image);
        int quadsPerTileV = int.Parse(((Mb3TXTParser.Token)r.Children[5]).Image);
        vec3[] anchors = readVec3List((Mb3TXTParser.RuleInstance)r.Children[7]);
        vec3[] points;
        vec3[] normals;
        
        if (hasComputedFeatures) {
            points = readVec3List((Mb3TXTParser.RuleInstance)r.Children[9]);
            normals = readVec3List((Mb3TXTParser.RuleInstance)r.Children[11]);
        } else {
            points = null;
            normals = null;
        }
        
        return new Patch9(anchorsU, anchorsV, quadsPerTileU, quadsPerTileV, anchors, points, normals);
    }
    
    /// <summary>
    /// Each vector occupies four children, one skipped token followed by three numbers, so vector i
    /// sits at 4i+1 to 4i+3; integer division drops a trailing leftover, so 9 children give 2
    /// vectors, at 1-3 and 5-7.
    /// </summary>
    private static vec3[] readVec3List(Mb3TXTParser.RuleInstance r) {
        vec3[] vecs = new vec3[r.Children.Length/4];
        for (int vecI = 0; vecI != vecs.Length; vecI++) {
            vecs[vecI] = new vec3(
                    float.Parse(((Mb3TXTParser.Token)r.Children[4*vecI + 1]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)r.Children[4*vecI + 2]).Image, invariantCulture)
                    ,float.Parse(((Mb3TXTParser.Token)r.Children[4*vecI + 3]).Image, invariantCulture));
        }
        return vecs;
    }
    
    /// <summary>
    /// Recurses into entity rules, so solids from all entities are gathered in file order; any
    /// other child type is skipped.
    /// </summary>
    private static void collectSolids(HL1MAPParser.RuleInstance r, List<Brush> brushes) {
        foreach (HL1MAPParser.Node childNode in r.Children) {
            switch (childNode.Type) {
            case HL1MAPParser.NodeType.Rule_Solid:
                brushes.Add(processSolid((HL1MAPParser.RuleInstance)childNode));
                break;
            case HL1MAPParser.NodeType.Rule_Entity:
                collectSolids((HL1MAPParser.RuleInstance)childNode, brushes);
                break;
            }
        }
    }
    
    /// <summary>
    /// Each side holds three points at children 1-3, 6-8 and 11-13, read as (x, y, z) and stored as
    /// (x, z, -y); the plane becomes P0 = p0, U = p2 - p0 and V = p1 - p0, with no contour.
    /// </summary>
    private static Brush processSolid(HL1MAPParser.RuleInstance r) {
        List<Plane> planes = new List<Plane>();
        foreach (HL1MAPParser.Node node0 in r.Children) {
            if (node0.Type==HL1MAPParser.NodeType.Rule_Side) {
                HL1MAPParser.Node[] c = ((HL1MAPParser.RuleInstance)node0).Children;
                // For a file point (10 20 30) this gives vec3(10, 30, -20).
                vec3 p0 = new vec3(
                    float.Parse(((HL1MAPParser.Token)c[1]).Image, invariantCulture)
                    ,float.Parse(((HL1MAPParser.Token)c[3]).Image, invariantCulture)
                    ,-float.Parse(((HL1MAPParser.Token)c[2]).Image, invariantCulture));
                vec3 p1 = new vec3(
                    float.Parse(((HL1MAPParser.Token)c[6]).Image, invariantCulture)
                    ,float.Parse(((HL1MAPParser.Token)c[8]).Image, invariantCulture)
                    ,-float.Parse(((HL1MAPParser.Token)c[7]).Image, invariantCulture));
                vec3 p2 = new vec3(
                    float.Parse(((HL1MAPParser.Token)c[11]).Image, invariantCulture)
                    ,float.Parse(((HL1MAPParser.Token)c[13]).Image, invariantCulture)
                    ,-float.Parse(((HL1MAPParser.Token)c[12]).Image, invariantCulture));
                planes.Add(new Plane(p0, p2 - p0, p1 - p0, null));
            }
        }
        return new Brush(planes.ToArray());
    }
    
    /// <summary>
    /// Recurses through world, entity and both hidden groups, and adds a solid wherever it appears.
    /// </summary>
    private static void collectSolids(HL2VMFParser.RuleInstance r, List<Brush> brushes) {
        foreach (HL2VMFParser.Node childNode in r.Children) {
            switch (childNode.Type) {
            case HL2VMFParser.NodeType.Rule_Solid:
                brushes.Add(processSolid((HL2VMFParser.RuleInstance)childNode));
                break;
            case HL2VMFParser.NodeType.Rule_World:
            case HL2VMFParser.NodeType.Rule_Entity:
            case HL2VMFParser.NodeType.Rule_HiddenSolids:
            case HL2VMFParser.NodeType.Rule_HiddenEntities:
                collectSolids((HL2VMFParser.RuleInstance)childNode, brushes);
                break;
            }
        }
    }
    
    /// <summary>
    /// The break keeps only the first plane key of each side; a side without one adds no plane.
    /// </summary>
    private static Brush processSolid(HL2VMFParser.RuleInstance r) {
        List<Plane> planes = new List<Plane>();
        foreach (HL2VMFParser.Node node0 in r.Children) {
            if (node0.Type==HL2VMFParser.NodeType.Rule_Side) {
                HL2VMFParser.RuleInstance sideRule = (HL2VMFParser.RuleInstance)node0;
                foreach (HL2VMFParser.Node node1 in sideRule.Children) {
                    if (node1.Type==HL2VMFParser.NodeType.Rule_KeyValuePair
                            && ((HL2VMFParser.Token)((HL2VMFParser.RuleInstance)node1).Children[0]).Image.Equals("\"plane\""))
                    {
                        // The value is the raw token text, such as "(16 32 64) (64 32 64) (64 0
                        // 64)", and is split by hand: for each point the scan finds '(', then the
                        // next two spaces, then ')', and parses the three pieces between them.
                        String planeValueRaw = ((HL2VMFParser.Token)((HL2VMFParser.RuleInstance)node1).Children[1]).Image;
                        vec3 p0 = new vec3();
                        vec3 p1 = new vec3();
                        vec3 p2 = new vec3();
                        int p0_0Index = planeValueRaw.IndexOf('(');
                        int p0_1Index = planeValueRaw.IndexOf(' ', p0_0Index+1);
                        // The two index variables leapfrog each other; the second number of each
                        // triple goes to Z negated and the third to Y, the same (x, z, -y) mapping
                        // as the other importers, so (16 32 64) becomes (16, 64, -32).
                        p0.X = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        p0_0Index = planeValueRaw.IndexOf(' ', p0_1Index+1);
                        p0.Z = -float.Parse(planeValueRaw.Substring(p0_1Index+1, p0_0Index-p0_1Index-1), invariantCulture);
                        p0_1Index = planeValueRaw.IndexOf(')', p0_0Index+1);
                        p0.Y = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        p0_0Index = planeValueRaw.IndexOf('(', p0_1Index+1);
                        p0_1Index = planeValueRaw.IndexOf(' ', p0_0Index+1);
                        p1.X = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        p0_0Index = planeValueRaw.IndexOf(' ', p0_1Index+1);
                        p1.Z = -float.Parse(planeValueRaw.Substring(p0_1Index+1, p0_0Index-p0_1Index-1), invariantCulture);
                        p0_1Index = planeValueRaw.IndexOf(')', p0_0Index+1);
                        p1.Y = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        p0_0Index = planeValueRaw.IndexOf('(', p0_1Index+1);
                        p0_1Index = planeValueRaw.IndexOf(' ', p0_0Index+1);
                        p2.X = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        p0_0Index = planeValueRaw.IndexOf(' ', p0_1Index+1);
                        p2.Z = -float.Parse(planeValueRaw.Substring(p0_1Index+1, p0_0Index-p0_1Index-1), invariantCulture);
                        p0_1Index = planeValueRaw.IndexOf(')', p0_0Index+1);
                        p2.Y = float.Parse(planeValueRaw.Substring(p0_0Index+1, p0_1Index-p0_0Index-1), invariantCulture);
                        // Same plane construction as the HL1 importer, so exporting rebuilds the
                        // three points in their original order.
                        planes.Add(new Plane(p0, p2 - p0, p1 - p0, null));
                        break;
                    }
                }
            }
        }
        return new Brush(planes.ToArray());
    }
    
    /// <summary>
    /// A solid whose second child is a patch definition becomes a patch and any other solid becomes
    /// a brush; entity rules are searched recursively, so every entity contributes.
    /// </summary>
    private static void collectObjects(Q3MAPParser.RuleInstance r, List<Brush> brushes, List<Patch9> patch9s) {
        foreach (Q3MAPParser.Node childNode in r.Children) {
            switch (childNode.Type) {
            case Q3MAPParser.NodeType.Rule_Solid:
                Q3MAPParser.Node[] sChildren = ((Q3MAPParser.RuleInstance)childNode).Children;
                if (sChildren[1].Type!=Q3MAPParser.NodeType.Rule_PatchDef) {
                    brushes.Add(processBrush(sChildren));
                } else {
                    patch9s.Add(processPatch9(sChildren));
                }
                break;
            case Q3MAPParser.NodeType.Rule_Entity:
                collectObjects((Q3MAPParser.RuleInstance)childNode, brushes, patch9s);
                break;
            }
        }
    }
    
    /// <summary>
    /// Takes the solid's children directly and uses only side rules, with the same point positions
    /// and axis swap as the HL1 importer.
    /// </summary>
    private static Brush processBrush(Q3MAPParser.Node[] c_) {
        List<Plane> planes = new List<Plane>();
        foreach (Q3MAPParser.Node c0 in c_) {
            if (c0.Type==Q3MAPParser.NodeType.Rule_Side) {
                Q3MAPParser.Node[] c = ((Q3MAPParser.RuleInstance)c0).Children;
                vec3 p0 = new vec3(
                    float.Parse(((Q3MAPParser.Token)c[1]).Image, invariantCulture)
                    ,float.Parse(((Q3MAPParser.Token)c[3]).Image, invariantCulture)
                    ,-float.Parse(((Q3MAPParser.Token)c[2]).Image, invariantCulture));
                vec3 p1 = new vec3(
                    float.Parse(((Q3MAPParser.Token)c[6]).Image, invariantCulture)
                    ,float.Parse(((Q3MAPParser.Token)c[8]).Image, invariantCulture)
                    ,-float.Parse(((Q3MAPParser.Token)c[7]).Image, invariantCulture));
                vec3 p2 = new vec3(
                    float.Parse(((Q3MAPParser.Token)c[11]).Image, invariantCulture)
                    ,float.Parse(((Q3MAPParser.Token)c[13]).Image, invariantCulture)
                    ,-float.Parse(((Q3MAPParser.Token)c[12]).Image, invariantCulture));
                planes.Add(new Plane(p0, p2 - p0, p1 - p0, null));
            }
        }
        return new Brush(planes.ToArray());
    }
    
    /// <summary>
    /// Reads the grid size from children 4 and 5 of the patch definition and the rows from child 11
    /// onward, one row per V; within a row, anchor u is child u + 1, its coordinates are its
    /// children 1-3 swapped to (x, z, -y), and further children are ignored.
    /// </summary>
    private static Patch9 processPatch9(Q3MAPParser.Node[] c) {
        Q3MAPParser.Node[] pdChildren = ((Q3MAPParser.RuleInstance)c[1]).Children;
        int anchorsU = int.Parse(((Q3MAPParser.Token)pdChildren[4]).Image);
        int anchorsV = int.Parse(((Q3MAPParser.Token)pdChildren[5]).Image);
        vec3[] anchors = new vec3[anchorsU*anchorsV];
        for (int anchorV = 0; anchorV != anchorsV; anchorV++) {
            Q3MAPParser.Node[] rowChildren = ((Q3MAPParser.RuleInstance)pdChildren[anchorV+11]).Children;
            for (int anchorU = 0; anchorU != anchorsU; anchorU++) {
                Q3MAPParser.Node[] c0 = ((Q3MAPParser.RuleInstance)rowChildren[anchorU+1]).Children;
                anchors[anchorU + anchorsU*anchorV] = new vec3(
                    float.Parse(((Q3MAPParser.Token)c0[1]).Image, invariantCulture)
                    ,float.Parse(((Q3MAPParser.Token)c0[3]).Image, invariantCulture)
                    ,-float.Parse(((Q3MAPParser.Token)c0[2]).Image, invariantCulture));
            }
        }
        // Every imported patch gets 4 quads per tile in each direction and no points or normals,
        // since the map supplies no tessellation values here.
        return new Patch9(anchorsU, anchorsV, 4, 4, anchors, null, null);
    }
    
    #region DAT helpers
    /// <summary>
    /// File output helper.
    /// </summary>
    private static void write(byte[] bytes) {
        // Writes to the shared stream w, which SaveToDATFile must have opened first.
        w.Write(bytes, 0, bytes.Length);
    }
    
    /// <summary>
    /// File output helper.
    /// </summary>
    private static void write(vec3 v) {
        // A vector is three floats in X, Y, Z order, each 4 bytes in the platform byte order, 12
        // bytes in all.
        write(BitConverter.GetBytes(v.X));
        write(BitConverter.GetBytes(v.Y));
        write(BitConverter.GetBytes(v.Z));
    }
    
    /// <summary>
    /// File input helper.
    /// </summary>
    private static byte[] read(int count) {
        // Grows the shared buffer when needed and returns the buffer itself, so the result is
        // valid only until the next read and may be longer than count; callers therefore use
        // offset 0 and their own length, and convert before reading again.
        if (buf.Length < count) {
            buf = new byte[count];
        }
        r.Read(buf, 0, count);
        return buf;
    }
    
    /// <summary>
    /// File input helper.
    /// </summary>
    private static vec3 readVec3() {
        // Arguments are evaluated left to right, so each ToSingle consumes the shared buffer
        // before the next read overwrites it.
        return new vec3(BitConverter.ToSingle(read(4), 0)
                ,BitConverter.ToSingle(read(4), 0)
                ,BitConverter.ToSingle(read(4), 0));
    }
    
    /// <summary>
    /// Static state shared by the DAT helpers: r is set only during LoadFromDATFile, w only during
    /// SaveToDATFile, and buf is the reusable read buffer.
    /// </summary>
    private static Stream r;
    private static Stream w;
    private static byte[] buf;
    #endregion
}}
