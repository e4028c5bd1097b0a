using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TouchRC.Classes;
using TouchRC.Logging;

namespace TouchRC.Logic
{
    /// <summary>
    /// Talks to the controller on the chosen PC over TCP, one connection per exchange. A command
    /// is one line ended by "\r\n" sent to DnsAddress:RemotePort, and the reply is all the PC
    /// writes until it closes. A connection to DnsAddress:ListeningPort gets the next status
    /// block, sent when the PC has one (at most once a second), then closed.
    /// </summary>
    public static class AsynchronousClient
    {
        /// <summary>
        /// One shared target; each call reads it once, so a later Init only affects later calls.
        /// </summary>
        private static ComputerListBoxItem m_Target;

        public static void Init(ComputerListBoxItem computer)
        {
            m_Target = computer;
        }

        /// <summary>
        /// Failures are logged and give an empty reply, so callers on worker threads never see
        /// them.
        /// </summary>
        public static string OpenAndSendRequest(string request)
        {
            ComputerListBoxItem target = m_Target;
            try
            {
                return Exchange(target.DnsAddress, target.RemotePort, request + "\r\n");
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error sending '{0}': {1}", request, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Blocks until the PC sends a status block. A failure waits a second before it is
        /// thrown, so a polling caller does not spin while the PC is away.
        /// </summary>
        public static string OpenAndReceive()
        {
            ComputerListBoxItem target = m_Target;
            try
            {
                return Exchange(target.DnsAddress, target.ListeningPort, null);
            }
            catch
            {
                Thread.Sleep(1000);
                throw;
            }
        }

        private static string Exchange(string address, int port, string request)
        {
            using (TcpClient client = new TcpClient(address, port))
            {
                NetworkStream stream = client.GetStream();
                if (request != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(request);
                    stream.Write(data, 0, data.Length);
                }
                client.Client.Shutdown(SocketShutdown.Send);
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
