// Device.cs - a STAND-IN for a field device, not the real thing. It plays an EtherNet/IP adapter
// (List Identity on UDP 44818; encapsulation sessions and the CIP TCP/IP Interface object, class
// 0xF5, on TCP 44818; Reset of the Identity object) that can also speak the text form of HICP
// (UDP 3250), so the tool can be tested on the namespace network that stubs/net.sh builds.
// It keeps one device's state (address, mask, gateway, host name, startup method), changes it when
// the tool writes it, really configures the interface of its network namespace, and takes an
// address by DHCP with busybox udhcpc when its startup method says so.
// Build: make -C stubs out/Device.exe   Run (in the device's namespace):
//   mono out/Device.exe --if eth0 --ip A.B.C.D|none --mask M --gw G --host NAME --name PRODUCTNAME
//        --vendor 7 --product N --serial N --rev 1.2 [--dhcp] [--hicp]
// Every state change is printed to stdout as one "state ..." line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

/// <summary>
/// Main parses the options, writes a udhcpc event script, sets up the interface and then serves
/// three background loops: List Identity and List Services on UDP, one thread per accepted TCP
/// connection, and optionally HICP on UDP. All of these share the static address state under sync,
/// and every change is printed through State. A CIP Reset, or an HICP Configure that matches the
/// MAC, calls Restart. Restart closes every tracked TCP connection and then reapplies the stored
/// address or repeats DHCP runs until one gives a lease. Each Restart increments generation, and
/// any background loop holding an older value stops, so only the latest restart can set the
/// address. On SIGTERM or SIGINT, Main increments generation, kills udhcpc, deletes the script and
/// closes the sockets.
/// </summary>
class Device
{
    const int EipPort = 44818, HicpPort = 3250;
    const ushort DeviceType = 12;                 // communications adapter
    const uint ConfigCapability = 0x14;           // DHCP client, settable; no hardware switch (bit 5), sets apply at once (bit 6 clear)

    // identity (from the options)
    static string ifName = "eth0", productName = "Stand-in Adapter", macText;
    static ushort vendor = 7, product = 1;
    static uint serial = 1;
    static byte revMajor = 1, revMinor = 1;
    static bool hicp;

    // state
    static readonly object sync = new object();
    static IPAddress ip = IPAddress.Any, mask = IPAddress.Parse("255.255.255.0"), gw = IPAddress.Any;
    static IPAddress dns1 = IPAddress.Any, dns2 = IPAddress.Any;
    static string host = "", domain = "";
    static uint startup;                          // 0 stored value, 2 DHCP
    static int generation;                        // bumped by every restart; ends an older DHCP loop
    static int nextSession = 0x1000;
    static readonly List<Socket> connections = new List<Socket>();
    static Process child;                         // the running udhcpc, if any
    static readonly object outLock = new object();
    static volatile bool stopping;
    static string script;

    static int Main(string[] args)
    {
        try { ParseArgs(args); }
        catch (Exception e) { Console.Error.WriteLine("Device: " + e.Message); Usage(); return 2; }

        macText = File.ReadAllText("/sys/class/net/" + ifName + "/address").Trim().ToUpperInvariant().Replace(':', '-');
        script = "/tmp/smc-device-udhcpc." + Process.GetCurrentProcess().Id + ".sh";
        File.WriteAllText(script,
            "#!/bin/sh\n" +
            "# udhcpc event script written by the device stand-in (Device.exe): sets the lease it is given, reports it\n" +
            "case \"$1\" in\n" +
            "  deconfig) ip addr flush dev \"$interface\" ;;\n" +
            "  bound|renew)\n" +
            "    ip addr flush dev \"$interface\"\n" +
            "    ip addr add \"$ip/${mask:-24}\" broadcast + dev \"$interface\"\n" +
            "    gw=; for r in $router; do gw=$r; ip route replace default via \"$r\" dev \"$interface\"; break; done\n" +
            "    echo \"lease ip=$ip subnet=$subnet router=$gw hostname=$hostname\" ;;\n" +
            "esac\n");
        Run("chmod", "755 " + script);
        Run("ip", "link set dev " + ifName + " up");

        Say(string.Format("device if={0} mac={1} name=\"{2}\" vendor={3} product={4} serial={5} rev={6}.{7:D2} hicp={8}",
            ifName, macText, productName, vendor, product, serial, revMajor, revMinor, hicp ? "on" : "off"));
        ApplyAddress();
        State("start");

        Socket eipUdp = Udp(EipPort), hicpUdp = hicp ? Udp(HicpPort) : null;
        Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        listener.Bind(new IPEndPoint(IPAddress.Any, EipPort));
        listener.Listen(8);
        Background(delegate { EipUdpLoop(eipUdp); });
        Background(delegate { AcceptLoop(listener); });
        if (hicpUdp != null) Background(delegate { HicpLoop(hicpUdp); });
        if (startup == 2 && !HasIp()) Restart(0, "dhcp-start");
        Say("ready");

        WaitForTermSignal();
        stopping = true;
        lock (sync) { generation++; KillChild(); }
        try { File.Delete(script); } catch { }
        foreach (Socket s in new Socket[] { eipUdp, hicpUdp, listener }) if (s != null) s.Close();
        Say("stopped");
        return 0;
    }

