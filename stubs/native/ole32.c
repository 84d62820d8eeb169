/* Stand-in for the Windows COM library ole32.dll (outside code): the document view (024 ElsterContentControl)
 * asks COM to unload the libraries it no longer uses when it closes. There is no COM here: nothing to unload. */
void CoFreeUnusedLibraries(void)
{
}
