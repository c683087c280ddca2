/* Stand-in for Windows' iphlpapi SendARP: resolves an IPv4 address to its MAC through the Linux
 * kernel's neighbour table. A datagram to the discard port makes the kernel ARP for the address;
 * /proc/net/arp is then read until the entry is complete or about a second has passed. */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67       /* what Windows returns when no ARP reply came */
#define ERROR_INVALID_PARAMETER 87

/* 0 and the 6 bytes in mac when /proc/net/arp has a complete entry (flags 0x2) for addr. */
static int lookup(struct in_addr addr, unsigned char *mac)
{
    char line[256], ip[64], hw[64];
    unsigned type, flags, m[6];
    int rc = 1;
    FILE *f = fopen("/proc/net/arp", "r");
    if (!f) return 1;
    while (rc && fgets(line, sizeof line, f))
        if (sscanf(line, "%63s 0x%x 0x%x %63s", ip, &type, &flags, hw) == 4 &&
            inet_addr(ip) == addr.s_addr && (flags & 0x2) &&
            sscanf(hw, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]) == 6) {
            for (int i = 0; i < 6; i++) mac[i] = (unsigned char)m[i];
            rc = 0;
        }
    fclose(f);
    return rc;
}

/* dest_ip and src_ip hold the address bytes in network order (as IPAddress.GetAddressBytes). */
int SendARP(int dest_ip, int src_ip, unsigned char *mac, int *len)
{
    struct sockaddr_in to = { .sin_family = AF_INET, .sin_port = htons(9) };
    struct sockaddr_in from = { .sin_family = AF_INET };
    int s, rc = ERROR_BAD_NET_NAME;

    if (!mac || !len || *len < 6 || !dest_ip) return ERROR_INVALID_PARAMETER;
    memcpy(&to.sin_addr.s_addr, &dest_ip, 4);
    memcpy(&from.sin_addr.s_addr, &src_ip, 4);
    if ((s = socket(AF_INET, SOCK_DGRAM, 0)) < 0) return ERROR_BAD_NET_NAME;
    if (src_ip) bind(s, (struct sockaddr *)&from, sizeof from);
    for (int i = 0; i < 10 && rc; i++) {
        if (i % 4 == 0) sendto(s, "", 0, 0, (struct sockaddr *)&to, sizeof to);
        if (!lookup(to.sin_addr, mac)) {
            *len = 6;
            rc = NO_ERROR;
        } else
            usleep(100000);
    }
    close(s);
    return rc;
}
