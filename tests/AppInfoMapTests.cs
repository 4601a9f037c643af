/*
 * Checks the static app map that insertItem fills from pipe-separated strings, and the lookups
 * IsOfferedApp, IsBundle and getApp that find an entry by its second field. The map is static and
 * shared by every test, so each test starts from an empty map.
 */
using System;
using QBAppLaunchPad.Utils;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class AppInfoMapTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so clearing here stops one test's entries
        /// from leaking into the next.
        /// </summary>
        public AppInfoMapTests()
        {
            AppInfoMap.clearMap();
        }

        [Fact]
        public void RegistrationAsTheHostMakesIt_OffersTheAppAndKnowsItsBundle()
        {
            // The flags are given as True, no and TRUE. The assertions below expect the two
            // spellings of true to read as true and "no" to read as false, so the flag parse is
            // expected to ignore case.
            Assert.True(AppInfoMap.insertItem("Data Protect|DBID-1|True|no|TRUE"));

            Assert.True(AppInfoMap.IsOfferedApp("DBID-1"));
            Assert.True(AppInfoMap.IsBundle("DBID-1"));
            AppInfo app = AppInfoMap.getApp("DBID-1");
            Assert.Equal("Data Protect", app.AppName);
            Assert.True(app.NeedsSync);
            Assert.False(app.NeedsSetup);
        }

        [Fact]
        public void AStringWithAnotherFieldCount_AddsNothing()
        {
            // Both four fields and six fields are refused with false. The empty map afterwards
            // shows that neither string was partly added, so a string must split into exactly five
            // fields.
            Assert.False(AppInfoMap.insertItem("Data Protect|DBID-1|true|true"));
            Assert.False(AppInfoMap.insertItem("Data|Protect|DBID-2|true|true|true"));

            Assert.Empty(AppInfoMap.getMap());
        }

        [Fact]
        public void AnUnknownDbId_IsNeitherOfferedNorABundle()
        {
            AppInfoMap.insertItem("Connect|DBID-1|false|false|true");

            Assert.False(AppInfoMap.IsOfferedApp("DBID-9"));
            Assert.False(AppInfoMap.IsBundle("DBID-9"));
            Assert.Null(AppInfoMap.getApp("DBID-9"));
        }

        [Fact]
        public void ASecondInsertOfTheSameDbId_Throws()
        {
            AppInfoMap.insertItem("Connect|DBID-1|false|false|false");

            // A duplicate id is not turned into false: the exception escapes insertItem, and the
            // first entry stays unchanged.
            Assert.Throws<ArgumentException>(() => AppInfoMap.insertItem("Other|DBID-1|true|true|true"));
            Assert.Equal("Connect", AppInfoMap.getApp("DBID-1").AppName);
        }
    }
}
