namespace mshtml
{
    /// <summary>
    /// Local declaration of an MSHTML comment node; Internet Explorer lists comments among an element's
    /// children.
    /// </summary>
    public interface HTMLCommentElement
    {
        string data { get; set; }
    }
}