    static void Usage()
    {
        Console.Error.WriteLine("usage: mono Device.exe --if eth0 --ip A.B.C.D|none --mask M --gw G --host NAME --name PRODUCTNAME" +
                                " --vendor 7 --product N --serial N --rev 1.2 [--dhcp] [--hicp]");
    }

    static void ParseArgs(string[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            string o = a[i];
            if (o == "--dhcp") { startup = 2; continue; }
            if (o == "--hicp") { hicp = true; continue; }
            if (i + 1 >= a.Length) throw new ArgumentException("missing value for " + o);
            string v = a[++i];
            switch (o)
            {
                case "--if": ifName = v; break;
                case "--ip": ip = v == "none" ? IPAddress.Any : ParseIp(v, null); break;
                case "--mask": mask = ParseIp(v, null); break;
                case "--gw": gw = v == "none" ? IPAddress.Any : ParseIp(v, null); break;
                case "--host": host = v; break;
                case "--name": productName = v.Length > 255 ? v.Substring(0, 255) : v; break;
                case "--vendor": vendor = ushort.Parse(v); break;
                case "--product": product = ushort.Parse(v); break;
                case "--serial": serial = uint.Parse(v); break;
                case "--rev":
                    string[] r = v.Split('.');
                    revMajor = byte.Parse(r[0]);
                    revMinor = r.Length > 1 ? byte.Parse(r[1]) : (byte)0;
                    break;
                default: throw new ArgumentException("unknown option " + o);
            }
        }
        if (ip == null || mask == null || gw == null) throw new ArgumentException("bad address option");
    }

    // ---------------------------------------------------------------- helpers

    static void Say(string line)
    {
        lock (outLock) { Console.Out.WriteLine(line); Console.Out.Flush(); }
    }

    static void Warn(string text) { if (!stopping) Console.Error.WriteLine("warn: " + text); }

    static void State(string why)
    {
        lock (sync)
            Say(string.Format("state ip={0} mask={1} gw={2} host={3} startup={4} dhcp={5} dns1={6} dns2={7} domain={8} why={9}",
                ip, mask, gw, host, startup, startup == 2 ? "on" : "off", dns1, dns2, domain, why));
    }

    static bool HasIp() { lock (sync) return !ip.Equals(IPAddress.Any); }

    static void Background(ThreadStart body)
    {
        Thread t = new Thread(body);
        t.IsBackground = true;
        t.Start();
    }

    static Socket Udp(int port)
    {
        Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        s.EnableBroadcast = true;
        s.Bind(new IPEndPoint(IPAddress.Any, port));  // 0.0.0.0: broadcasts and unicasts, survives re-addressing
        return s;
    }

    // Strict dotted quad; returns fallback when the text is not one.
    static IPAddress ParseIp(string s, IPAddress fallback)
    {
        string[] p = (s ?? "").Trim().Split('.');
        byte[] b = new byte[4];
        if (p.Length != 4) return fallback;
        for (int i = 0; i < 4; i++) if (!byte.TryParse(p[i], out b[i])) return fallback;
        return new IPAddress(b);
    }

