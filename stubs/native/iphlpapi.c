/* Stand-in for iphlpapi.dll: GetBestInterface from this machine's IPv4 routing table (/proc/net/route). */
#include <net/if.h>
#include <stdint.h>
#include <stdio.h>

#define ERROR_NOT_FOUND 1168

/* destAddr is in network byte order, as /proc/net/route prints its columns. */
int GetBestInterface(uint32_t destAddr, uint32_t *bestIfIndex)
{
    FILE *f = fopen("/proc/net/route", "r");
    char line[512], name[IF_NAMESIZE + 1], best[IF_NAMESIZE + 1] = "";
    unsigned int dest, gw, flags, refcnt, use, metric, mask;
    int bestBits = -1;
    unsigned int bestMetric = 0;
    if (f == NULL)
        return ERROR_NOT_FOUND;
    fgets(line, sizeof line, f); /* header */
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "%16s %x %x %x %u %u %u %x", name, &dest, &gw, &flags, &refcnt, &use, &metric, &mask) != 8)
            continue;
        if (!(flags & 1) || (destAddr & mask) != dest) /* RTF_UP */
            continue;
        int bits = __builtin_popcount(mask);
        if (bits > bestBits || (bits == bestBits && metric < bestMetric)) {
            bestBits = bits;
            bestMetric = metric;
            snprintf(best, sizeof best, "%s", name);
        }
    }
    fclose(f);
    if (bestBits < 0 || (*bestIfIndex = if_nametoindex(best)) == 0)
        return ERROR_NOT_FOUND;
    return 0;
}
