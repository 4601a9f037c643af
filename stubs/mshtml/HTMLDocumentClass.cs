// Stand-in for the mshtml browser document interop types. The document of the sign-in
// browser is the host's browser engine, which is not rebuilt here: these are the plain
// types that QBAppLaunchPad casts the document to and reads (body.innerHTML, body.innerText,
// body.style.overflow, url).
namespace mshtml
{
    public class HTMLDocumentClass
    {
        public IHTMLElement body { get; set; }
        public string url { get; set; }
    }

    public interface IHTMLElement
    {
        string innerHTML { get; set; }
        string innerText { get; set; }
        IHTMLStyle style { get; }
    }

    public interface IHTMLStyle
    {
        string overflow { get; set; }
    }
}
