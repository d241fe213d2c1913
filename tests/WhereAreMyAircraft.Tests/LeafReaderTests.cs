/*
 * Checks how add-on configuration files and scenery areas are read. Each test writes its input
 * files into a temporary folder of its own, which the constructor creates and Dispose deletes. The
 * first test reads a whole configuration with AddOnConfig.ReadData. The second feeds one area's
 * lines to SceneryElement.AddLine until it refuses one. The third tests the check for .bgl files.
 */
using System;
using System.IO;
using System.Text;
using WhereAreMyAircraft;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    public class LeafReaderTests : IDisposable
    {
        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits without hyphens, so each test instance
        /// gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "wama_tests_" + Guid.NewGuid().ToString("N"));

        public LeafReaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Passing true also removes the files the test wrote; a non-recursive delete throws on
            // a folder that isn't empty.
            Directory.Delete(dir, true);
        }

        // [Package.N] and [Entry.N] become packages, [DiscoveryPath.N] is skipped, adjacent
        // sections and the last one at the end of the file are all read.
        [Fact]
        public void AddOnConfigReadsPackageAndEntrySections()
        {
            string cfg = Path.Combine(dir, "add-ons.cfg");
            // Package.1 spells the key as PATH and still yields Aircraft2, so keys are matched
            // regardless of case.
            File.WriteAllText(cfg,
                "[DiscoveryPath.0]\nPath=" + Path.Combine(dir, "Discovered") + "\nTitle=Discovery\n" +
                "[Package.0]\nPath=" + Path.Combine(dir, "Addons", "Scenery1") + "\nTitle=Scenery One\nActive=true\nRequired=FALSE\n" +
                "[Package.1]\nPATH=" + Path.Combine(dir, "Addons", "Aircraft2") + "\nActive=false\n" +
                "[Entry.0]\nPath=" + Path.Combine(dir, "Boats") + "\nActive=TRUE", Encoding.UTF8);

            AddOnConfig config = new AddOnConfig(cfg, Encoding.UTF8);
            config.ReadData();

            Assert.Equal(3, config.packages.Count);
            Assert.Equal("[Package.0]", config.packages[0].type);
            Assert.Equal("Scenery One", config.packages[0].Title);
            // The name is the last folder of Path, so a path ending in Addons/Scenery1 gives
            // "Scenery1".
            Assert.Equal("Scenery1", config.packages[0].name);
            Assert.True(config.packages[0].Active);
            Assert.False(config.packages[0].Required);
            Assert.Equal("Aircraft2", config.packages[1].name);
            Assert.False(config.packages[1].Active);
            Assert.Equal("[Entry.0]", config.packages[2].type);
            Assert.True(config.packages[2].Active);
        }

        // The lines after an [Area.NNN] header are read until the next header; Remote only
        // counts while no Local was seen.
        [Fact]
        public void SceneryElementReadsOneSceneryCfgArea()
        {
            string cfg = Path.Combine(dir, "scenery.cfg");
            File.WriteAllText(cfg, "[Area.012]\nTitle=Addon Airport\nRemote=Remote Scenery\nLocal=Addon Scenery\\EGLL\n" +
                "Layer=12\nActive=TRUE\nRequired=FALSE\n[Area.013]\nTitle=Next\n");

            SceneryElement area = new SceneryElement(PARENT.SCENERYCFG, null);
            string[] lines = File.ReadAllLines(cfg);
            // Index 0 holds the [Area.012] header, so the loop starts at 1. The loop ends when
            // AddLine returns false at the next header, index 7.
            int i = 1;
            while (area.AddLine(lines[i])) i++;

            Assert.Equal("[Area.013]", lines[i]);
            Assert.Equal("Addon Airport", area.Title);
            // Local wins even though Remote comes first.
            Assert.Equal("Addon Scenery\\EGLL", area.Local);
            Assert.Equal(12, area.Layer);
            Assert.True(area.Active);
            Assert.False(area.Required);
        }

        // An area counts as scenery when its scenery subfolder, or the folder itself, holds a .bgl
        // file; a relative Local is resolved against the simulator folder.
        [Fact]
        public void SceneryElementFindsBglFiles()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Airport", "scenery"));
            File.WriteAllText(Path.Combine(dir, "Airport", "scenery", "ap.bgl"), "x");
            Directory.CreateDirectory(Path.Combine(dir, "Empty", "scenery"));

            SceneryElement withBgl = new SceneryElement(PARENT.SCENERYCFG, null);
            // "Airport" is relative, so IsSceneryPathOK(dir) resolves it to dir/Airport, whose
            // scenery subfolder holds ap.bgl.
            withBgl.AddLine("Local=Airport");
            SceneryElement empty = new SceneryElement(PARENT.SCENERYCFG, null);
            empty.AddLine("Local=" + Path.Combine(dir, "Empty"));

            Assert.True(withBgl.IsSceneryPathOK(dir));
            // The Empty folder has a scenery subfolder but no .bgl file in either place.
            Assert.False(empty.IsSceneryPathOK(dir));
        }
    }
}
