// Stand-in for the remote-control add-in on a Media Center PC, which 009 TouchRC drives and this
// machine does not have. It listens on loopback, logs each command it takes, keeps what it was
// told (screen, volume, the video started, play/pause, position) and answers the status and
// mediametadata queries from that state. Framing: see TouchRC.Logic.AsynchronousClient.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ControllerStandIn
{
    public class ControllerServer
    {
        readonly object m_Lock = new object();
        readonly TimeSpan m_VideoLength;
        TcpListener m_Control, m_Status;

        string m_Screen = "Start";
        int m_Volume = 25;
        bool m_Muted;
        string m_MediaName;
        bool m_Playing;
        double m_Position;
        DateTime m_PositionTime;

        /// <summary>
        /// The PC's media files are not here, so every video started is taken to be videoLength
        /// long.
        /// </summary>
        public ControllerServer(TimeSpan videoLength)
        {
            m_VideoLength = videoLength;
        }

        public int ControlPort { get { return ((IPEndPoint)m_Control.LocalEndpoint).Port; } }
        public int StatusPort { get { return ((IPEndPoint)m_Status.LocalEndpoint).Port; } }

        /// <summary>
        /// Port 0 takes a free port; the ports taken are then in ControlPort and StatusPort.
        /// </summary>
        public void Start(int controlPort, int statusPort)
        {
            // Both listeners bind to loopback, so only clients on this machine can connect,
            // whereas the add-in on a Media Center PC is reached over the network by the device
            // that remote-controls it.
            m_Control = new TcpListener(IPAddress.Loopback, controlPort);
            m_Status = new TcpListener(IPAddress.Loopback, statusPort);
            m_Control.Start();
            m_Status.Start();
            StartAccepting(m_Control, HandleCommand);
            StartAccepting(m_Status, HandleStatus);
        }

        public void Stop()
        {
            m_Control.Stop();
            m_Status.Stop();
        }

        void StartAccepting(TcpListener listener, Action<TcpClient> handler)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => { using (client) handler(client); });
                    }
                }
                catch (SocketException) { /* stopped */ }
                catch (ObjectDisposedException) { /* stopped */ }
            });
            t.IsBackground = true;
            t.Start();
        }

        void HandleCommand(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            string command = new StreamReader(stream, Encoding.UTF8).ReadLine() ?? string.Empty;
            Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, command);
            byte[] reply = Encoding.UTF8.GetBytes(Execute(command));
            stream.Write(reply, 0, reply.Length);
        }

        /// <summary>
        /// Waits a second, then sends the current status as one block; the client's polling is
        /// paced by it.
        /// </summary>
        void HandleStatus(TcpClient client)
        {
            Thread.Sleep(1000);
            byte[] block = Encoding.UTF8.GetBytes(Status());
            client.GetStream().Write(block, 0, block.Length);
        }

        public string Execute(string command)
        {
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string argument = space < 0 ? string.Empty : command.Substring(space + 1);
            lock (m_Lock)
            {
                UpdatePosition();
                switch (verb)
                {
                    case "volume":
                        if (argument == "Up") m_Volume = Math.Min(50, m_Volume + 1);
                        else if (argument == "Down") m_Volume = Math.Max(0, m_Volume - 1);
                        else if (argument == "Mute") m_Muted = true;
                        else if (argument == "UnMute") m_Muted = false;
                        else return "ERROR unknown volume option\r\n";
                        break;
                    case "goto":
                        // Only the screen name is stored and printed in the log line below;
                        // nothing on screen changes, whereas the add-in switches Media Center to
                        // the named screen.
                        m_Screen = argument;
                        break;
                    case "button-play":
                        m_Playing = m_MediaName != null;
                        break;
                    case "button-pause":
                        m_Playing = false;
                        break;
                    case "button-stop":
                        m_MediaName = null;
                        m_Playing = false;
                        m_Position = 0;
                        break;
                    case "button-skipback":
                        m_Position = 0;
                        break;
                    case "position":
                        double seconds;
                        if (!double.TryParse(argument, out seconds)) return "ERROR bad position\r\n";
                        m_Position = Math.Max(0, Math.Min(seconds, m_VideoLength.TotalSeconds));
                        break;
                    case "play-video":
                        // A PC path: the name is what follows the last backslash, less its
                        // extension.
                        string file = argument.Substring(argument.LastIndexOfAny(new[] { '\\', '/' }) + 1);
                        int dot = file.LastIndexOf('.');
                        m_MediaName = dot > 0 ? file.Substring(0, dot) : file;
                        m_Position = 0;
                        // Nothing is played: the video only counts as playing from position 0
                        // against the wall clock, whereas the add-in starts playback on the PC.
                        m_Playing = true;
                        m_Screen = "NowPlaying";
                        break;
                    case "mediametadata":
                        if (m_MediaName == null) return "Duration=0\r\n";
                        return string.Format("Title={0}\r\nDuration={1}\r\nDirector=\r\nChapterTitle=\r\nReleaseDate=\r\n",
                                             m_MediaName, m_VideoLength);
                    default:
                        // Any other button- verb answers OK without changing any state, whereas
                        // the add-in passes the button press on to Media Center.
                        if (!verb.StartsWith("button-")) return "ERROR unknown command\r\n";
                        break;
                }
                Console.WriteLine("  screen {0}, volume {1}{2}, {3}", m_Screen, m_Volume, m_Muted ? " (muted)" : "",
                                  m_MediaName == null ? "nothing playing" :
                                  string.Format("{0} {1} at {2:0}s", m_Playing ? "playing" : "paused", m_MediaName, m_Position));
                return "OK\r\n";
            }
        }

        public string Status()
        {
            lock (m_Lock)
            {
                UpdatePosition();
                if (m_MediaName == null)
                    return "MediaName=\r\nPlay=False\r\n";
                return string.Format("MediaName={0}\r\nMediaTime={1}\r\nTrackTime={2}\r\nPlay={3}\r\nStreamingContentVideo=True\r\n",
                                     m_MediaName, m_VideoLength, TimeSpan.FromSeconds((int)m_Position), m_Playing);
            }
        }

        /// <summary>
        /// A playing video moves on with the clock and stops at its end.
        /// </summary>
        void UpdatePosition()
        {
            DateTime now = DateTime.Now;
            if (m_Playing)
            {
                m_Position += (now - m_PositionTime).TotalSeconds;
                if (m_Position >= m_VideoLength.TotalSeconds)
                {
                    m_Position = m_VideoLength.TotalSeconds;
                    m_Playing = false;
                }
            }
            m_PositionTime = now;
        }
    }
}
