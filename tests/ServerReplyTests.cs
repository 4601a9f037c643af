/*
 * Checks that the reply classes read server XML through XmlSerializer. Entitlement and pulse-check
 * replies use one namespace, and in-product setup replies use another with their own Application
 * class. Element names and namespaces must match each class's mapping, and a root element in a
 * different namespace fails.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using QBAppLaunchPad.Utils;
using QBAppLaunchPad.Utils.IPPResponseV1;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    /// <summary>
    /// The replies are read as LoadResponseXML, CanRunPulseCheck and the sign-in window read
    /// them: with an XmlSerializer of the reply class.
    /// </summary>
    public class ServerReplyTests
    {
        /// <summary>
        /// A new XmlSerializer is built from the type on each call; the reply classes need no other
        /// setup.
        /// </summary>
        private static T Read<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void AnEntitlementReply_IsReadIntoItsApplications()
        {
            // ServerTime is read as a DateTime, the flags as bools and PlanId as a string, so the
            // plan id keeps its exact text and can be compared with the string ids that
            // BillingPlan takes.
            EntitlementsResponse reply = Read<EntitlementsResponse>(
                "<EntitlementsResponse xmlns=\"http://platform.intuit.com/api/v1\">" +
                "<ServerTime>2026-12-01T08:05:00</ServerTime>" +
                "<Applications><Application>" +
                "<AppId>A1</AppId><AppName>Data Protect</AppName><MasterAppId>M1</MasterAppId>" +
                "<RealmId>R1</RealmId><IsAdmin>true</IsAdmin><CompanyFileName>co.qbw</CompanyFileName>" +
                "<SubscriptionActive>true</SubscriptionActive><PlanId>747</PlanId>" +
                "</Application></Applications></EntitlementsResponse>");

            // The timestamp carries no offset, so it deserializes to a value equal to this
            // literal; DateTime equality ignores Kind.
            Assert.Equal(new DateTime(2026, 12, 1, 8, 5, 0), reply.ServerTime);
            // Two Application types exist, so the full name picks the one that this reply uses.
            QBAppLaunchPad.Utils.IPPResponseV1.Application app = Assert.Single(reply.Applications);
            Assert.Equal("M1", app.MasterAppId);
            Assert.Equal("R1", app.RealmId);
            Assert.Equal("co.qbw", app.CompanyFileName);
            Assert.True(app.SubscriptionActive);
            Assert.Equal("747", app.PlanId);
        }

        [Fact]
        public void AnEntitlementReplyWithoutApplications_HasAnEmptyList()
        {
            EntitlementsResponse reply = Read<EntitlementsResponse>(
                "<EntitlementsResponse xmlns=\"http://platform.intuit.com/api/v1\"><ErrorCode>0</ErrorCode></EntitlementsResponse>");

            // Without an Applications element the list is still non-null and empty, so callers can
            // loop over it without a null check.
            Assert.Empty(reply.Applications);
        }

        [Fact]
        public void AReplyInAnotherNamespace_IsRefused()
        {
            // XmlSerializer throws InvalidOperationException when the root element's namespace
            // does not match the mapping; here the namespace lacks the version segment.
            Assert.Throws<InvalidOperationException>(() => Read<EntitlementsResponse>(
                "<EntitlementsResponse xmlns=\"http://platform.intuit.com\"><ErrorCode>0</ErrorCode></EntitlementsResponse>"));
        }

        [Fact]
        public void APulseCheckReply_SaysWhetherTheCheckRuns()
        {
            PulseCheckResponse reply = Read<PulseCheckResponse>(
                "<PulseCheckResponse xmlns=\"http://platform.intuit.com/api/v1\"><PulseCheckEnabled>true</PulseCheckEnabled></PulseCheckResponse>");

            Assert.True(reply.PulseCheckEnabled);
        }

        [Fact]
        public void AnInProductSetupReply_IsReadIntoItsCurrentAppAndApplications()
        {
            // This reply is mapped to the very namespace that EntitlementsResponse refuses, so
            // each class accepts only its own.
            InProductSetupResponse reply = Read<InProductSetupResponse>(
                "<InProductSetupResponse xmlns=\"http://platform.intuit.com\">" +
                "<CurrentApp><AppId>A1</AppId><RealmId>R1</RealmId><CompanyFileName>co.qbw</CompanyFileName>" +
                "<SubscriptionActive>false</SubscriptionActive></CurrentApp>" +
                "<ErrorCode>0</ErrorCode><ServerTime>2026-12-01T08:05:00</ServerTime>" +
                "<Applications><Application><AppId>A2</AppId><MasterAppId>M2</MasterAppId><CompanyName>Co</CompanyName></Application></Applications>" +
                "</InProductSetupResponse>");

            Assert.Equal("R1", reply.CurrentApp.RealmId);
            Assert.False(reply.CurrentApp.SubscriptionActive);
            // ErrorCode is a string in this class, so "0" is compared as text.
            Assert.Equal("0", reply.ErrorCode);
            // Applications here holds the other Application type, which has a CompanyName.
            QBAppLaunchPad.Utils.Application app = Assert.Single(reply.Applications);
            Assert.Equal("M2", app.MasterAppId);
            Assert.Equal("Co", app.CompanyName);
        }
    }
}
