/*
 * Reads and writes the tool's files: the vote result text, per-server player lists in the "bin"
 * folder, and one binary response file per day. The binary reader walks every day from the start
 * date to the end date. It deserializes each existing file through a binder that admits only the
 * response types, and appends the result to MainWindow's shared response list, which it clears
 * first. Player files are read from server 1 up to 15, and reading stops at the first missing
 * number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace DorbeZa {
    class ACC_save_load_File {
        public static List<ACC_Server> ACC_Server_ = new List<ACC_Server>();
        private string pathBin = "bin";
        public static List<ACC_Player> PlayerListSteamID = new List<ACC_Player>();
        public static List<ACC_Player> PlayerListcomparison = new List<ACC_Player>();
        public DateTime Time = DateTime.Today;
        public DateTime TimeTest = DateTime.Today;
        
        /// <summary>
        /// Overwrites Voting.txt in the working directory with the given line, creating it first if
        /// absent; returns 0 on success and 1 on any exception.
        /// </summary>
        public int _save_Voting_Txt(string LinetoSave) {
            try {
               
                if (File.Exists("Voting.txt")) {
                    File.WriteAllText("Voting.txt", LinetoSave);
                } else {
                    
                    System.IO.File.Create("Voting.txt").Dispose();
                    System.IO.File.WriteAllText("Voting.txt", LinetoSave);
                }                
                return 0;
            } catch {
                return 1;
            }
        }
        public List<ACC_Player> _read_Player_Txt() {
            string pathname = "bin";
            List<ACC_Player> ListMash = new List<ACC_Player>();
            // Numbers must be contiguous: if the file for server 3 is missing, files 4 to 15 are
            // never read even when present.
            for (int T = 1; T <= 15; T++) {
                List<ACC_Player> ListT = new List<ACC_Player>();
                if (File.Exists(pathname + "/" + "ServNr " + T + " Player.txt")) {
                    string[] allLines = File.ReadAllLines(pathname + "/" + "ServNr " + T + " Player.txt");
                    foreach (string line in allLines) {
                        // Each line needs at least 14 fields separated by "::~::". Fewer fields,
                        // or a non-numeric server number, play time or skip count, throws, and
                        // nothing in this method catches it.
                        string[] linePlayer = line.Split(new[] { "::~::" }, StringSplitOptions.None);
                        ListT.Add(new ACC_Player {
                            ServerNr = int.Parse(linePlayer[0]),
                            SteamID = linePlayer[1],
                            SteamName = linePlayer[2],
                            PlayerID = linePlayer[3],
                            PlayerName = linePlayer[4],
                            PlayerLvl = linePlayer[5],
                            TribeID = linePlayer[6],
                            TribeName = linePlayer[7],
                            DateFirst = linePlayer[8],
                            DateLast = linePlayer[9],
                            playestime = decimal.Parse(linePlayer[10]),
                            SkipCount = int.Parse(linePlayer[11]),
                            Avatarlink = linePlayer[12],
                            Profillink = linePlayer[13]
                        });
                    }
                    ListMash.AddRange(ListT);
                } else {
                    return ListMash;
                }
            }
            return ListMash;
        }
        public void _save_All_Lines_Binar(List<ACC_V_PutResponse> ACC_V_response) {
            Directory.CreateDirectory(pathBin);
            // The name comes from Time, which is the date when this object was created, so later
            // saves go to that day's file; FileMode.Create replaces any existing file.
            using (Stream stream = File.Open(pathBin + "/" + Time.ToString("yyyy-MM-dd") + ".bin", FileMode.Create)) {
                new BinaryFormatter().Serialize(stream, ACC_V_response);
            }
        }
        public int _read_All_Lines_Binar(DateTime StartDate, DateTime EndDate) {

            // The clear runs before the try, so a failure part way through leaves the days already
            // appended in the list.
            MainWindow.ACC_Response_List.Clear();
            try {
                Directory.CreateDirectory(pathBin);
                TimeSpan diffResult = EndDate - StartDate;
                // Both ends are included: equal start and end dates give diffResult.Days 0 and one
                // pass, while an end before the start gives a negative count and no pass.
                for (int i = 0; i <= diffResult.Days; i++) {
                    string subpathBin = StartDate.AddDays(i).ToString("yyyy-MM-dd")+".bin";
                    Console.WriteLine(subpathBin+"\r");
                    if (File.Exists(pathBin + "/" + subpathBin)) {
                        using (Stream stream = File.Open(pathBin + "/" + subpathBin, FileMode.Open)) {
                            var FileDS = new BinaryFormatter();
                            // Without this binder, any type named in the stream could be created;
                            // with it, a foreign type aborts the read and the method returns 1.
                            FileDS.Binder = new ACC_Response_Binder();
                            var readList = (List<ACC_V_PutResponse>)FileDS.Deserialize(stream);
                            MainWindow.ACC_Response_List.AddRange(readList);                            
                        }
                    }
                }
                return 0;
            } catch {
                return 1;
            }
        }
    }

    /// <summary>
    /// Admits only a single response, a list of responses or an array of responses; any other type
    /// name in the stream raises SerializationException.
    /// </summary>
    class ACC_Response_Binder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            // With throwOnError false, an unknown name gives null, which matches none of the
            // allowed types and so ends in the exception.
            Type found = Type.GetType(typeName + ", " + assemblyName, false);
            if (found == typeof(ACC_V_PutResponse) || found == typeof(List<ACC_V_PutResponse>) || found == typeof(ACC_V_PutResponse[])) {
                return found;
            }
            throw new SerializationException("Type not allowed: " + typeName);
        }
    }

}
