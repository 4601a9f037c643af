// Stand-in for the mshtml browser document interop types, for builds without the browser's
// primary interop assembly (as on Linux) only. The Windows build, which the example host
// needs, references the real Microsoft.mshtml.dll (see src/QBAppLaunchPad.csproj): there the
// document is the browser's COM object, which these plain types cannot be cast from. These
// are the types that QBAppLaunchPad casts the document to and reads (body.innerHTML,
// body.innerText, body.style.overflow, url).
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
