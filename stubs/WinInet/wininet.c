/* Stand-in for Windows' wininet.dll under Mono (Linux), where it does not exist. Mono loads this
   library in its place through the <dllmap> in src/App.config; Windows ignores that map and uses
   the real wininet.dll. Only the one function the program calls (Helpers/InternetChecker.cs) is
   here: it reports a connection, so the program goes on to its request, and a server that does not
   answer shows as that request's own connection error. */

/* INTERNET_CONNECTION_LAN: the kind of connection reported in the flags (the program ignores them). */
#define CONNECTION_LAN 0x02

int InternetGetConnectedState(int *flags, int reserved)
{
    (void)reserved;
    if (flags)
        *flags = CONNECTION_LAN;
    return 1;
}