    static int Prefix(IPAddress m)
    {
        int n = 0;
        foreach (byte b in m.GetAddressBytes()) for (int i = 7; i >= 0; i--) if ((b >> i & 1) != 0) n++;
        return n;
    }

    static IPAddress PrefixToMask(int bits)
    {
        uint v = bits <= 0 ? 0 : bits >= 32 ? 0xFFFFFFFF : ~(0xFFFFFFFFu >> bits);
        return new IPAddress(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }

    // CIP carries an address as a little-endian UDINT: 192.168.250.10 is 0A FA A8 C0 on the wire.
    static byte[] Le(IPAddress a) { byte[] b = a.GetAddressBytes(); Array.Reverse(b); return b; }
    static IPAddress FromLe(byte[] d, int o) { return new IPAddress(new byte[] { d[o + 3], d[o + 2], d[o + 1], d[o] }); }
    static ushort U16(byte[] d, int o) { return (ushort)(d[o] | d[o + 1] << 8); }

    static BinaryWriter Writer() { return new BinaryWriter(new MemoryStream()); }
    static byte[] Bytes(BinaryWriter w) { w.Flush(); return ((MemoryStream)w.BaseStream).ToArray(); }

    static int Run(string file, string arguments)
    {
        try
        {
            ProcessStartInfo si = new ProcessStartInfo(file, arguments);
            si.UseShellExecute = false;
            si.RedirectStandardError = true;
            using (Process p = Process.Start(si))
            {
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) Warn(file + " " + arguments + ": " + err.Trim());
                return p.ExitCode;
            }
        }
        catch (Exception e) { Warn(file + ": " + e.Message); return -1; }
    }

    // ---------------------------------------------------------------- addressing and restart

    // Configures the interface from the state: the stored address, or none.
    static void ApplyAddress()
    {
        IPAddress a, m, g;
        lock (sync) { a = ip; m = mask; g = gw; }
        Run("ip", "addr flush dev " + ifName);
        if (a.Equals(IPAddress.Any)) return;
        Run("ip", string.Format("addr add {0}/{1} broadcast + dev {2}", a, Prefix(m), ifName));
        if (!g.Equals(IPAddress.Any)) Run("ip", string.Format("route replace default via {0} dev {1}", g, ifName));
        Run("busybox", string.Format("arping -q -U -c 1 -I {0} {1}", ifName, a));   // announce, as a device does
    }

    // Drops every TCP connection, then, after delayMs, starts again from the state: DHCP or the stored address.
    static void Restart(int delayMs, string why)
    {
        int gen;
        lock (sync) { gen = ++generation; KillChild(); }      // an older DHCP attempt must not set its lease later
        lock (connections)
        {
            foreach (Socket s in connections) { try { s.Shutdown(SocketShutdown.Both); } catch { } try { s.Close(); } catch { } }
            connections.Clear();
        }
        Background(delegate
        {
            Thread.Sleep(delayMs);
            bool useDhcp;
            lock (sync) { if (gen != generation) return; useDhcp = startup == 2; }
            if (!useDhcp) { ApplyAddress(); State(why); return; }
            lock (sync) ip = IPAddress.Any;
            Run("ip", "addr flush dev " + ifName);
            State(why + "-dhcp-wait");
            while (!DhcpOnce(gen))
            {
                Thread.Sleep(3000);
                lock (sync) if (gen != generation) return;
            }
        });
    }

    static void KillChild()   // caller holds sync
    {
        try { if (child != null && !child.HasExited) child.Kill(); } catch { }
    }

