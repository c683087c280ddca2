#!/bin/bash
# net.sh - the test network: network namespaces on this machine only, so the tool's broadcasts,
# DHCP server and ARP capture never touch a real interface. Namespace smc-pc (the PC) holds bridge
# br0 at 192.168.250.1/24; smc-eip, smc-hicp and smc-dhcp each hold one device stand-in
# (stubs/Device.cs) on a veth "eth0" with a fixed MAC, attached to br0. Needs root.
#   net.sh up | down | dev-stop NAME | dev-start NAME | exec CMD... | test | start   (NAME: eip|hicp|dhcp)
#   test: build, then run the tests inside smc-pc; start: build, then run the program inside smc-pc
# Stand-in logs and pids: /tmp/smc-net/NAME.log, /tmp/smc-net/NAME.pid
set -euo pipefail

ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
# SMC_NET sets another prefix for the namespaces, so that two networks can run side by side.
P=${SMC_NET:-smc}
RUN=/tmp/$P-net
PC=$P-pc
NAMES=(eip hicp dhcp)

# Per device: MAC and the stand-in's options (its initial state).
dev_mac() {
    case $1 in
        eip)  echo 00:23:C6:00:00:10 ;;
        hicp) echo 00:23:C6:00:00:20 ;;
        dhcp) echo 00:23:C6:00:00:30 ;;
        *) echo "net.sh: unknown device '$1' (eip|hicp|dhcp)" >&2; exit 2 ;;
    esac
}
dev_args() {
    case $1 in
        eip)  DEV_ARGS=(--ip 192.168.250.10 --mask 255.255.255.0 --gw 192.168.250.1 --host adapter1
                        --name "Stand-in EIP Adapter" --vendor 7 --product 101 --serial 1001 --rev 1.2) ;;
        hicp) DEV_ARGS=(--ip 192.168.250.20 --mask 255.255.255.0 --gw 192.168.250.1 --host module1
                        --name "Stand-in HICP Module" --vendor 7 --product 102 --serial 1002 --rev 1.3 --hicp) ;;
        dhcp) DEV_ARGS=(--ip none --mask 255.255.255.0 --gw none --host dhcpdev
                        --name "Stand-in DHCP Adapter" --vendor 7 --product 103 --serial 1003 --rev 1.2 --dhcp) ;;
    esac
}

# Builds the native replacements, the stand-ins, the program and its tests (restore needs the
# registry, so it runs here, outside the namespaces). /wpcap.dll is the WinPcap stand-in that
# ArpModule looks for in the system folder: Debian's libpcap.
build() {
    make -s -C "$ROOT/stubs"
    ln -sfn "$(ldconfig -p | awk '/libpcap.so.0.8 /{print $NF; exit}')" /wpcap.dll
    dotnet build "$ROOT/tests" -nologo -v q -clp:ErrorsOnly
}

need_root() { [ "$(id -u)" = 0 ] || { echo "net.sh: needs root" >&2; exit 1; }; }
ns_exists() { ip netns list | awk '{print $1}' | grep -qx "$1"; }
# Running and not a zombie (an exited stand-in may wait a while to be reaped by its new parent).
alive() { [ -r "/proc/$1/stat" ] && [ "$(awk '{print $3}' "/proc/$1/stat" 2>/dev/null)" != Z ]; }

dev_stop() {
    local name=$1 pidf=$RUN/$1.pid pid i
    dev_mac "$name" >/dev/null
    if [ -f "$pidf" ]; then
        pid=$(cat "$pidf")
        # The stand-in runs in its own session (setsid), so its process group is its pid: this
        # also ends a udhcpc it started.
        kill -TERM -- "-$pid" 2>/dev/null || true
        for i in $(seq 50); do alive "$pid" || break; sleep 0.1; done
        kill -KILL -- "-$pid" 2>/dev/null || true
        rm -f "$pidf"
    fi
    # Anything left inside the device's own namespace (e.g. a udhcpc) goes too.
    if ns_exists "$P-$name"; then
        for pid in $(ip netns pids "$P-$name"); do kill -KILL "$pid" 2>/dev/null || true; done
    fi
}

