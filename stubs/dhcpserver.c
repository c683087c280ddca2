/* Stand-in for the vendor's DhcpServerDll, which can't be had here: a small real DHCP server
 * (UDP port 67) that only answers MACs holding a reservation and queues every other MAC once for
 * the caller to see. Exports, structs, byte order and behaviour: notes/dhcp.md. All exports are
 * cdecl, return 0 on success, and are guarded by one mutex: one server per process. */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

typedef struct { uint8_t mac[6]; } Mac_;
typedef struct { uint8_t code; uint8_t length; void *data; } OPTION_INFO_;
typedef struct { uint8_t length; void *pvdata; } EVENT_PARAM_;

enum { DISCOVER = 1, OFFER = 2, REQUEST = 3, ACK = 5, NAK = 6 };
enum { NOPT = 3 };                          /* option slots: 1 mask, 3 router, 12 host name */
static const uint8_t opt_codes[NOPT] = { 1, 3, 12 };
#define LEASE_SECONDS 0xFFFFFFFFu           /* infinite: a reservation never runs out */

struct opt { uint8_t len; uint8_t data[255]; };          /* len 0 = not set */
struct binding { uint8_t mac[6]; uint32_t ip; struct opt o[NOPT]; };  /* ip in wire order */

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;   /* guards all state below */
static pthread_mutex_t ctl = PTHREAD_MUTEX_INITIALIZER;  /* serialises create/start/stop/delete */
static int created, running, sock = -1;
static pthread_t thread;
static uint32_t server_ip;                  /* wire order; 0 = not set */
static char ifname[IF_NAMESIZE];
static uint8_t support[256];
static struct opt net_opt[NOPT];
static struct binding *binds;
static uint32_t nbind, capbind, maxbind = 255;
static uint8_t queue[256][6];               /* MACs of new devices, oldest first */
static unsigned qhead, qcount, qmax = 255;
static void *callback;

static int slot(uint8_t code)
{
    for (int i = 0; i < NOPT; i++)
        if (opt_codes[i] == code) return i;
    return -1;
}

static struct binding *by_mac(const uint8_t *mac)
{
    for (uint32_t i = 0; i < nbind; i++)
        if (!memcmp(binds[i].mac, mac, 6)) return &binds[i];
    return NULL;
}

static struct binding *by_ip(uint32_t ip)
{
    for (uint32_t i = 0; i < nbind; i++)
        if (binds[i].ip == ip) return &binds[i];
    return NULL;
}

/* Name of the interface that holds ip (wire order); 0 when found. */
static int find_if(uint32_t ip, char *name)
{
    struct ifaddrs *ifa, *p;
    int rc = 1;
    if (getifaddrs(&ifa)) return 1;
    for (p = ifa; p; p = p->ifa_next)
        if (p->ifa_addr && p->ifa_addr->sa_family == AF_INET &&
            ((struct sockaddr_in *)p->ifa_addr)->sin_addr.s_addr == ip) {
            strncpy(name, p->ifa_name, IF_NAMESIZE - 1);
            name[IF_NAMESIZE - 1] = 0;
            rc = 0;
            break;
        }
    freeifaddrs(ifa);
    return rc;
}

static int copy_opt(struct opt *o, const OPTION_INFO_ *p)
{
    if (!p || !p->data || !p->length) return 1;
    if ((p->code == 1 && p->length != 4) || (p->code == 3 && p->length % 4)) return 1;
    o->len = p->length;
    memcpy(o->data, p->data, p->length);
    return 0;
}

static void queue_new(const uint8_t *mac)
{
    for (unsigned i = 0; i < qcount; i++)
        if (!memcmp(queue[(qhead + i) % 256], mac, 6)) return;     /* already waiting */
    if (qcount >= qmax) return;
    memcpy(queue[(qhead + qcount++) % 256], mac, 6);
}

