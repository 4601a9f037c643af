/*
 * Checks that OAuthKeys round-trips through CreateTokenString and the token-string constructor,
 * that a string with the wrong number of '='-separated fields yields all-empty keys, and the
 * shorter name-value form.
 */
using QBAppLaunchPad.ViewModel;
using Xunit;

namespace QBAppLaunchPad.Tests
{
    public class OAuthKeysTests
    {
        [Fact]
        public void TheSavedTokenString_IsReadBackByTheTokenStringConstructor()
        {
            // SaveOAuthTokenString writes CreateTokenString; SetUpOAuthTokens reads it back.
            string saved = new OAuthKeys("ck", "cs", "at", "as", "ut", "rt").CreateTokenString();

            // The six values are split on '=', so they come back in constructor order.
            OAuthKeys keys = new OAuthKeys(saved);

            Assert.Equal("ck", keys.ConsumerKey);
            Assert.Equal("cs", keys.ConsumerSecret);
            Assert.Equal("at", keys.AccessToken);
            Assert.Equal("as", keys.AccessTokenSecret);
            Assert.Equal("ut", keys.SolutionUserToken);
            Assert.Equal("rt", keys.SolutionRequestToken);
        }

        [Fact]
        public void AStringOfAnotherFieldCount_LeavesEveryKeyEmpty()
        {
            // An '=' inside a value adds a field, so this string no longer splits into six and is
            // refused just like the short one.
            string withEqualsInAValue = new OAuthKeys("ck", "c=s", "at", "as", "ut", "rt").CreateTokenString();

            foreach (string tokenString in new[] { "ck=cs=at=as", withEqualsInAValue })
            {
                OAuthKeys keys = new OAuthKeys(tokenString);
                // A refused string gives empty strings, not nulls, for every key.
                Assert.Equal("", keys.ConsumerKey);
                Assert.Equal("", keys.ConsumerSecret);
                Assert.Equal("", keys.AccessToken);
                Assert.Equal("", keys.AccessTokenSecret);
                Assert.Equal("", keys.SolutionUserToken);
                Assert.Equal("", keys.SolutionRequestToken);
            }
        }

        [Fact]
        public void TheSyncManagerForm_HoldsTheFourKeysOnly()
        {
            OAuthKeys keys = new OAuthKeys("ck", "cs", "at", "as", "ut", "rt");

            // Only the first four keys appear, each under its own name and separated by ';', with
            // no trailing separator.
            Assert.Equal("ConsumerKey=ck;ConsumerKeySecret=cs;AccessKey=at;AccessKeySecret=as", keys.CreateTokenNameValuePair());
        }
    }
}