dev_start() {
    local name=$1 pid i
    dev_mac "$name" >/dev/null
    ns_exists "$P-$name" || { echo "net.sh: namespace $P-$name missing (run net.sh up)" >&2; exit 1; }
    dev_stop "$name"
    [ -f "$ROOT/stubs/out/Device.exe" ] || make -s -C "$ROOT/stubs" out/Device.exe
    dev_args "$name"
    mkdir -p "$RUN"
    echo "--- start $(date '+%F %T')" >>"$RUN/$name.log"
    ip netns exec "$P-$name" setsid mono "$ROOT/stubs/out/Device.exe" --if eth0 "${DEV_ARGS[@]}" \
        </dev/null >>"$RUN/$name.log" 2>&1 &
    pid=$!
    echo "$pid" >"$RUN/$name.pid"
    # Ready when its sockets are bound (it applies its address before binding them).
    for i in $(seq 100); do
        if ip netns exec "$P-$name" ss -Hlun 'sport = :44818' 2>/dev/null | grep -q .; then return 0; fi
        alive "$pid" || { echo "net.sh: stand-in $name died, see $RUN/$name.log" >&2; exit 1; }
        sleep 0.1
    done
    echo "net.sh: stand-in $name not ready after 10 s, see $RUN/$name.log" >&2
    exit 1
}

net_down() {
    local name
    for name in "${NAMES[@]}"; do dev_stop "$name"; done
    for ns in "$PC" "${NAMES[@]/#/$P-}"; do
        if ns_exists "$ns"; then ip netns del "$ns"; fi
    done
}

net_up() {
    local name
    net_down
    make -s -C "$ROOT/stubs" out/Device.exe
    mkdir -p "$RUN"
    ip netns add "$PC"
    ip -n "$PC" link set lo up
    ip -n "$PC" link add br0 address 02:00:00:00:fa:01 type bridge
    ip -n "$PC" addr add 192.168.250.1/24 broadcast + dev br0
    ip -n "$PC" link set br0 up
    for name in "${NAMES[@]}"; do
        ip netns add "$P-$name"
        ip -n "$P-$name" link set lo up
        # Made inside the namespaces directly: nothing of it ever appears in the root namespace.
        ip -n "$PC" link add "v-$name" type veth peer name eth0 netns "$P-$name"
        ip -n "$P-$name" link set eth0 address "$(dev_mac "$name")"
        ip -n "$P-$name" link set eth0 up
        ip -n "$PC" link set "v-$name" master br0 up
        : >"$RUN/$name.log"
    done
    for name in "${NAMES[@]}"; do dev_start "$name"; done
    echo "test network up: $PC br0 192.168.250.1/24; stand-ins eip .10, hicp .20, dhcp (no address); logs in $RUN"
}

cmd=${1:-}
[ $# -gt 0 ] && shift
case $cmd in
    up)        need_root; net_up ;;
    down)      need_root; net_down ;;
    dev-stop)  need_root; dev_stop "${1:?NAME}" ;;
    dev-start) need_root; dev_start "${1:?NAME}" ;;
    exec)      need_root; exec ip netns exec "$PC" "$@" ;;
    test)      need_root; build; trap net_down EXIT; net_up
               ip netns exec "$PC" env MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" \
                   dotnet test "$ROOT/tests" --no-build ;;
    start)     need_root; build; trap net_down EXIT; net_up
               cd "$ROOT/bin/Debug/net48"
               if [ -n "${DISPLAY:-}" ]; then ip netns exec "$PC" env MONO_IOMAP=all mono SMCipAdd.exe
               else ip netns exec "$PC" env MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono SMCipAdd.exe; fi ;;
    *)
        echo "usage: $0 up|down|dev-stop NAME|dev-start NAME|exec CMD...|test|start   (NAME: eip|hicp|dhcp)" >&2
        exit 2 ;;
esac