static uint8_t *put_opt(uint8_t *p, uint8_t code, uint8_t len, const void *data)
{
    *p++ = code;
    *p++ = len;
    memcpy(p, data, len);
    return p + len;
}

static void reply(const uint8_t *req, uint8_t type, const struct binding *b)
{
    uint8_t r[576] = { 2, 1, 6, 0 };        /* BOOTREPLY, Ethernet, hlen 6, hops 0 */
    uint8_t *p = r + 240, zero[4] = { 0 };
    uint32_t lease = htonl(LEASE_SECONDS);
    struct sockaddr_in to = { .sin_family = AF_INET, .sin_port = htons(68),
                              .sin_addr.s_addr = htonl(INADDR_BROADCAST) };

    memcpy(r + 4, req + 4, 4);              /* xid */
    memcpy(r + 10, req + 10, 2);            /* flags */
    memcpy(r + 24, req + 24, 4);            /* giaddr */
    memcpy(r + 28, req + 28, 16);           /* chaddr */
    memcpy(r + 236, "\x63\x82\x53\x63", 4); /* magic cookie */
    p = put_opt(p, 53, 1, &type);
    p = put_opt(p, 54, 4, &server_ip);
    if (type != NAK) {
        memcpy(r + 16, &b->ip, 4);          /* yiaddr */
        p = put_opt(p, 51, 4, &lease);
        for (int i = 0; i < NOPT; i++) {
            const struct opt *o = b->o[i].len ? &b->o[i] : &net_opt[i];
            if (!support[opt_codes[i]] || !o->len) continue;
            if (opt_codes[i] != 12 && !memcmp(o->data, zero, 4)) continue;  /* 0.0.0.0 */
            p = put_opt(p, opt_codes[i], o->len, o->data);
        }
    }
    *p++ = 255;
    sendto(sock, r, p - r < 300 ? 300 : p - r, 0, (struct sockaddr *)&to, sizeof to);
}

static void handle(const uint8_t *m, ssize_t n)
{
    uint8_t type = 0;
    uint32_t reqip = 0, sid = 0;
    ssize_t i = 240;
    struct binding *b;

    if (n < 241 || m[0] != 1 || m[1] != 1 || m[2] != 6 || memcmp(m + 236, "\x63\x82\x53\x63", 4))
        return;
    while (i < n && m[i] != 255) {          /* read options 53, 50 and 54 */
        if (m[i] == 0) { i++; continue; }
        if (i + 1 >= n || i + 2 + m[i + 1] > n) break;
        if (m[i] == 53 && m[i + 1] == 1) type = m[i + 2];
        if (m[i] == 50 && m[i + 1] == 4) memcpy(&reqip, m + i + 2, 4);
        if (m[i] == 54 && m[i + 1] == 4) memcpy(&sid, m + i + 2, 4);
        i += 2 + m[i + 1];
    }
    if (type != DISCOVER && type != REQUEST) return;
    if (!(b = by_mac(m + 28))) {            /* no reservation: no answer, tell the caller */
        queue_new(m + 28);
        return;
    }
    if (type == DISCOVER) {
        reply(m, OFFER, b);
        return;
    }
    if (sid && sid != server_ip) return;    /* the client chose another server */
    if (!reqip) memcpy(&reqip, m + 12, 4);  /* renewing: ciaddr */
    reply(m, reqip == b->ip ? ACK : NAK, b);
}

static void *serve(void *arg)
{
    uint8_t buf[1500];
    while (__atomic_load_n(&running, __ATOMIC_SEQ_CST)) {
        ssize_t n = recv(sock, buf, sizeof buf, 0);   /* times out every 200 ms */
        if (n <= 0) continue;
        pthread_mutex_lock(&mu);
        handle(buf, n);
        pthread_mutex_unlock(&mu);
    }
    return NULL;
}

