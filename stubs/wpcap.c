/* WinPcap stand-in: SharpPcap's "wpcap" imports come here (stubs/SharpPcap.dll.config) and go on
 * to Debian's libpcap, which this library is linked against. One call is wrapped: each capture
 * handle is put in immediate mode before it is activated. Otherwise libpcap reads packets in
 * blocks (TPACKET_V3), and a read with a timeout waits for ever while nothing arrives, where
 * WinPcap's read timeout expires (SharpPcap's ARP.Resolve of a free address would never return). */
#define _GNU_SOURCE
#include <dlfcn.h>

typedef struct pcap pcap_t;
int pcap_set_immediate_mode(pcap_t *p, int on);

int pcap_activate(pcap_t *p)
{
    static int (*real)(pcap_t *);
    if (!real)
        real = (int (*)(pcap_t *))dlsym(dlopen("libpcap.so.0.8", RTLD_LAZY), "pcap_activate");
    pcap_set_immediate_mode(p, 1);
    return real(p);
}
