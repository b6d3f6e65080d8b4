/*
 * Sends NLog output from the SurfaceItem logger to an in-memory target, loads one surface into a
 * BaseScreen, and checks that the log names it and never says "unknown".
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using NLog;
using NLog.Config;
using NLog.Targets;

using Xunit;

namespace MidaRo.BribeVan.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void LoadSurfacesLogsEachItem()
        {
            var memory = new MemoryTarget("memory") { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memory, "MidaRo.BribeVan.SurfaceItem");
            // LogManager.Configuration is process-wide, so this replaces logging setup for any
            // other code running in the same process.
            LogManager.Configuration = config;

            new BaseScreen().LoadSurfaces(new List<SurfaceItem> { new SurfaceItem("alpha", new Rectangle(1, 2, 3, 4)) });

            string log = string.Join("\n", memory.Logs);
            Assert.Contains("mName='alpha'", log);
            Assert.DoesNotContain("unknown", log);
        }
    }
}