uint8_t DHCPS_GetServerStatus(uint8_t *status)
{
    if (!status) return 1;
    pthread_mutex_lock(&mu);
    *status = running ? 1 : 0;
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_CreateServer(void)
{
    pthread_mutex_lock(&mu);
    created = 1;
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_StartServer(void)
{
    int s = -1, on = 1;
    uint8_t rc = 1;
    struct timeval tv = { 0, 200000 };
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(67) };

    pthread_mutex_lock(&ctl);
    pthread_mutex_lock(&mu);
    if (running) rc = 0;
    else if (created && server_ip && !find_if(server_ip, ifname) &&
             (s = socket(AF_INET, SOCK_DGRAM, 0)) >= 0 &&
             !setsockopt(s, SOL_SOCKET, SO_BROADCAST, &on, sizeof on) &&
             !setsockopt(s, SOL_SOCKET, SO_BINDTODEVICE, ifname, strlen(ifname) + 1) &&
             !setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv) &&
             !bind(s, (struct sockaddr *)&a, sizeof a)) {   /* fails if port 67 is held */
        sock = s;
        running = 1;
        if (!pthread_create(&thread, NULL, serve, NULL)) rc = 0;
        else running = 0, sock = -1;
    }
    if (rc && s >= 0 && sock != s) close(s);
    pthread_mutex_unlock(&mu);
    pthread_mutex_unlock(&ctl);
    return rc;
}

uint8_t DHCPS_StopServer(void)
{
    pthread_mutex_lock(&ctl);
    pthread_mutex_lock(&mu);
    int was = running;
    __atomic_store_n(&running, 0, __ATOMIC_SEQ_CST);
    pthread_mutex_unlock(&mu);
    if (was) {
        pthread_join(thread, NULL);
        pthread_mutex_lock(&mu);
        close(sock);
        sock = -1;
        pthread_mutex_unlock(&mu);
    }
    pthread_mutex_unlock(&ctl);
    return 0;
}

uint8_t DHCPS_DeleteServer(void)
{
    DHCPS_StopServer();
    pthread_mutex_lock(&ctl);
    pthread_mutex_lock(&mu);
    free(binds);
    binds = NULL;
    nbind = capbind = 0;
    maxbind = 255;
    qhead = qcount = 0;
    qmax = 255;
    server_ip = 0;
    memset(support, 0, sizeof support);
    memset(net_opt, 0, sizeof net_opt);
    callback = NULL;
    created = 0;
    pthread_mutex_unlock(&mu);
    pthread_mutex_unlock(&ctl);
    return 0;
}

uint8_t DHCPS_SetBindMaxNum(uint32_t maximum)
{
    pthread_mutex_lock(&mu);
    maxbind = maximum;
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_SetRecvQueMaxNum(uint8_t maximum)
{
    return 0;                               /* packets are handled as they come: no queue */
}

uint8_t DHCPS_SetMsgQueMaximum(uint8_t newdhcp, uint8_t err)
{
    pthread_mutex_lock(&mu);                /* failed matches are never queued: err unused */
    qmax = newdhcp;
    if (qcount > qmax) qcount = qmax;
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_SetUserOptionSupport(uint8_t code, uint8_t on)
{
    if (slot(code) < 0 || on > 1) return 1;
    pthread_mutex_lock(&mu);
    support[code] = on;
    pthread_mutex_unlock(&mu);
    return 0;
}

/* While stopped, whether port 67 could be bound: the tool tells "the DHCP port is occupied"
 * when the server address is refused. */
static int port_free(void)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_port = htons(67) };
    int s = socket(AF_INET, SOCK_DGRAM, 0), ok = s >= 0 && !bind(s, (struct sockaddr *)&a, sizeof a);
    if (s >= 0) close(s);
    return ok;
}

