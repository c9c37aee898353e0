/* Stand-in for wininet.dll (Soft/UserManual.aspx calls InternetGetConnectedState), which is not there under Mono.
 * Written for this project; scripts/site.sh builds it as libwininet.so for the site's Mono.
 * Connected means this machine has a default route on an interface other than loopback (/proc/net/route);
 * the description then says LAN (INTERNET_CONNECTION_LAN = 2). */
#include <stdio.h>
#include <string.h>

int InternetGetConnectedState(int *description, int reserved)
{
    char line[256], iface[64];
    unsigned long destination;
    int connected = 0;
    FILE *routes = fopen("/proc/net/route", "r");
    if (routes != NULL)
    {
        while (fgets(line, sizeof line, routes) != NULL)
        {
            if (sscanf(line, "%63s %lx", iface, &destination) == 2 && destination == 0 && strcmp(iface, "lo") != 0)
            {
                connected = 1;
            }
        }
        fclose(routes);
    }
    *description = connected ? 2 : 0;
    return connected;
}