    // One busybox udhcpc run; true when it got a lease (the script has set it; the state records it).
    static bool DhcpOnce(int gen)
    {
        ProcessStartInfo si = new ProcessStartInfo("busybox", "udhcpc -i " + ifName + " -n -q -t 5 -s " + script);
        si.UseShellExecute = false;
        si.RedirectStandardOutput = true;          // stderr (udhcpc's own messages) goes to our log
        Process p;
        lock (sync)
        {
            if (gen != generation) return true;
            try { p = child = Process.Start(si); }
            catch (Exception e) { Warn("udhcpc: " + e.Message); return false; }
        }
        string lease = null, line;
        while ((line = p.StandardOutput.ReadLine()) != null) if (line.StartsWith("lease ")) lease = line;
        p.WaitForExit();
        p.Dispose();
        lock (sync) { if (child == p) child = null; if (gen != generation) return true; }
        if (lease == null) return false;
        Dictionary<string, string> kv = new Dictionary<string, string>();
        foreach (string tok in lease.Substring(6).Split(' '))
        {
            int eq = tok.IndexOf('=');
            if (eq > 0) kv[tok.Substring(0, eq)] = tok.Substring(eq + 1);
        }
        lock (sync)
        {
            ip = ParseIp(kv["ip"], IPAddress.Any);
            mask = ParseIp(kv["subnet"], PrefixToMask(24));
            gw = ParseIp(kv["router"], IPAddress.Any);
            if (kv["hostname"].Length > 0) host = kv["hostname"];
        }
        State("dhcp-lease");
        return !ip.Equals(IPAddress.Any);
    }

    // ---------------------------------------------------------------- EtherNet/IP

    // Encapsulation message: 24-byte header mirroring the request's sender context, then body.
    static byte[] Encap(byte[] req, ushort command, uint session, uint status, byte[] body)
    {
        BinaryWriter w = Writer();
        w.Write(command); w.Write((ushort)body.Length); w.Write(session); w.Write(status);
        w.Write(req, 12, 8); w.Write((uint)0); w.Write(body);
        return Bytes(w);
    }

    static uint Session(byte[] req) { return BitConverter.ToUInt32(req, 4); }

    static byte[] ListIdentity(byte[] req)
    {
        IPAddress a;
        lock (sync) a = ip;
        byte[] name = Encoding.ASCII.GetBytes(productName);
        BinaryWriter w = Writer();
        w.Write((ushort)1); w.Write((ushort)0x0C); w.Write((ushort)(34 + name.Length)); w.Write((ushort)1);
        w.Write(new byte[] { 0, 2, EipPort >> 8, EipPort & 0xFF });   // sin_family, sin_port: big-endian
        w.Write(a.GetAddressBytes()); w.Write(new byte[8]);             // sin_addr big-endian, sin_zero
        w.Write(vendor); w.Write(DeviceType); w.Write(product); w.Write(revMajor); w.Write(revMinor);
        w.Write((ushort)0); w.Write(serial); w.Write((byte)name.Length); w.Write(name); w.Write((byte)3);
        return Encap(req, 0x63, Session(req), 0, Bytes(w));             // 64 + N bytes
    }

    static byte[] ListServices(byte[] req)
    {
        BinaryWriter w = Writer();
        w.Write((ushort)1); w.Write((ushort)0x100); w.Write((ushort)20); w.Write((ushort)1); w.Write((ushort)0x120);
        byte[] name = new byte[16];
        Encoding.ASCII.GetBytes("Communications", 0, 14, name, 0);
        w.Write(name);
        return Encap(req, 0x04, Session(req), 0, Bytes(w));             // 50 bytes
    }

