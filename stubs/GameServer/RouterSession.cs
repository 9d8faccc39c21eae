// Stand-in for the game server (not rebuilt): one client's router connection (handshake, then Table frames).
using System;
using System.Net.Sockets;
using DataFormat;

namespace GameServer
{
    /// <summary>
    /// Speaks the router side of ClientAssistant's protocol: a 102-byte question, a 26-byte answer
    /// (0x04 then 25 bytes; the client's DES key is a redacted placeholder, so the bytes are
    /// accepted as they come), then frames of a 3-byte big-endian length and a Table body, packed
    /// and unpacked by the game's own DataFormat.Table.
    /// </summary>
    public class RouterSession
    {
        private const int QuestionLength = 102;
        private const int AnswerLength = 26;
        private const int MaxPackageLength = 1048576;

        private static readonly Random sRandom = new Random();

        private readonly StandInServer mServer;
        private readonly Socket mSocket;

        public RouterSession(StandInServer server, Socket socket)
        {
            mServer = server;
            mSocket = socket;
        }

        public void Close()
        {
            try
            {
                mSocket.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Run()
        {
            try
            {
                if (!Handshake())
                {
                    mServer.Write("router: handshake refused");
                    return;
                }
                byte[] head = new byte[3];
                while (ReadExactly(head, 3))
                {
                    int length = head[0] * 65536 + head[1] * 256 + head[2];
                    if (length <= 0 || length > MaxPackageLength)
                    {
                        mServer.Write("router: bad frame length " + length);
                        return;
                    }
                    byte[] body = new byte[length];
                    if (!ReadExactly(body, length))
                    {
                        return;
                    }
                    Table request = Table.CreateTable(body);
                    if (request == null)
                    {
                        continue;
                    }
                    if (!Serve(request))
                    {
                        return;
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                Close();
                mServer.Forget(this);
            }
        }

        /// <summary>
        /// Byte 0 of the question is the Ask signal and byte 1 picks which bytes the client skips;
        /// the rest is random. The answer must start with the Ans signal (4).
        /// </summary>
        private bool Handshake()
        {
            byte[] question = new byte[QuestionLength];
            lock (sRandom)
            {
                sRandom.NextBytes(question);
            }
            question[0] = (byte)DataSignal.Ask;
            Send(question);
            byte[] answer = new byte[AnswerLength];
            // The client's send thread does not wait for the handshake: on loopback the connection is
            // up before that thread runs, so a request it queued can reach the wire before the answer.
            // Such a frame (its length's high byte is never the Ans signal) is skipped: the client sends
            // a request that waits for its reply again once connected (ClientAssistant.StartLocalWork).
            while (ReadExactly(answer, 0, 1) && answer[0] != (byte)DataSignal.Ans)
            {
                int length = ReadExactly(answer, 1, 2) ? answer[0] * 65536 + answer[1] * 256 + answer[2] : 0;
                if (length <= 0 || length > MaxPackageLength || !ReadExactly(new byte[length], 0, length))
                {
                    return false;
                }
            }
            return answer[0] == (byte)DataSignal.Ans && ReadExactly(answer, 1, AnswerLength - 1);
        }

        /// <summary>
        /// HeartBeat gets HeartAck. A request that waits for an answer (NormalWithReturn) gets the
        /// handler's reply under the same FuncId; a Normal request is applied without a reply.
        /// Returns false when the client says it is closing.
        /// </summary>
        private bool Serve(Table request)
        {
            mServer.Record(request);
            switch (request.Signal)
            {
                case DataSignal.HeartBeat:
                    Send(new Table().QuickSet(DataSignal.HeartAck, 0).Pack());
                    return true;
                case DataSignal.IAmClosing:
                    return false;
                case DataSignal.NormalWithReturn:
                    {
                        Table reply = mServer.Handlers.Handle(mServer, request);
                        reply.FuncId = request.FuncId;
                        mServer.Write("-> " + reply.FuncId + " " + reply.Signal + " " + reply.ToString().Trim());
                        Send(reply.Pack());
                        return true;
                    }
                case DataSignal.Normal:
                    mServer.Handlers.Handle(mServer, request);
                    return true;
                default:
                    return true;
            }
        }

        private void Send(byte[] data)
        {
            int sent = 0;
            while (sent < data.Length)
            {
                sent += mSocket.Send(data, sent, data.Length - sent, SocketFlags.None);
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            return ReadExactly(buffer, 0, count);
        }

        private bool ReadExactly(byte[] buffer, int offset, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = mSocket.Receive(buffer, offset + read, count - read, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
