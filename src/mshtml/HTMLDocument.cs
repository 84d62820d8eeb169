namespace mshtml
{
    /// <summary>
    /// Local declaration of the MSHTML document, beside the other mshtml declarations of 011: only the
    /// members that ServiceCenterModifier and the diagnostics view model read.
    /// </summary>
    public interface HTMLDocument
    {
        string url { get; }

        IHTMLElement documentElement { get; }

        IHTMLFramesCollection2 frames { get; }

        IHTMLElement getElementById(string v);

        IHTMLElementCollection getElementsByTagName(string v);
    }
}
