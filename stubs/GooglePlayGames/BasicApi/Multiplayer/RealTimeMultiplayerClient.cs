// Stand-in for Play Games' real-time multiplayer: pairs two copies of the game over loopback TCP.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Pairs two copies of the game on this machine over 127.0.0.1, port PLAYGAMES_ROOM_PORT
    /// (default 27350): the copy that waited is "p1", the one that joined "p2". Listener calls are
    /// queued and made from the player loop, on the main thread.
    /// </summary>
    public class RealTimeMultiplayerClient
    {
        const int DefaultPort = 27350;
        const int MaxFrame = 16 << 20;
        readonly PlayGamesPlatform platform;
        readonly ConcurrentQueue<(int room, Action call)> events = new ConcurrentQueue<(int, Action)>();
        readonly object gate = new object();
        int room;                 // bumped by each search and each leave; older rooms' events are dropped
        TcpListener waiting;
        NetworkStream stream;
        RealTimeMultiplayerListener listener;
        Participant self;
        Participant peer;
        GameObject dispatcherObject;

        internal RealTimeMultiplayerClient(PlayGamesPlatform platform) => this.platform = platform;

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            LeaveRoom();
            if (dispatcherObject == null || !PlayerLoop.Roots.Contains(dispatcherObject))
            {
                dispatcherObject = new GameObject("PlayGamesRealTime");
                dispatcherObject.AddComponent<RealTimeDispatcher>().client = this;
            }
            this.listener = listener;
            int id;
            lock (gate) id = ++room;
            string name = platform.localUser.userName ?? "";
            new Thread(() => Search(id, name)) { IsBackground = true, Name = "PlayGamesRealTime" }.Start();
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            NetworkStream s;
            lock (gate) s = stream;
            try
            {
                s?.Write(Frame(data ?? Array.Empty<byte>()));
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The peer is gone; its leaving is reported by the receiving thread.
            }
        }

        public void LeaveRoom()
        {
            lock (gate)
            {
                room++;
                waiting?.Stop();
                waiting = null;
                try
                {
                    stream?.Socket.Shutdown(SocketShutdown.Send);   // the peer reads the end, then closes
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
                stream = null;
            }
            listener = null;
            self = peer = null;
        }

        public List<Participant> GetConnectedParticipants() =>
            new[] { self, peer }.Where(p => p != null).OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();

        public Participant GetSelf() => self;

        internal void Close()
        {
            LeaveRoom();
            if (dispatcherObject != null) UnityEngine.Object.Destroy(dispatcherObject);
            dispatcherObject = null;
        }

        /// <summary>Called by RealTimeDispatcher.Update: hands the queued events to the listener.</summary>
        internal void Dispatch()
        {
            while (events.TryDequeue(out var e))
            {
                if (e.room == room && listener != null) PlayerLoop.Guard(e.call);
            }
        }

        void Post(int id, Action call) => events.Enqueue((id, call));

        bool IsCurrent(int id)
        {
            lock (gate) return id == room;
        }

        /// <summary>Connects to a waiting copy, or waits for one; runs on its own thread.</summary>
        void Search(int id, string name)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("PLAYGAMES_ROOM_PORT"), out int p) && p > 0 && p < 65536 ? p : DefaultPort;
            while (IsCurrent(id))
            {
                Socket socket = null;
                try
                {
                    socket = TryConnect(port);
                    bool waited = socket == null;
                    socket ??= Wait(id, port);   // throws if another copy has just begun to wait
                    Run(id, socket, waited, name);
                    return;
                }
                catch (Exception)
                {
                    socket?.Dispose();           // left, or the pairing failed: try again
                    Thread.Sleep(50);
                }
            }
        }

        static Socket TryConnect(int port)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(IPAddress.Loopback, port);
                return socket;
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionRefused)
            {
                socket.Dispose();
                return null;
            }
        }

        Socket Wait(int id, int port)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start(1);
            lock (gate)
            {
                if (id != room)
                {
                    l.Stop();
                    throw new OperationCanceledException();
                }
                waiting = l;
            }
            try
            {
                return l.AcceptSocket();
            }
            finally
            {
                lock (gate)
                {
                    if (waiting == l) waiting = null;
                }
                l.Stop();   // paired: a third copy can now wait for its own peer
            }
        }

        /// <summary>Exchanges names, reports the room, then reads the peer's frames until it goes.</summary>
        void Run(int id, Socket socket, bool waited, string name)
        {
            socket.NoDelay = true;
            var s = new NetworkStream(socket, true);
            socket.ReceiveTimeout = 5000;
            s.Write(Frame(Encoding.UTF8.GetBytes(name)));
            string otherName = Encoding.UTF8.GetString(ReadFrame(s));
            socket.ReceiveTimeout = 0;
            var me = new Participant(waited ? "p1" : "p2", name);
            var other = new Participant(waited ? "p2" : "p1", otherName);
            lock (gate)
            {
                if (id != room) throw new OperationCanceledException();
                stream = s;
            }
            Post(id, () =>
            {
                self = me;
                peer = other;
                listener.OnRoomConnected(true);
            });
            try
            {
                while (true)
                {
                    byte[] data = ReadFrame(s);
                    Post(id, () => listener.OnRealTimeMessageReceived(true, other.ParticipantId, data));
                }
            }
            catch (Exception)
            {
                // The peer left, closed or crashed (or this side left and the peer closed).
            }
            lock (gate)
            {
                if (stream == s) stream = null;
            }
            s.Dispose();
            Post(id, () =>
            {
                peer = null;
                listener.OnParticipantLeft(other);
            });
        }

        static byte[] Frame(byte[] data)
        {
            var frame = new byte[4 + data.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, data.Length);
            data.CopyTo(frame, 4);
            return frame;
        }

        static byte[] ReadFrame(Stream s)
        {
            var head = new byte[4];
            s.ReadExactly(head);
            int length = BinaryPrimitives.ReadInt32LittleEndian(head);
            if (length < 0 || length > MaxFrame) throw new InvalidDataException("Bad frame length " + length);
            var data = new byte[length];
            s.ReadExactly(data);
            return data;
        }
    }
}
