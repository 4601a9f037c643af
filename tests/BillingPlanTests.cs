/*
 * Checks the BillingPlan lookups that classify a plan id string, where the bool argument picks the
 * stage set of ids over the production set. An id counts only in the set of its own environment,
 * and only on an exact match.
 */
using QBAppLaunchPad.Utils;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class BillingPlanTests
    {
        [Fact]
        public void AutoDetect_TakesTheCCPPAndALaCartePlansOfTheEnvironmentOnly()
        {
            // production ids
            Assert.True(BillingPlan.isAutoDetect("747", false));
            // Each id is asserted both ways, true under its own environment flag and false under
            // the other, so no id matches across sets.
            Assert.True(BillingPlan.isAutoDetect("675", false));
            Assert.False(BillingPlan.isAutoDetect("747", true));
            Assert.False(BillingPlan.isAutoDetect("675", true));
            // stage ids
            Assert.True(BillingPlan.isAutoDetect("202", true));
            Assert.True(BillingPlan.isAutoDetect("200", true));
            Assert.False(BillingPlan.isAutoDetect("202", false));
            Assert.False(BillingPlan.isAutoDetect("200", false));
            // an IDP plan that is neither
            Assert.False(BillingPlan.isAutoDetect("798", false));
        }

        [Fact]
        public void CCPPAndALaCarte_AreToldApart()
        {
            // The two classes are disjoint: an id that is CCPP is not à la carte, and the reverse.
            Assert.True(BillingPlan.isCCPP("813", false));
            Assert.False(BillingPlan.isAlaCarteIDP("813", false));
            Assert.True(BillingPlan.isAlaCarteIDP("629", false));
            Assert.False(BillingPlan.isCCPP("629", false));
        }

        [Fact]
        public void EmptyOrPaddedIds_AreNotMatched()
        {
            // Null and empty ids give false rather than throwing, and surrounding spaces are not
            // trimmed, so the match is on the exact string.
            Assert.False(BillingPlan.isAutoDetect(null, false));
            Assert.False(BillingPlan.isAutoDetect("", true));
            Assert.False(BillingPlan.isAutoDetect(" 747", false));
            Assert.False(BillingPlan.isAutoDetect("200 ", true));
        }
    }
}
