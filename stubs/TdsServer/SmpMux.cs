// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: MARS (MultipleActiveResultSets=True), i.e. the Session Multiplex Protocol ([MC-SMP], MS-TDS 2.2.1.7).
//
// A client that asks for MARS in PRELOGIN (and gets it) sends PRELOGIN and LOGIN7 as plain TDS, then wraps everything
// in SMP packets: a 16-byte header (SMID 0x53, FLAGS, SID, LENGTH incl. header, SEQNUM, WNDW; little-endian) and, for
// DATA, one TDS packet. SYN opens session SID, DATA carries its TDS packets, ACK only moves a window, FIN closes it.
// Each session is its own request/reply stream (its own thread here); all of them share the connection's state in
// TdsSession (the PostgreSQL connection, the transaction, temp tables), and TdsSession runs one request at a time
// across sessions, each to its end and its reply built in memory, before the reply is sent. So a reader left open on
// one session (its reply waiting for the client's window) never blocks a request on another session.
//
// Flow control: a DATA packet may be sent with SEQNUM <= the peer's last WNDW. The client starts with a window of 4
// and sends ACKs as it consumes packets; this side advertises (last SEQNUM received) + ReceiveWindow in every packet
// it sends and sends an ACK when the client gets near the end of the window. Packets are written to the socket by
// one writer thread from a queue, so neither the reader nor a session ever blocks on a socket write.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace TdsServer
{
    public static class Smp
    {
        public const byte Smid = 0x53;
        public const byte Syn = 0x01;
        public const byte Ack = 0x02;
        public const byte Fin = 0x04;
        public const byte Data = 0x08;
        public const int HeaderLength = 16;
        public const uint ReceiveWindow = 16;      // DATA packets a client may send beyond the last one received
        public const int MaxPacket = 1 << 20;      // larger SMP packets are a protocol error (TDS packets are <= 32 KB)

        public static byte[] Header(byte flags, ushort sid, int dataLength, uint seq, uint window)
        {
            var h = new byte[HeaderLength + dataLength];
            uint len = (uint)(HeaderLength + dataLength);
            h[0] = Smid;
            h[1] = flags;
            h[2] = (byte)sid;
            h[3] = (byte)(sid >> 8);
            for (int i = 0; i < 4; i++)
            {
                h[4 + i] = (byte)(len >> (8 * i));
                h[8 + i] = (byte)(seq >> (8 * i));
                h[12 + i] = (byte)(window >> (8 * i));
            }
            return h;
        }

        /// <summary>a comes after b in the (wrapping) 32-bit sequence space.</summary>
        public static bool After(uint a, uint b) => (int)(a - b) > 0;
    }

    /// <summary>The SMP layer of one TCP connection after a MARS login.</summary>
    public sealed class SmpConnection
    {
        readonly TdsSession owner;
        readonly NetworkStream net;
        readonly int id;
        public readonly int PacketSize;
        public readonly ushort Spid;
        readonly Dictionary<ushort, SmpSession> sessions = new Dictionary<ushort, SmpSession>();
        readonly BlockingCollection<byte[]> outgoing = new BlockingCollection<byte[]>();
        volatile bool closing;

        public SmpConnection(TdsSession owner, NetworkStream net, int id, int packetSize, ushort spid)
        {
            this.owner = owner;
            this.net = net;
            this.id = id;
            PacketSize = packetSize;
            Spid = spid;
        }

        public TdsSession Owner => owner;
        public int Id => id;

        /// <summary>Queue bytes for the socket (the writer thread sends them in order).</summary>
        public void Enqueue(byte[] packet)
        {
            try { outgoing.Add(packet); }
            catch (InvalidOperationException) { }   // the connection is ending
        }

        /// <summary>End the whole connection (a protocol error in a session, or a failed write).</summary>
        public void Close()
        {
            closing = true;
            try { net.Close(); } catch (Exception) { }
        }

        /// <summary>Read SMP packets until the client closes the connection.</summary>
        public void Run()
        {
            var writer = new Thread(WriteLoop) { IsBackground = true, Name = "tds-" + id + "-write" };
            writer.Start();
            try
            {
                var header = new byte[Smp.HeaderLength];
                while (ReadExact(header, header.Length))
                {
                    if (header[0] != Smp.Smid)
                    {
                        Log.Write("#" + id + " MARS: not an SMP packet (first byte 0x" + header[0].ToString("X2") + "); closing");
                        return;
                    }
                    byte flags = header[1];
                    ushort sid = BitConverter.ToUInt16(header, 2);
                    uint length = BitConverter.ToUInt32(header, 4);
                    uint seq = BitConverter.ToUInt32(header, 8);
                    uint window = BitConverter.ToUInt32(header, 12);
                    if (length < Smp.HeaderLength || length > Smp.MaxPacket)
                    {
                        Log.Write("#" + id + " MARS: bad SMP packet length " + length + "; closing");
                        return;
                    }
                    var data = length > Smp.HeaderLength ? new byte[length - Smp.HeaderLength] : Array.Empty<byte>();
                    if (!ReadExact(data, data.Length)) return;
                    SmpSession s;
                    switch (flags)
                    {
                        case Smp.Syn:
                            if (sessions.ContainsKey(sid))
                            {
                                Log.Write("#" + id + " MARS: SYN for session " + sid + ", which is open; closing");
                                return;
                            }
                            s = new SmpSession(this, sid, window);
                            sessions[sid] = s;
                            if (Program.Opt.LogSql) Log.Write("#" + id + " MARS session " + sid + " opened");
                            s.Start();
                            break;
                        case Smp.Data:
                            if (!sessions.TryGetValue(sid, out s))
                            {
                                Log.Write("#" + id + " MARS: DATA for session " + sid + ", which is not open; closing");
                                return;
                            }
                            s.OnData(seq, window, data);
                            break;
                        case Smp.Ack:
                            if (sessions.TryGetValue(sid, out s)) s.OnWindow(window);
                            break;
                        case Smp.Fin:
                            if (sessions.Remove(sid, out s))
                            {
                                if (Program.Opt.LogSql) Log.Write("#" + id + " MARS session " + sid + " closed");
                                s.OnFin();
                            }
                            break;
                        default:
                            Log.Write("#" + id + " MARS: SMP packet with flags 0x" + flags.ToString("X2") + "; closing");
                            return;
                    }
                }
            }
            catch (IOException) when (closing) { }
            catch (ObjectDisposedException) when (closing) { }
            finally
            {
                closing = true;
                foreach (var s in sessions.Values) s.Abort();
                foreach (var s in sessions.Values) s.Join(TimeSpan.FromSeconds(10));
                outgoing.CompleteAdding();
                writer.Join(TimeSpan.FromSeconds(5));
            }
        }

        bool ReadExact(byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = net.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        void WriteLoop()
        {
            var batch = new MemoryStream();
            try
            {
                foreach (var first in outgoing.GetConsumingEnumerable())
                {
                    // coalesce what is queued into one write
                    batch.SetLength(0);
                    batch.Write(first, 0, first.Length);
                    while (batch.Length < 65536 && outgoing.TryTake(out var more)) batch.Write(more, 0, more.Length);
                    net.Write(batch.GetBuffer(), 0, (int)batch.Length);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Close();
            }
        }
    }

    /// <summary>One MARS session: a TDS request stream of its own, served by its own thread.</summary>
    public sealed class SmpSession : ITdsChannel
    {
        readonly SmpConnection conn;
        public readonly ushort Sid;
        readonly object sync = new object();
        readonly BlockingCollection<(byte type, byte status, byte[] payload)> inbox =
            new BlockingCollection<(byte, byte, byte[])>();
        Thread worker;

        // flow control (under sync)
        uint sendSeq;           // SEQNUM of the last DATA packet sent (0: none yet; the first is 1)
        uint peerWindow;        // the highest SEQNUM the client accepts now
        uint recvSeq;           // SEQNUM of the last DATA packet received
        uint advertised = 4;    // the window last announced to the client (it assumes 4 at the start)
        bool closed;

        // TDS packets of the message being received (reader thread only)
        readonly MemoryStream partial = new MemoryStream();    // bytes of a TDS packet not complete yet
        MemoryStream message;
        byte messageType, messageStatus;
        byte packetId = 1;

        public SmpSession(SmpConnection conn, ushort sid, uint window)
        {
            this.conn = conn;
            Sid = sid;
            peerWindow = window;
        }

        public void Start()
        {
            worker = new Thread(Serve) { IsBackground = true, Name = "tds-" + conn.Id + "-s" + Sid };
            worker.Start();
        }

        public void Join(TimeSpan timeout) => worker?.Join(timeout);

        void Serve()
        {
            try
            {
                while (ReadMessage(out byte type, out byte status, out byte[] payload))
                {
                    if (!conn.Owner.Handle(this, type, status, payload))
                    {
                        conn.Close();
                        return;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { conn.Close(); }
            catch (Exception e)
            {
                Log.Write("#" + conn.Id + " MARS session " + Sid + " failed: " + e);
                conn.Close();
            }
        }

        // ---------------------------------------------------------------- reader thread

        public void OnWindow(uint window)
        {
            lock (sync)
            {
                if (window != peerWindow)
                {
                    peerWindow = window;
                    Monitor.PulseAll(sync);
                }
            }
        }

        public void OnData(uint seq, uint window, byte[] data)
        {
            lock (sync) recvSeq = seq;
            OnWindow(window);
            partial.Write(data, 0, data.Length);
            TakePackets();
            lock (sync)
            {
                // widen the client's window before it runs out (a long request, or one packet after another)
                if (!closed && (int)(advertised - recvSeq) <= (int)(Smp.ReceiveWindow / 2))
                {
                    advertised = recvSeq + Smp.ReceiveWindow;
                    conn.Enqueue(Smp.Header(Smp.Ack, Sid, 0, sendSeq, advertised));
                }
            }
        }

        /// <summary>Complete TDS packets out of the bytes received; a message ends with an EOM packet.</summary>
        void TakePackets()
        {
            var buf = partial.GetBuffer();
            int n = (int)partial.Length, at = 0;
            while (n - at >= 8)
            {
                int len = (buf[at + 2] << 8) | buf[at + 3];
                if (len < 8) throw new InvalidDataException("bad TDS packet length " + len + " in MARS session " + Sid);
                if (n - at < len) break;
                if (message == null)
                {
                    message = new MemoryStream();
                    messageType = buf[at];
                    messageStatus = buf[at + 1];
                }
                message.Write(buf, at + 8, len - 8);
                bool eom = (buf[at + 1] & Tds.StatusEom) != 0;
                at += len;
                if (eom)
                {
                    try { inbox.Add((messageType, messageStatus, message.ToArray())); }
                    catch (InvalidOperationException) { }   // closed
                    message = null;
                }
            }
            if (at > 0)
            {
                int rest = n - at;
                if (rest > 0) Buffer.BlockCopy(buf, at, buf, 0, rest);
                partial.SetLength(rest);
            }
        }

        /// <summary>The client closed the session: answer FIN, send nothing more on it.</summary>
        public void OnFin()
        {
            lock (sync)
            {
                if (closed) return;
                closed = true;
                conn.Enqueue(Smp.Header(Smp.Fin, Sid, 0, sendSeq, advertised));
                Monitor.PulseAll(sync);
            }
            inbox.CompleteAdding();
        }

        /// <summary>The connection ends.</summary>
        public void Abort()
        {
            lock (sync)
            {
                closed = true;
                Monitor.PulseAll(sync);
            }
            try { inbox.CompleteAdding(); } catch (ObjectDisposedException) { }
        }

        // ---------------------------------------------------------------- session thread (ITdsChannel)

        public bool ReadMessage(out byte type, out byte firstStatus, out byte[] payload)
        {
            type = 0;
            firstStatus = 0;
            payload = null;
            try
            {
                var m = inbox.Take();
                lock (sync)
                {
                    if (closed) return false;
                }
                (type, firstStatus, payload) = m;
                return true;
            }
            catch (InvalidOperationException) { return false; }    // completed: FIN or the connection ended
        }

        public void Send(byte type, byte[] payload)
        {
            foreach (var p in TdsPackets.Split(type, payload, conn.PacketSize, conn.Spid, ref packetId))
            {
                lock (sync)
                {
                    // wait for the client's window (it grows as the client reads this session's packets)
                    while (!closed && Smp.After(sendSeq + 1, peerWindow)) Monitor.Wait(sync);
                    if (closed) return;     // after FIN nothing more may go out on this SID
                    sendSeq++;
                    advertised = recvSeq + Smp.ReceiveWindow;
                    var packet = Smp.Header(Smp.Data, Sid, p.Length, sendSeq, advertised);
                    Buffer.BlockCopy(p, 0, packet, Smp.HeaderLength, p.Length);
                    conn.Enqueue(packet);
                }
            }
        }
    }
}