    // SendRRData reply: the 44-byte prefix (CPF with a null address item and an unconnected data
    // item, reply service, general status), then data.
    static byte[] Cip(byte[] req, byte service, byte status, byte[] data)
    {
        BinaryWriter w = Writer();
        w.Write((uint)0); w.Write((ushort)0); w.Write((ushort)2);
        w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0xB2); w.Write((ushort)(4 + data.Length));
        w.Write((byte)(service | 0x80)); w.Write((byte)0); w.Write(status); w.Write((byte)0); w.Write(data);
        return Encap(req, 0x6F, Session(req), 0, Bytes(w));
    }

    static byte[] Counted(string s, bool withAddresses)
    {
        BinaryWriter w = Writer();
        lock (sync)
            if (withAddresses) { w.Write(Le(ip)); w.Write(Le(mask)); w.Write(Le(gw)); w.Write(Le(dns1)); w.Write(Le(dns2)); }
        byte[] b = Encoding.ASCII.GetBytes(s);
        w.Write((ushort)b.Length); w.Write(b);
        if (b.Length % 2 == 1) w.Write((byte)0);                        // CIP STRING pad
        return Bytes(w);
    }

    static byte[] SendRRData(byte[] req, out bool reset)
    {
        reset = false;
        // CPF: interface handle u32, timeout u16, item count u16, then items (type u16, length u16, data).
        if (req.Length < 32) return Encap(req, 0x6F, Session(req), 0x65, new byte[0]);
        int count = U16(req, 30), p = 32, cip = -1, cipLen = 0;
        for (int i = 0; i < count && p + 4 <= req.Length; i++)
        {
            int type = U16(req, p), len = U16(req, p + 2);
            if (type == 0xB2) { cip = p + 4; cipLen = len; }
            p += 4 + len;
        }
        if (cip < 0 || cipLen < 2 || cip + cipLen > req.Length) return Encap(req, 0x6F, Session(req), 0x03, new byte[0]);

        byte service = req[cip];
        int pathEnd = cip + 2 + req[cip + 1] * 2, cls = -1, inst = -1, attr = -1;
        if (pathEnd > cip + cipLen) return Cip(req, service, 0x04, new byte[0]);
        for (int q = cip + 2; q < pathEnd; )
        {
            byte seg = req[q];
            int v;
            if ((seg & 3) == 0) { v = req[q + 1]; q += 2; }                           // 8-bit logical segment
            else if ((seg & 3) == 1 && q + 4 <= pathEnd) { v = U16(req, q + 2); q += 4; } // 16-bit, padded
            else return Cip(req, service, 0x04, new byte[0]);
            switch (seg & 0xFC)
            {
                case 0x20: cls = v; break;
                case 0x24: inst = v; break;
                case 0x30: attr = v; break;
                default: return Cip(req, service, 0x04, new byte[0]);
            }
        }
        int d = pathEnd, avail = cip + cipLen - pathEnd;

        if (service == 0x05 && cls == 1 && inst == 1)
        {
            // The reset type is only printed, and every type keeps the stored address, startup
            // method and host name. A real Identity object returns to its out-of-box configuration
            // on type 1.
            reset = true;
            Say("reset type=" + (avail > 0 ? req[d] : 0));
            return Cip(req, service, 0, new byte[0]);                       // 44 bytes
        }
        if (service != 0x0E && service != 0x10) return Cip(req, service, 0x08, new byte[0]);
        if (cls != 0xF5 || inst != 1) return Cip(req, service, 0x05, new byte[0]);

        if (service == 0x0E)
        {
            byte[] data;
            lock (sync)
                switch (attr)
                {
                    // This always reports a valid configuration, even while no address is held and
                    // DHCP is still waiting. A real TCP/IP Interface object reports "not
                    // configured" in that case.
                    case 1: data = BitConverter.GetBytes((uint)1); break;   // configuration obtained
                    case 2: data = BitConverter.GetBytes(ConfigCapability); break;
                    case 3: data = BitConverter.GetBytes(startup); break;
                    case 5: data = Counted(domain, true); break;
                    case 6: data = Counted(host, false); break;
                    default: return Cip(req, service, 0x14, new byte[0]);
                }
            return Cip(req, service, 0, data);                              // 48, 66+, 46+ bytes
        }

        // Set_Attribute_Single
        string why = "eip-set-attr" + attr;
        switch (attr)
        {
            case 1: case 2: return Cip(req, service, 0x0E, new byte[0]);    // not settable
            case 3:
                if (avail < 4) return Cip(req, service, 0x13, new byte[0]);
                uint method = BitConverter.ToUInt32(req, d) & 0x0F;
                if (method > 2) return Cip(req, service, 0x09, new byte[0]);
                lock (sync) startup = method;
                break;
            case 5:
                if (avail < 22 || avail < 22 + U16(req, d + 20)) return Cip(req, service, 0x13, new byte[0]);
                lock (sync)
                {
                    ip = FromLe(req, d); mask = FromLe(req, d + 4); gw = FromLe(req, d + 8);
                    dns1 = FromLe(req, d + 12); dns2 = FromLe(req, d + 16);
                    domain = Encoding.ASCII.GetString(req, d + 22, U16(req, d + 20));
                }
                break;
            case 6:
                if (avail < 2 || avail < 2 + U16(req, d)) return Cip(req, service, 0x13, new byte[0]);
                lock (sync) host = Encoding.ASCII.GetString(req, d + 2, U16(req, d));
                break;
            default: return Cip(req, service, 0x14, new byte[0]);
        }
        State(why);
        return Cip(req, service, 0, new byte[0]);                           // 44 bytes
    }

    static void EipUdpLoop(Socket s)
    {
        byte[] buf = new byte[2048];
        while (true)
        {
            try
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n = s.ReceiveFrom(buf, ref from);
                if (n < 24 || !HasIp()) continue;
                byte[] req = new byte[n];
                Array.Copy(buf, req, n);
                ushort cmd = U16(req, 0);
                if (cmd == 0x63) s.SendTo(ListIdentity(req), from);
                else if (cmd == 0x04) s.SendTo(ListServices(req), from);
            }
            catch (Exception e) { Warn("udp 44818: " + e.Message); Thread.Sleep(100); }
        }
    }

    static void AcceptLoop(Socket listener)
    {
        while (true)
        {
            try
            {
                Socket c = listener.Accept();
                c.NoDelay = true;
                Background(delegate { Serve(c); });
            }
            catch (Exception e) { Warn("accept: " + e.Message); Thread.Sleep(100); }
        }
    }

    static bool ReadFull(Socket s, byte[] b, int off, int len)
    {
        while (len > 0)
        {
            int n = s.Receive(b, off, len, SocketFlags.None);
            if (n <= 0) return false;
            off += n; len -= n;
        }
        return true;
    }

    // One TCP connection, reused for any number of requests until the peer closes or a Reset.
    static void Serve(Socket s)
    {
        lock (connections) connections.Add(s);
        uint registered = 0;
        try
        {
            byte[] hdr = new byte[24];
            while (ReadFull(s, hdr, 0, 24))
            {
                byte[] req = new byte[24 + U16(hdr, 2)];
                Array.Copy(hdr, req, 24);
                if (!ReadFull(s, req, 24, req.Length - 24)) break;
                ushort cmd = U16(req, 0);
                bool reset = false;
                byte[] rsp;
                switch (cmd)
                {
                    case 0x04: rsp = ListServices(req); break;
                    case 0x63: rsp = ListIdentity(req); break;
                    case 0x65:
                        registered = (uint)Interlocked.Increment(ref nextSession);
                        BinaryWriter w = Writer();
                        w.Write((ushort)1); w.Write((ushort)0);
                        rsp = Encap(req, 0x65, registered, 0, Bytes(w));    // 28 bytes
                        break;
                    case 0x66: return;                                      // UnRegisterSession: no reply, close
                    case 0x6F:
                        // A session handle that does not match is only logged, and the request is
                        // still served. A real adapter rejects it with the encapsulation status
                        // for an invalid session handle.
                        if (Session(req) != registered)
                            Warn("SendRRData with session " + Session(req) + ", registered " + registered);
                        rsp = SendRRData(req, out reset);
                        break;
                    default: rsp = Encap(req, cmd, Session(req), 0x01, new byte[0]); break;  // unsupported command
                }
                s.Send(rsp);
                if (reset) { Restart(300, "eip-reset"); return; }
            }
        }
        catch (Exception) { }
        finally
        {
            lock (connections) connections.Remove(s);
            try { s.Close(); } catch { }
        }
    }

    // ---------------------------------------------------------------- HICP (text, protocol 1.00)

    static string ScanReply()
    {
        lock (sync)
            return string.Format("Protocol version = 1.00;FB type = {0};Module version = {1}.{2:D2};MAC = {3};IP = {4};SN = {5};" +
                                 "GW = {6};DHCP = {7};PSWD = OFF;HN = {8};DNS1 = {9};DNS2 = {10}",
                productName.Replace(';', ' '), revMajor, revMinor, macText, ip, mask, gw,
                startup == 2 ? "ON" : "OFF", host.Replace(';', ' '), dns1, dns2);
    }

    static void HicpLoop(Socket s)
    {
        byte[] buf = new byte[2048];
        while (true)
        {
            try
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n = s.ReceiveFrom(buf, ref from);
                string msg = Encoding.ASCII.GetString(buf, 0, n).TrimEnd('\0');
                if (msg.StartsWith("Module Scan"))
                {
                    if (HasIp()) s.SendTo(Encoding.ASCII.GetBytes(ScanReply()), from);
                }
                else if (msg.StartsWith("Configure:"))
                    Configure(s, from, msg.Substring(10));
            }
            catch (Exception e) { Warn("udp 3250: " + e.Message); Thread.Sleep(100); }
        }
    }

    // "Configure: <MAC>;IP = ..;SN = ..;GW = ..;DHCP = ON|OFF;HN = ..;DNS1 = ..;DNS2 = ..;"
    // Replies "Reconfigured: <MAC>", or "Invalid Configuration: <MAC>" when the IP is no address.
    static void Configure(Socket s, EndPoint from, string body)
    {
        string[] items = body.Split(';');
        if (!string.Equals(items[0].Trim().Replace(':', '-'), macText, StringComparison.OrdinalIgnoreCase)) return;
        Dictionary<string, string> kv = new Dictionary<string, string>();
        for (int i = 1; i < items.Length; i++)
        {
            int eq = items[i].IndexOf('=');
            if (eq > 0) kv[items[i].Substring(0, eq).Trim().ToUpperInvariant()] = items[i].Substring(eq + 1).Trim();
        }
        string v;
        if (kv.TryGetValue("IP", out v) && v.Length > 0 && ParseIp(v, null) == null)
        {   // an address that is no dotted quad is refused and nothing is applied
            Say("hicp-refused ip=" + v);
            try { s.SendTo(Encoding.ASCII.GetBytes("Invalid Configuration: " + macText + "\0"), from); }
            catch (Exception e) { Warn("hicp reply: " + e.Message); }
            return;
        }
        lock (sync)
        {
            if (kv.TryGetValue("IP", out v)) ip = ParseIp(v, ip);
            if (kv.TryGetValue("SN", out v)) mask = ParseIp(v, mask);
            if (kv.TryGetValue("GW", out v)) gw = ParseIp(v, IPAddress.Any);
            if (kv.TryGetValue("DNS1", out v)) dns1 = ParseIp(v, IPAddress.Any);
            if (kv.TryGetValue("DNS2", out v)) dns2 = ParseIp(v, IPAddress.Any);
            if (kv.TryGetValue("HN", out v) && v.Length > 0) host = v;
            if (kv.TryGetValue("DHCP", out v)) startup = v.ToUpperInvariant() == "ON" ? 2u : 0u;
        }
        State("hicp-configure");
        try { s.SendTo(Encoding.ASCII.GetBytes("Reconfigured: " + macText + "\0"), from); }   // from the old address
        catch (Exception e) { Warn("hicp reply: " + e.Message); }
        Restart(200, "hicp-restart");
    }

    // ---------------------------------------------------------------- SIGTERM / SIGINT

    // Waits for SIGTERM or SIGINT through Mono.Posix's UnixSignal, loaded by reflection so that a
    // plain `mcs Device.cs` builds it. Without Mono.Posix it just waits; the signal then ends the process.
    static void WaitForTermSignal()
    {
        try
        {
            Assembly posix = Assembly.Load("Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            Type us = posix.GetType("Mono.Unix.UnixSignal", true), signum = posix.GetType("Mono.Unix.Native.Signum", true);
            Array signals = Array.CreateInstance(us, 2);
            signals.SetValue(Activator.CreateInstance(us, Enum.Parse(signum, "SIGTERM")), 0);
            signals.SetValue(Activator.CreateInstance(us, Enum.Parse(signum, "SIGINT")), 1);
            us.GetMethod("WaitAny", new Type[] { signals.GetType() }).Invoke(null, new object[] { signals });
        }
        catch (Exception e)
        {
            Warn("no signal handling (" + e.Message + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
