/*
 * Carries one logged server response line. It is marked Serializable so lists of it can be written
 * to and read from daily binary files, and the tally fills Steamname, IGName, Voting and SteamID
 * from the chat text.
 */
using System;

namespace DorbeZa {
    [Serializable]
    public class ACC_V_PutResponse {
        public int SerNr;
        public int Group;
        public string ServerName;
        public string Typ;
        public string Color;
        public string Steamname;
        public string IGName;
        public string SteamID;
        public string Voting;
        public string Zeile;

        /// <summary>
        /// The argument order differs from the field order: Zeile_ is sixth and SteamID_ is last.
        /// </summary>
        public ACC_V_PutResponse(int ServNr_, int Group_, string ServerName_, string Typ_, string Color_, string Zeile_,string steamname_,string IGName_,string Voting_,string SteamID_) {
            SerNr = ServNr_;
            Group = Group_;
            ServerName = ServerName_;
            Typ = Typ_;
            Color = Color_;
            Steamname = steamname_;
            IGName = IGName_;
            Voting = Voting_;
            SteamID = SteamID_;
            Zeile = Zeile_;
        }
    }

     
}
