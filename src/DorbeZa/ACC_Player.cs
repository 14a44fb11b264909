/*
 * Holds one player record from a per-server player text file. The file reader fills all fourteen
 * properties by position, and the vote tally matches chat lines to these records by SteamName to
 * take their SteamID.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace DorbeZa {
    public class ACC_Player {
        public int ServerNr { get; set; }
        public string SteamID { get; set; }
        public string SteamName { get; set; }
        public string PlayerID   { get; set; }
        public string PlayerName { get; set; }
        public string PlayerLvl  { get; set; }
        public string TribeID { get; set; }
        public string TribeName { get; set; }
        public string DateFirst { get; set; }
        public string DateLast { get; set; }
        /// <summary>
        /// Parsed with decimal.Parse, so a non-numeric field in the file throws during reading.
        /// </summary>
        public decimal playestime { get; set; }
        public int SkipCount { get; set; }
        public string Avatarlink { get; set; }
        public string Profillink { get; set; }

    }
}
