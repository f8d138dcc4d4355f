/*
 * Exercises Multimap<K,V> from the program's assembly: a value is kept once per key, a key
 * disappears with its last value, Merge folds in another map, and GetValues and ToString report
 * the contents. The last test runs the assembly itself as a program.
 */
using System;
using System.Diagnostics;
using Xunit;

namespace Multimap.Tests
{
    public class MultimapTests
    {
        [Fact]
        public void AddKeepsARepeatedValueOnceAndContainsFindsIt()
        {
            var m = new Multimap<string, int>();
            m.Add("a", 1);
            m.Add("a", 1);
            m.Add("a", 2);
            m.Add("b", 1);
            // Count is the number of keys, 2 here, not the number of key-value pairs.
            Assert.Equal(2, m.Count);
            Assert.Equal(new[] { 1, 2 }, m.GetValues("a"));
            Assert.True(m.ContainsValue("b", 1));
            Assert.False(m.ContainsValue("b", 2));
            Assert.False(m.ContainsValue("A", 1));
        }

        [Fact]
        public void RemoveDropsTheKeyWithItsLastValue()
        {
            var m = new Multimap<string, int>();
            m.Add("a", 1);
            m.Add("a", 2);
            m.Remove("a", 1);
            Assert.True(m.ContainsKey("a"));
            // Removing an absent value, or removing from an unknown key, leaves the map as it was
            // and does not throw.
            m.Remove("a", 3);
            m.Remove("a", 2);
            Assert.False(m.ContainsKey("a"));
            m.Remove("gone", 1);
            Assert.Empty(m);
        }

        [Fact]
        public void MergeGetValuesAndToString()
        {
            var m = new Multimap<string, int>();
            m.Add("a", 1);
            var other = new Multimap<string, int>();
            other.Add("a", 1);
            other.Add("b", 5);
            m.Merge(other);
            m.Merge(null);
            Assert.Equal(new[] { 1 }, m.GetValues("a"));
            Assert.Equal(new[] { 5 }, m.GetValues("b"));

            Assert.Null(m.GetValues("x"));
            // With true, a missing key gives an empty collection instead of null, and the key is
            // still not added.
            Assert.Empty(m.GetValues("x", true));
            Assert.False(m.ContainsKey("x"));
            Assert.Equal("Multimap<String, Int32>\n{\n 'a' => '1'\n 'b' => '5'\n}\n", m.ToString());
        }

        [Fact]
        public void ProgramStartsAndExits0()
        {
            var exe = typeof(Multimap<,>).Assembly.Location;
            using (var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot stall the
                // child process.
                Assert.Equal("", p.StandardOutput.ReadToEnd());
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}
