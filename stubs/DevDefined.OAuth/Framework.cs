// Stand-in for DevDefined.OAuth (an open OAuth 1.0a consumer library), which no package
// registry reachable here serves: the token types that QBAppLaunchPad reads and writes.
namespace DevDefined.OAuth.Framework
{
    public interface IToken
    {
        string Token { get; set; }
        string TokenSecret { get; set; }
    }

    public class TokenBase : IToken
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public string ConsumerKey { get; set; }
    }
}
