// Stand-in for UnityEngine.Networking (Unity UNET): NetworkClient sends messages over TCP as [ushort size][short msgType][payload]; NetworkWriter/NetworkReader write and read strings as [ushort byte count][UTF-8].
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write((ushort)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Write(ushort value)
        {
            stream.WriteByte((byte)value);
            stream.WriteByte((byte)(value >> 8));
        }

        public void Write(short value)
        {
            Write((ushort)value);
        }

        public void Write(byte[] buffer, int count)
        {
            stream.Write(buffer, 0, count);
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }
    }

    public class NetworkReader
    {
        /// <summary>
        /// Unity's NetworkReader receives this buffer through a public constructor; this stub
        /// declares none, so buffer stays null.
        /// </summary>
        private readonly byte[] buffer;
        private int position;

        private ushort ReadUInt16()
        {
            ushort value = (ushort)(buffer[position] | (buffer[position + 1] << 8));
            position += 2;
            return value;
        }

        public string ReadString()
        {
            int count = ReadUInt16();
            string value = Encoding.UTF8.GetString(buffer, position, count);
            position += count;
            return value;
        }
    }

    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
        }

        public virtual void Deserialize(NetworkReader reader)
        {
        }
    }

    public class NetworkClient
    {
        private TcpClient tcp;
        private volatile bool connected;

        public bool isConnected
        {
            get { return connected; }
        }

        public void Connect(string serverIp, int serverPort)
        {
            // Unity's NetworkClient connects through UNET's UDP-based transport with its own
            // handshake; this stub opens a plain TCP socket and writes packets straight onto its
            // stream.
            tcp = new TcpClient();
            TcpClient current = tcp;
            current.ConnectAsync(serverIp, serverPort).ContinueWith((Task task) =>
            {
                connected = task.Exception == null && !task.IsCanceled && current.Connected;
            });
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (!connected)
                return false;
            NetworkWriter payload = new NetworkWriter();
            msg.Serialize(payload);
            byte[] body = payload.ToArray();
            NetworkWriter packet = new NetworkWriter();
            packet.Write((ushort)body.Length);
            packet.Write(msgType);
            packet.Write(body, body.Length);
            byte[] bytes = packet.ToArray();
            try
            {
                tcp.GetStream().Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception)
            {
                connected = false;
                return false;
            }
        }
    }
}
