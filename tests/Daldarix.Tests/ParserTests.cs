/*
 * Parses three map formats, each with its own parser, and checks the trees they build, then checks
 * that malformed input fails with a position. Each Parse returns a RuleInstance whose Children mix
 * RuleInstance nodes and Token leaves, so the tests filter by OfType and Type and then index into
 * fixed positions. Those positions tie every assertion to the grammars' child order and to the
 * exact contents of the files in Samples/.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Q3 = Eldetro.Daldarix.Q3MAPParser;
using Vmf = Eldetro.Daldarix.HL2VMFParser;
using Mb3 = Eldetro.Daldarix.Mb3TXTParser;

namespace Daldarix.Tests
{
    /// <summary>
    /// Parses the small map files in Samples/ and walks the syntax trees.
    /// </summary>
    public class ParserTests
    {
        /// <summary>
        /// The path is resolved against the test run's base directory, so the sample files must be
        /// copied next to the test assembly.
        /// </summary>
        private static string sample(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", name));
        }

        [Fact]
        public void ParsesAQuake3MapWithABrushAndAPatch()
        {
            Q3.RuleInstance map = new Q3.Parser().Parse(sample("sample.map"));
            var entities = map.Children.OfType<Q3.RuleInstance>().ToArray();
            Assert.Equal(2, entities.Length);
            Assert.Equal(Q3.NodeType.Tok_EOF, map.Children.Last().Type);

            var solids = entities[0].Children.OfType<Q3.RuleInstance>().Where(c => c.Type == Q3.NodeType.Rule_Solid).ToArray();
            Assert.Equal(6, solids[0].Children.OfType<Q3.RuleInstance>().Count(c => c.Type == Q3.NodeType.Rule_Side));
            // Index 1 of the second solid must be the patch, and the patch's first child must be
            // its KeyPatchDef2 keyword token.
            var patch = (Q3.RuleInstance)solids[1].Children[1];
            Assert.Equal(Q3.NodeType.Rule_PatchDef, patch.Type);
            Assert.Equal(Q3.NodeType.Tok_KeyPatchDef2, patch.Children[0].Type);

            var origin = entities[1].Children.OfType<Q3.RuleInstance>().Last();
            Assert.Equal("\"0 0 32\"", ((Q3.Token)origin.Children[1]).Image);
            // Token images keep their quotes, and the key token's LineNr must match its line in
            // sample.map, so editing that file above it changes this number.
            Assert.Equal(30, ((Q3.Token)origin.Children[0]).LineNr);
        }

        [Fact]
        public void ParsesAVmfWithWorldSolidSideAndEntityBlocks()
        {
            Vmf.RuleInstance vmf = new Vmf.Parser().Parse(sample("sample.vmf"));
            var blocks = vmf.Children.OfType<Vmf.RuleInstance>().ToArray();
            Assert.Equal(new[] { Vmf.NodeType.Rule_OtherStuff, Vmf.NodeType.Rule_World, Vmf.NodeType.Rule_Entity, Vmf.NodeType.Rule_OtherStuff },
                blocks.Select(b => b.Type).ToArray());

            var world = blocks[1];
            Assert.Equal(Vmf.NodeType.Tok_KeyWorld, world.Children[0].Type);
            var solid = world.Children.OfType<Vmf.RuleInstance>().Single(c => c.Type == Vmf.NodeType.Rule_Solid);
            var sides = solid.Children.OfType<Vmf.RuleInstance>().Where(c => c.Type == Vmf.NodeType.Rule_Side).ToArray();
            Assert.Equal(2, sides.Length);
            var plane = sides[0].Children.OfType<Vmf.RuleInstance>().ElementAt(1);
            Assert.Equal("\"(-64 -64 64) (64 -64 64) (64 -64 -64)\"", ((Vmf.Token)plane.Children[1]).Image);
            Assert.Contains(world.Children, c => c.Type == Vmf.NodeType.Rule_HiddenSolids);
        }

        [Fact]
        public void ParsesAnMb3Text()
        {
            Mb3.RuleInstance start = new Mb3.Parser().Parse(sample("sample.txt"));
            var world = (Mb3.RuleInstance)start.Children[0];
            var parts = world.Children.OfType<Mb3.RuleInstance>().ToArray();
            Assert.Equal(new[] { Mb3.NodeType.Rule_Brush, Mb3.NodeType.Rule_Patch9 }, parts.Select(p => p.Type).ToArray());
            Assert.Equal(2, parts[0].Children.OfType<Mb3.RuleInstance>().Count(p => p.Type == Mb3.NodeType.Rule_Plane));
            var anchors = parts[1].Children.OfType<Mb3.RuleInstance>().Single();
            // Int and float literal tokens are counted together, so the total does not depend on
            // how each number is written in the sample.
            Assert.Equal(27, anchors.Children.Count(c => c.Type == Mb3.NodeType.Tok_IntLiteral || c.Type == Mb3.NodeType.Tok_FloatLiteral));
        }

        [Fact]
        public void SyntaxErrorsGiveLineAndChar()
        {
            var q3 = Assert.Throws<Q3.ParserException>(() => new Q3.Parser().Parse("{\n\"classname\" \"worldspawn\"\n{\n( 0 0 0 ) ( 1 0 0 )\n}\n}\n"));
            Assert.Equal("Line 5, char 1: Expected LPar token.", q3.Message);

            var vmf = Assert.Throws<Vmf.ParserException>(() => new Vmf.Parser().Parse("world\n{\n\tsolid\n\t{\n\t\"id\" \"2\"\n}\n"));
            Assert.StartsWith("Line 7, char 1:", vmf.Message);

            var mb3 = Assert.Throws<Mb3.ParserException>(() => new Mb3.Parser().Parse("world(computedFeatures false\n  brush(plane(0 0 1, 0 0 0, 1 0 0))\n)"));
            Assert.StartsWith("Line 2, char 34:", mb3.Message);
        }
    }
}
