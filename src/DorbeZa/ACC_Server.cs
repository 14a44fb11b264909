/*
 * Describes one game server entry. The constructor sets the number, name, group, address, port,
 * password, chat name and color once, and starts the status counters at zero. Instances are kept
 * in the file loader's shared static server list.
 */
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Threading;

namespace DorbeZa {
    class ACC_Server {
       
        public int Nr { get; set; }
        public string ServerName { get; set; }
        public int Group { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string Passwort { get; set; }
        public string ChatName { get; set; }
        public string Color { get; set; }
        public int PlayerCount { get; set; }
        public int Tick { get; set; }
        public int ErrorTime { get; set; }

        public int ErrorCode { get; set; }
        public bool authorized { get; set; }
        /// <summary>
        /// Each server gets its own DispatcherTimer with the instance, and the constructor does not
        /// start it.
        /// </summary>
        public DispatcherTimer Timer = new DispatcherTimer();
        private bool isConnected;
        private bool authenticated;
        public ACC_Server(int Nr_, string ServerName_, int Group_, string IP_, int Port_, string Password_, string ChatName_, string Color_) {
            Nr = Nr_;
            ServerName = ServerName_;
            Group = Group_;
            IP = IP_;
            Port = Port_;
            Passwort = Password_;
            ChatName = ChatName_;
            Color = Color_;
            // Tick starts at twice the server number, so server 3 begins with Tick 6 and server 0
            // with 0.
            Tick = Nr + Nr;
            ErrorTime = 0;
            ErrorCode = 0;
            authorized = true;
            PlayerCount = 0;
        }
       
    }
}
