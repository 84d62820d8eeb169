/* Stand-in for the Windows print spooler library winspool.drv (outside code): the document view (024
 * ElsterContentControl) makes the printer chosen in its print dialog the system's default printer while it
 * prints and restores the old one afterwards. There is no Windows spooler here: the call succeeds and
 * changes nothing. */
int SetDefaultPrinter(const char *name)
{
	(void)name;
	return 1;
}