uint8_t DHCPS_SetSeverIp(uint32_t ip)
{
    char name[IF_NAMESIZE];
    uint32_t wire = htonl(ip);
    if (!ip || find_if(wire, name) || (!running && !port_free())) return 1;
    pthread_mutex_lock(&mu);
    server_ip = wire;
    strcpy(ifname, name);
    if (sock >= 0) setsockopt(sock, SOL_SOCKET, SO_BINDTODEVICE, ifname, strlen(ifname) + 1);
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_SetOptionForNetwork(OPTION_INFO_ *p)
{
    uint8_t rc = 1;
    if (!p || (p->code != 1 && p->code != 3)) return 1;
    pthread_mutex_lock(&mu);
    rc = copy_opt(&net_opt[slot(p->code)], p);
    pthread_mutex_unlock(&mu);
    return rc;
}

uint8_t DHCPS_SetOptionPerClientByMac(Mac_ *mac, OPTION_INFO_ *p)
{
    uint8_t rc = 1;
    struct binding *b;
    if (!mac || !p || slot(p->code) < 0) return 1;
    pthread_mutex_lock(&mu);
    if ((b = by_mac(mac->mac))) rc = copy_opt(&b->o[slot(p->code)], p);
    pthread_mutex_unlock(&mu);
    return rc;
}

uint8_t DHCPS_CreateBinding(Mac_ *mac, uint32_t ip, uint16_t size)
{
    uint8_t rc = 1;
    uint32_t wire = htonl(ip);
    struct binding *b, *other;
    if (!mac || !ip) return 1;
    pthread_mutex_lock(&mu);
    b = by_mac(mac->mac);
    other = by_ip(wire);
    if (other && other != b) goto out;      /* address reserved for another MAC */
    if (!b) {
        if (nbind >= maxbind) goto out;
        if (nbind == capbind) {
            struct binding *nb = realloc(binds, (capbind + 32) * sizeof *nb);
            if (!nb) goto out;
            binds = nb;
            capbind += 32;
        }
        b = &binds[nbind++];
        memset(b, 0, sizeof *b);
        memcpy(b->mac, mac->mac, 6);
    }
    b->ip = wire;
    rc = 0;
out:
    pthread_mutex_unlock(&mu);
    return rc;
}

uint8_t DHCPS_ChangeBindingIp(uint32_t old_ip, uint32_t new_ip)
{
    uint8_t rc = 1;
    struct binding *b, *other;
    if (!new_ip) return 1;
    pthread_mutex_lock(&mu);
    b = by_ip(htonl(old_ip));
    other = by_ip(htonl(new_ip));
    if (b && (!other || other == b)) {
        b->ip = htonl(new_ip);
        rc = 0;
    }
    pthread_mutex_unlock(&mu);
    return rc;
}

uint8_t DHCPS_DeleteBindingAll(void)
{
    pthread_mutex_lock(&mu);
    nbind = 0;
    pthread_mutex_unlock(&mu);
    return 0;
}

/* Write permission: the callers enable it before the binding exists, so it is always granted. */
uint8_t DHCPS_BindingWritingByIp(uint32_t ip, int enable) { return 0; }
uint8_t DHCPS_BindingWritingByMac(Mac_ *mac, int enable) { return 0; }

uint8_t DHCPS_SetCallbackFun(void *fun)
{
    pthread_mutex_lock(&mu);
    callback = fun;                         /* kept, never called */
    pthread_mutex_unlock(&mu);
    return 0;
}

uint8_t DHCPS_ClearMsgQueNewDhcp(void)
{
    pthread_mutex_lock(&mu);
    qhead = qcount = 0;
    pthread_mutex_unlock(&mu);
    return 0;
}

/* Pops the oldest new device's MAC; 1 when none waits. para->pvdata is not pinned: untouched. */
uint8_t DHCPS_GetMsgQueNewDhcp(Mac_ *mac, EVENT_PARAM_ *para, int block)
{
    uint8_t rc = 1;
    if (!mac) return 1;
    pthread_mutex_lock(&mu);
    if (qcount) {
        memcpy(mac->mac, queue[qhead], 6);
        qhead = (qhead + 1) % 256;
        qcount--;
        rc = 0;
    }
    pthread_mutex_unlock(&mu);
    return rc;
}
