/*
 * Tests for the file save and load class: reading players from numbered per-server text files,
 * writing the voting text, writing a daily binary file of chat responses, and the binder that
 * limits what that binary file may deserialize to. xUnit makes a new instance for each test, so
 * the constructor moves into a fresh temporary folder and Dispose moves back and deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DorbeZa;
using Xunit;

namespace LorbeNor.Tests {
    /// <summary>
    /// The files are read and written relative to the working directory, so each test runs in a
    /// new temporary folder.
    /// </summary>
    public class ACC_save_load_FileTests : IDisposable {
        readonly string oldDirectory = Directory.GetCurrentDirectory();
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly ACC_save_load_File ACC_file = new ACC_save_load_File();

        public ACC_save_load_FileTests() {
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
        }

        /// <summary>
        /// The old directory is restored before the delete, so the folder is no longer the current
        /// directory when it is removed.
        /// </summary>
        public void Dispose() {
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds one player line with fourteen fields joined by "::~::", in the column order the
        /// reader maps; for server 2 and "Cid" the SteamID is "76562" and the player name "CidIG".
        /// </summary>
        static string Row(int ServNr, string SteamName) {
            return string.Join("::~::", ServNr, "7656" + ServNr, SteamName, "11", SteamName + "IG", "42", "5", "Tribe", "2026-01-01", "2026-02-01", "125", "3", "avatar", "profil");
        }

        [Fact]
        public void ReadPlayerTxt_ReadsServersInOrderUntilTheFirstMissingNumber() {
            Directory.CreateDirectory("bin");
            File.WriteAllLines("bin/ServNr 1 Player.txt", new[] { Row(1, "Bob"), Row(1, "Ann") });
            File.WriteAllLines("bin/ServNr 2 Player.txt", new[] { Row(2, "Cid") });
            // There is no server 3 file, so Dan on server 4 must not be read.
            File.WriteAllLines("bin/ServNr 4 Player.txt", new[] { Row(4, "Dan") });

            List<ACC_Player> players = ACC_file._read_Player_Txt();

            // Lines keep their file order (Bob before Ann); they are not sorted by name.
            Assert.Equal(new[] { "Bob", "Ann", "Cid" }, players.ConvertAll(x => x.SteamName));
            ACC_Player cid = players[2];
            Assert.Equal(2, cid.ServerNr);
            Assert.Equal("76562", cid.SteamID);
            Assert.Equal("11", cid.PlayerID);
            Assert.Equal("CidIG", cid.PlayerName);
            Assert.Equal("42", cid.PlayerLvl);
            Assert.Equal("5", cid.TribeID);
            Assert.Equal("Tribe", cid.TribeName);
            Assert.Equal("2026-01-01", cid.DateFirst);
            Assert.Equal("2026-02-01", cid.DateLast);
            // Playtime is parsed as a decimal and the skip count as an integer.
            Assert.Equal(125m, cid.playestime);
            Assert.Equal(3, cid.SkipCount);
            Assert.Equal("avatar", cid.Avatarlink);
            Assert.Equal("profil", cid.Profillink);
        }

        [Fact]
        public void SaveVotingTxt_WritesAndReplacesVotingTxt() {
            // A result of 0 means the write succeeded.
            Assert.Equal(0, ACC_file._save_Voting_Txt("Voting: A: 2 | B: 1"));
            Assert.Equal(0, ACC_file._save_Voting_Txt("Voting: A: 3 | B: 1"));

            // Only the second text remains, so a later save overwrites the file rather than
            // appending.
            Assert.Equal("Voting: A: 3 | B: 1", File.ReadAllText("Voting.txt"));
        }

        [Fact]
        public void SaveAllLinesBinar_WritesTodaysFileThatTheReaderBinderAccepts() {
            ACC_file._save_All_Lines_Binar(new List<ACC_V_PutResponse> {
                new ACC_V_PutResponse(1, 2, "Island", "Chat", "red", "x:: Bob (Bobby): A", "", "", "", ""),
                new ACC_V_PutResponse(3, 1, "Center", "Chat", "blue", "x:: Ann (Anna): B", "", "", "", "")
            });

            // The expected name is built from the instance's Time formatted as yyyy-MM-dd, inside
            // the bin folder.
            using (Stream stream = File.OpenRead("bin/" + ACC_file.Time.ToString("yyyy-MM-dd") + ".bin")) {
                var lines = (List<ACC_V_PutResponse>)new BinaryFormatter { Binder = new ACC_Response_Binder() }.Deserialize(stream);
                Assert.Equal(new[] { "x:: Bob (Bobby): A", "x:: Ann (Anna): B" }, lines.ConvertAll(x => x.Zeile));
                // The first constructor argument is stored as SerNr and the third as ServerName.
                Assert.Equal(3, lines[1].SerNr);
                Assert.Equal("Center", lines[1].ServerName);
            }
        }

        [Fact]
        public void ResponseBinder_RefusesOtherTypes() {
            var stream = new MemoryStream();
            // A type the binder does not accept, written without a binder.
            new BinaryFormatter().Serialize(stream, new List<string> { "x" });
            // Rewind so the read starts at the beginning of the serialized data.
            stream.Position = 0;

            Assert.Throws<SerializationException>(() => new BinaryFormatter { Binder = new ACC_Response_Binder() }.Deserialize(stream));
        }
    }
}
