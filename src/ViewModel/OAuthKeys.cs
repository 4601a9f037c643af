/*
 * Holds one set of OAuth credentials plus two solution tokens and converts them to and from text.
 * CreateTokenString joins all six values with '=' in a fixed order. The string constructor splits
 * on '=' and reads the values back by position, so the two must change together.
 * CreateTokenNameValuePair writes only the four OAuth values, as labelled pairs.
 */
using System;

namespace QBAppLaunchPad.ViewModel
{
    public class OAuthKeys : BaseItem
    {
        /// <summary>
        /// Every field starts as an empty string. An instance from the default constructor, or from
        /// the string constructor when parsing is rejected, therefore serializes to five '=' with
        /// nothing between them.
        /// </summary>
        private String _consumerKey = "";
        private String _consumerSecret = "";
        private String _accessToken = "";
        private String _accessTokenSecret = "";
        private String _solutionUserToken = "";
        private String _solutionRequestToken = "";
        
        public OAuthKeys()
        {
            // Just set defaults
        }

        public OAuthKeys(String consumerKey, String consumerSecret, String accessToken, String accessTokenSecret, String solutionUserToken, String solutionRequestToken)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _accessToken = accessToken;
            _accessTokenSecret = accessTokenSecret;
            _solutionUserToken = solutionUserToken;
            _solutionRequestToken = solutionRequestToken;
        }

        /// <summary>
        /// Both solution tokens keep their empty defaults. CreateTokenString still writes six
        /// slots, and the last two are empty.
        /// </summary>
        public OAuthKeys(String consumerKey, String consumerSecret, String accessToken, String accessTokenSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _accessToken = accessToken;
            _accessTokenSecret = accessTokenSecret;
        }

        public OAuthKeys(String tokenString)
        {
            // Null or empty input keeps all six fields empty instead of failing.
            if (String.IsNullOrEmpty(tokenString))
                return;	// keys are empty...

            String[] pieces = tokenString.Split(new char[] { '=' });
            // The count must be exactly six. A value that itself contains '=' adds pieces, so the
            // whole string is rejected and every field stays empty. Empty slots still count:
            // "a=b=c=d==" splits into a, b, c, d, "", "".
            if (pieces.Length != 6)
                return;	// tokenString does not have the expected 6 values.

            _consumerKey = pieces[0];
            _consumerSecret = pieces[1];
            _accessToken = pieces[2];
            _accessTokenSecret = pieces[3];
            _solutionUserToken = pieces[4];
            _solutionRequestToken = pieces[5];
        }

        public String CreateTokenString()
        {
            // The order here must match the indexes the string constructor reads. A null property
            // adds nothing to the concatenation, so its slot comes back as an empty string when
            // parsed.
            String tokenString = "";
            tokenString += ConsumerKey;
            tokenString += "=";
            tokenString += ConsumerSecret;
            tokenString += "=";
            tokenString += AccessToken;
            tokenString += "=";
            tokenString += AccessTokenSecret;
            tokenString += "=";
            tokenString += SolutionUserToken;
            tokenString += "=";
            tokenString += SolutionRequestToken;
            return tokenString;
        }

        public String CreateTokenNameValuePair()
        {
            // Gives, for example,
            // "ConsumerKey=a;ConsumerKeySecret=b;AccessKey=c;AccessKeySecret=d", with no trailing
            // ';'. The solution tokens are left out.
            String tokenName = "";
            tokenName += "ConsumerKey";
            tokenName += "=";
            tokenName += ConsumerKey;
            tokenName += ";";
            tokenName += "ConsumerKeySecret";
            tokenName += "=";
            tokenName += ConsumerSecret;
            tokenName += ";";
            tokenName += "AccessKey";
            tokenName += "=";
            tokenName += AccessToken;
            tokenName += ";";
            tokenName += "AccessKeySecret";
            tokenName += "=";
            tokenName += AccessTokenSecret;
            return tokenName;
        }

        /// <summary>
        /// Each setter stores the value as given, including null.
        /// </summary>
        public String ConsumerKey { get { return _consumerKey; } set { _consumerKey = value; } }
        public String ConsumerSecret { get { return _consumerSecret; } set { _consumerSecret = value; } }
        public String AccessToken { get { return _accessToken; } set { _accessToken = value; } }
        public String AccessTokenSecret { get { return _accessTokenSecret; } set { _accessTokenSecret = value; } }
        public String SolutionUserToken { get { return _solutionUserToken; } set { _solutionUserToken = value; } }
        public String SolutionRequestToken { get { return _solutionRequestToken; } set { _solutionRequestToken = value; } }
    }
}
