/*
 * Runs a repeating vote count over stored chat responses. Start disables the inputs and starts the
 * timer, which ticks almost at once and then every five minutes. Each tick reloads the responses
 * for the chosen date range and the player lists, picks chat lines that contain either vote word,
 * and counts one vote per SteamID. A player whose Steam name is not in the lists gets a made-up
 * ID. Results go to the labels, the text box and Voting.txt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;
using LorbeNor.Properties;

namespace DorbeZa {
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// Filled by _read_All_Lines_Binar and reversed in RunQuerry, so entries appended last are
        /// scanned first and become the vote kept per player.
        /// </summary>
        public static List<ACC_V_PutResponse> ACC_Response_List = new List<ACC_V_PutResponse>(); // alle Server Antworten
        public static List<ACC_V_PutResponse> All_Votes = new List<ACC_V_PutResponse>();
        /// <summary>
        /// One entry per SteamID, while All_Votes gets every matching chat line, repeats included.
        /// </summary>
        public static List<ACC_V_PutResponse> FinalVote = new List<ACC_V_PutResponse>();
        /// <summary>
        /// Replaced by the player files on each run, then extended with placeholder players for
        /// unknown Steam names.
        /// </summary>
        public static List<ACC_Player> PlayerListcomparison = new List<ACC_Player> (); 
        ACC_save_load_File ACC_file = new ACC_save_load_File();
        DispatcherTimer AutoValidate_Timer = new DispatcherTimer();
        public MainWindow () {
            InitializeComponent ();
        }

        /// <summary>
        /// Disables the dates, the vote words and both buttons; Stop is enabled again only when a
        /// run finishes.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e) {
            DatePickerStart.IsEnabled = false;
            DatePickerEnd.IsEnabled = false;
            button.IsEnabled = false;
            textBox1.IsEnabled = false;
            textBox2.IsEnabled = false;
            buttonsstop.IsEnabled = false;
            

            AutoValidate_Timer.Start();
        }
        private void button_Click_stop(object sender, RoutedEventArgs e) {
            DatePickerStart.IsEnabled = true;
            DatePickerEnd.IsEnabled = true;
            button.IsEnabled = true;
            textBox1.IsEnabled = true;
            textBox2.IsEnabled = true;
            // Reset to zero so that the next Start ticks at once instead of after five minutes.
            AutoValidate_Timer.Interval = new TimeSpan(0, 0, 0);
            AutoValidate_Timer.Stop();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            DatePickerStart.SelectedDate = DateTime.Now;
            DatePickerEnd.SelectedDate = DateTime.Now;
            AutoValidate_Timer.Tick += Run_timer;
            // A zero interval makes the first tick follow Start immediately.
            AutoValidate_Timer.Interval = new TimeSpan(0, 0, 0);
        }
        public async void Run_timer(object sender, System.EventArgs e) {
            label4.Content = "Running";
            // Set before the await so that the five-minute spacing applies while this run is still
            // busy.
            AutoValidate_Timer.Interval = new TimeSpan(0, 5, 0);
            await RunQuerry();
            
        }
       
        /// <summary>
        /// Returns 1 after a tally and 0 if the log files could not be read; on 0 the error is shown
        /// and the Grid is enabled again, so Stop can end the timer.
        /// </summary>
        public async Task<int> RunQuerry() {
            FinalVote.Clear();
            All_Votes.Clear();
            richTextBox1.Document.Blocks.Clear();
            // .Value throws when a picker has no date; both pickers are set on load.
            DateTime myDate = DatePickerStart.SelectedDate.Value;
            DateTime myDateEnd = DatePickerEnd.SelectedDate.Value;
            int ReturnValue = ACC_file._read_All_Lines_Binar(myDate, myDateEnd);
            // The player lists are read even when the binary read failed.
            PlayerListcomparison = ACC_file._read_Player_Txt();
            if (ReturnValue == 0) {
                ACC_Response_List.Reverse();
                int Count_1 = 0;
                int Count_2 = 0;
                int NextStep = 0;
                richTextBox1.AppendText("____________Error_List__________________________\r");
                foreach ( ACC_V_PutResponse Line in ACC_Response_List) {
                    if (Line.Typ == "Chat") {
                        // An empty vote box matches every line, because Contains with an empty
                        // string is true.
                        string VoteA = textBox1.Text ?? "";
                        string VoteB = textBox2.Text ?? "";
                        if ((Line.Zeile.Contains (VoteA) || Line.Zeile.Contains (VoteB)) & !Line.Zeile.Contains("SERVER")) {
                            // For "x:: Ann (Bob): yes", linestep1[1] is "Ann (Bob): yes", giving
                            // Steamname "Ann" and then IGName "Bob". A line without these markers
                            // throws out of RunQuerry.
                            string [] linestep1 = Line.Zeile.Split(new [] { ":: " }, StringSplitOptions.RemoveEmptyEntries);
                            string[] linestep2 = linestep1[1].Split(new[] { " (" }, StringSplitOptions.RemoveEmptyEntries);
                            Line.Steamname = linestep2[0];
                            linestep2 = linestep2[1].Split(new[] { ")" }, StringSplitOptions.RemoveEmptyEntries);
                            Line.IGName = linestep2[0];
                            Console.WriteLine(Line.Zeile??"");
                            // When both words appear, the second box wins because its check runs
                            // last.
                            if (Line.Zeile.Contains(textBox1.Text)) {
                                Line.Voting = textBox1.Text;
                            }
                            if (Line.Zeile.Contains(textBox2.Text)) {
                                Line.Voting = textBox2.Text;
                            }
                            // The last player with this Steam name supplies the ID, and PlayerList
                            // counts all of them for the duplicate message.
                            int listindexSuche = PlayerListcomparison.FindLastIndex(item => item.SteamName == Line.Steamname);
                            List<ACC_Player> PlayerList = PlayerListcomparison.Where(x => x.SteamName.Equals(Line.Steamname)).ToList();
                            if (listindexSuche >= 0 & PlayerList.Count >= 1) {
                                Line.SteamID = PlayerListcomparison [listindexSuche].SteamID;
                                // This uses a substring test, so an ID already in FinalVote that
                                // contains this one also blocks it.
                                if (FinalVote.Where(x => x.SteamID.Contains(Line.SteamID)).ToList().Count == 0) {
                                    FinalVote.Add(Line);
                                }
                            } else if (listindexSuche == -1 && FinalVote.FindLastIndex(item => item.IGName == Line.IGName) ==-1) {
                                
                                // Nineteen zeros plus the counter: NextStep 2 yields nineteen
                                // zeros followed by "2". The counter restarts at 0 on each run.
                                Line.SteamID = "0000000000000000000" + NextStep.ToString();
                                PlayerListcomparison.Add (new ACC_Player { SteamName = Line.Steamname, PlayerName = Line.IGName, SteamID = Line.SteamID });
                                FinalVote.Add(Line);
                                NextStep ++;
                                richTextBox1.AppendText("SteamName not found:" + Line.Steamname + " | " + Line.IGName + " Using IGName\r");
                            }
                            if (PlayerList.Count>1) {
                                richTextBox1.AppendText("More Than One:" + Line.Steamname + " | " + Line.IGName + "\r");
                            }
                            All_Votes.Add(Line);
                        }
                        
                    }
                }
                
            richTextBox1.AppendText("\r____________Voting_List__________________________\r");
            // The labels count only FinalVote, so each player counts once.
            foreach ( ACC_V_PutResponse Line in FinalVote) {
                    richTextBox1.AppendText(Line.Steamname + "::" + Line.IGName + "::" + Line.SteamID + "::" + Line.Voting + "\r");
                        if (Line.Voting == textBox1.Text) {
                            Count_1 ++;
                        }
                        if (Line.Voting == textBox2.Text) {
                            Count_2 ++;
                        }                    
                }
                label1.Content = Count_1.ToString();
                label2.Content = Count_2.ToString();

                richTextBox1.AppendText("\r____________All_Votes_List______________________\r");
                // Lists every matching line, repeats included, after the labels are already set.
                foreach (ACC_V_PutResponse Line in All_Votes) {
                    richTextBox1.AppendText(Line.Steamname + "::" + Line.IGName + "::" + Line.SteamID + "::" + Line.Voting + "\r");
                    if (Line.Voting == textBox1.Text) {
                        Count_1++;
                    }
                    if (Line.Voting == textBox2.Text) {
                        Count_2++;
                    }
                }
                // The saved line uses the label values; a failed save is shown in label4.
                int SaveResult = ACC_file._save_Voting_Txt ("Voting: " + textBox1.Text + ": " + label1.Content + " | " + textBox2.Text + ": " + label2.Content);
                label4.Content = SaveResult == 0 ? "" : "Voting.txt not saved";
                buttonsstop.IsEnabled = true;
                return 1;
            }
            label4.Content = "Log files not read";
            buttonsstop.IsEnabled = true;
            return 0;
        }
    }
}
