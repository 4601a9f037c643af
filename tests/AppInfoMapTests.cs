using QBAppLaunchPad.Utils;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class AppInfoMapTests
    {
        [Fact]
        public void RegistrationAsTheHostMakesIt_OffersTheAppAndKnowsItsBundle()
        {
            AppInfoMap.clearMap();

            Assert.True(AppInfoMap.insertItem("Data Protect|DBID-1|True|no|TRUE"));

            Assert.True(AppInfoMap.IsOfferedApp("DBID-1"));
            Assert.True(AppInfoMap.IsBundle("DBID-1"));
            AppInfo app = AppInfoMap.getApp("DBID-1");
            Assert.Equal("Data Protect", app.AppName);
            Assert.True(app.NeedsSync);
            Assert.False(app.NeedsSetup);
        }
    }
}
