/*
 * Drives TouchRC through its real panels, buttons, settings store, TCP client, status parser and
 * metadata cache. Each test writes its own settings.xml through WriteSettings. Tests that talk to
 * a PC use LoopbackController, which has two listeners on OS-chosen loopback ports: one records
 * command lines and answers Reply, the other hands each connection Status. Fixtures are found by
 * walking up from the output directory to data/touchrc. Dispose reloads AppSettings after
 * restoring the file, so static settings such as Log do not carry over into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Fluid.Controls;
using TouchRC;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.Custom_Controls;
using TouchRC.ListBoxes;
using TouchRC.Logging;
using TouchRC.Logic;
using TouchRC.Templates;
using TouchRC.MetadataCaching;
using TouchRC.Themes;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 009 TouchRC through its own classes. One class, so the program's static state (settings
    /// file, current computer, shared client) is used by one test at a time; the settings file
    /// beside the program is restored afterwards.
    /// </summary>
    public class TouchRCTests : IDisposable
    {
        /// <summary>
        /// Found once per run; throws DirectoryNotFoundException if no ancestor of the output
        /// directory holds data/touchrc.
        /// </summary>
        static readonly string Data = FindData();
        readonly string m_SavedSettings;
        readonly string m_Temp = Path.Combine(Path.GetTempPath(), "touchrc-" + Guid.NewGuid().ToString("N"));

        public TouchRCTests()
        {
            // Read before any test rewrites the file; if it is missing, the constructor throws
            // before anything is changed.
            m_SavedSettings = File.ReadAllText(ConfigSettings.SettingsFile.FullName);
            Directory.CreateDirectory(m_Temp);
            // Theme.CurrentTheme is static, so each test starts from a fresh DefaultTheme rather
            // than one left by an earlier test.
            Theme.CurrentTheme = new DefaultTheme();
        }

        public void Dispose()
        {
            File.WriteAllText(ConfigSettings.SettingsFile.FullName, m_SavedSettings);
            // Aquire rereads the restored file, so static values such as Log and BacklightAlwaysOn
            // no longer reflect the last test's settings.
            AppSettings.Aquire();
            string log = Path.Combine(ConfigSettings.ProgramDirectory.FullName, "Log");
            // Removes the files LogMessagesAreWrittenWhenLogIsOn writes beside the program.
            if (Directory.Exists(log)) Directory.Delete(log, true);
            Directory.Delete(m_Temp, true);
        }

        static string FindData()
        {
            // Climbs parent directories until the root, where Parent becomes null and the loop
            // ends.
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string data = Path.Combine(d.FullName, "data", "touchrc");
                if (Directory.Exists(data)) return data;
            }
            throw new DirectoryNotFoundException("tests/data/touchrc");
        }

        static void WriteSettings(string computers, bool log = false)
        {
            // computers is raw XML inserted unescaped, and the bool prints as True or False.
            File.WriteAllText(ConfigSettings.SettingsFile.FullName,
                "<ApplicationSettings><UserSettings><BacklightAlwaysOn>True</BacklightAlwaysOn><Log>" + log +
                "</Log></UserSettings><ComputerList>" + computers + "</ComputerList></ApplicationSettings>");
        }

        static string Computer(string name, string id, string port = "40500")
        {
            // The port stays a string so a test can write a value that is not a number, such as
            // "forty"; the listener port is always 40400.
            return "<Computer><Name>" + name + "</Name><Id>" + id + "</Id><DnsAddress>127.0.0.1</DnsAddress><RemotePort>" + port +
                   "</RemotePort><ListenerPort>40400</ListenerPort><MetadataCacheDir /></Computer>";
        }

        /// <summary>
        /// A controller on loopback: records each command line and answers Reply; each status
        /// connection gets Status.
        /// </summary>
        sealed class LoopbackController : IDisposable
        {
            /// <summary>
            /// Port 0 lets the OS choose a free port; the real one is read back from LocalEndpoint
            /// after Start.
            /// </summary>
            readonly TcpListener m_Commands = new TcpListener(IPAddress.Loopback, 0);
            readonly TcpListener m_Status = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Filled from a background thread under a lock, in the order the connections arrive.
            /// </summary>
            public readonly List<string> Commands = new List<string>();
            public string Reply = "OK\r\n";
            public string Status = string.Empty;

            public LoopbackController()
            {
                m_Commands.Start();
                m_Status.Start();
                // Background threads, so a thread blocked in AcceptTcpClient does not keep the
                // process alive.
                new System.Threading.Thread(() => Serve(m_Commands, true)) { IsBackground = true }.Start();
                new System.Threading.Thread(() => Serve(m_Status, false)) { IsBackground = true }.Start();
            }

            /// <summary>
            /// A new item on every read; RemotePort targets the command listener and ListeningPort
            /// the status listener.
            /// </summary>
            public ComputerListBoxItem Computer
            {
                get
                {
                    return new ComputerListBoxItem
                    {
                        Name = "Loopback",
                        DnsAddress = "127.0.0.1",
                        RemotePort = ((IPEndPoint)m_Commands.LocalEndpoint).Port,
                        ListeningPort = ((IPEndPoint)m_Status.LocalEndpoint).Port
                    };
                }
            }

            void Serve(TcpListener listener, bool command)
            {
                while (true)
                {
                    TcpClient client;
                    // Stop in Dispose makes AcceptTcpClient throw, which ends this loop.
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    using (client)
                    {
                        NetworkStream stream = client.GetStream();
                        if (command)
                        {
                            // Exactly one line is read per command connection, then the reply is
                            // written and the connection closed.
                            string line = new StreamReader(stream, Encoding.UTF8).ReadLine();
                            lock (Commands) Commands.Add(line);
                        }
                        // A status connection is answered at once, without reading anything first.
                        byte[] reply = Encoding.UTF8.GetBytes(command ? Reply : Status);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }

            public void Dispose()
            {
                m_Commands.Stop();
                m_Status.Stop();
            }
        }

        // Jobs 1 and 8: the start form loads the settings and opens the computer list; the top bar
        // of the options bar closes it (minimising needs a window manager, so it is not seen here).
        [Fact]
        public void StartOpensComputerListAndTopBarCloses()
        {
            // ProgramDirectory must be the test output directory, where TouchRC.exe and the
            // settings file sit.
            Assert.True(File.Exists(Path.Combine(ConfigSettings.ProgramDirectory.FullName, "TouchRC.exe")));
            WriteSettings(Computer("Den", "1"));
            // Building the form loads the settings just written, filling AppSettings and the
            // computer selection panel's list.
            using (PasswordForm form = new PasswordForm())
            {
                Assert.True(AppSettings.BacklightAlwaysOn);
                Assert.Equal("Den", ComputerSelectionPanel.Instance.ComputerList.Single().Name);

                form.Show();
                TopBarManager bar = new TopBarManager();
                bar.ShowTopBar();
                // The first control of the top bar is the one that closes the form.
                bar.Controls[0].OnClick(new PointEventArgs(1, 1));
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void MainFormHoldsItsHost()
        {
            using (frmMain form = new frmMain())
                Assert.IsType<FluidHost>(form.Controls.Cast<System.Windows.Forms.Control>().Single());
        }

        // Job 2: add two computers, edit one, delete one; each save rewrites settings.xml.
        [Fact]
        public void ComputersAreAddedEditedAndDeleted()
        {
            // An empty list, so the first added computer gets Id 1.
            WriteSettings(string.Empty);
            ConfigSettings.AddComputerConfigs(new ComputerListBoxItem { Name = "Den", DnsAddress = "127.0.0.1" });
            ConfigSettings.AddComputerConfigs(new ComputerListBoxItem { Name = "Study", DnsAddress = "localhost", RemotePort = 41500 });

            // The second computer gets Id 2, keeps its typed RemotePort, and, with no listening
            // port given, gets 40400.
            ComputerListBoxItem study = ConfigSettings.GetComputers()[1];
            Assert.Equal(2, study.Id);
            Assert.Equal(41500, study.RemotePort);
            Assert.Equal(40400, study.ListeningPort);

            ComputerListBoxItem renamed = new ComputerListBoxItem { Name = "Office", DnsAddress = "localhost" };
            // UpdateComputerConfigs finds the computer to replace by Id, so the replacement
            // carries Study's Id, set by reflection.
            typeof(ComputerListBoxItem).GetProperty("Id").SetValue(renamed, study.Id, null);
            ConfigSettings.UpdateComputerConfigs(renamed);
            // Index 0 is Den, leaving only the renamed computer.
            ConfigSettings.RemoveComputerConfigs(ConfigSettings.GetComputers()[0]);

            Assert.Equal(new[] { "Office" }, ConfigSettings.GetComputers().Select(c => c.Name));
            Assert.Contains("<Name>Office</Name>", File.ReadAllText(ConfigSettings.SettingsFile.FullName));
            // Ids are never reused: the next one follows the highest, not the gap left at 1.
            Assert.Equal(3, ConfigSettings.GetNextFreeId());
        }

        // A bad port read from the file counts as 0 and keeps the list; one typed in stops the save.
        [Fact]
        public void BadPortsLoseNoComputers()
        {
            WriteSettings(Computer("Den", "1") + Computer("Study", "2", "forty"));
            ConfigSettings.AddComputerConfigs(new ComputerListBoxItem { Name = "Office", DnsAddress = "localhost" });
            Assert.Equal(new[] { "Den", "Study", "Office" }, ConfigSettings.GetComputers().Select(c => c.Name));
            // Study's unreadable port "forty" loads as 0 instead of dropping Study from the list.
            Assert.Equal(0, ConfigSettings.GetComputers()[1].RemotePort);

            using (PasswordForm form = new PasswordForm())
            {
                form.Show();
                ComputerConfigPanel panel = new ComputerConfigPanel(ComputerConfigState.New);
                panel.ShowMaximized();
                // Boxes: address, name, receiving port, controlling port, cache directory; Save is the
                // button before Cancel.
                FluidTextBox[] boxes = panel.Controls.OfType<FluidTextBox>().ToArray();
                boxes[0].Text = "127.0.0.1";
                boxes[1].Text = "Hall";
                boxes[3].Text = "port";
                // Reverse then ElementAt(1) picks the second-to-last button, which is Save.
                panel.Controls.OfType<FluidButton>().Reverse().ElementAt(1).OnClick(new PointEventArgs(1, 1));
            }
            // The non-numeric port in boxes[3] stops the save, so Hall is never added and the
            // count stays 3.
            Assert.Equal(3, ConfigSettings.GetComputers().Count);
        }

        // Job 3: tapping a computer in the list makes it current and opens its main menu.
        [Fact]
        public void PickingAComputerOpensItsMainMenu()
        {
            WriteSettings(Computer("Den", "1") + Computer("Study", "2"));
            ComputerSelectionPanel panel = new ComputerSelectionPanel();
            // RefreshValues fills the list box from the settings written above.
            panel.RefreshValues();
            ComputerListBox list = panel.Controls.OfType<ComputerListBox>().Single();

            // y = one item height + 5 lands inside the second row, which is Study.
            list.OnClick(new PointEventArgs(5, list.ScaledItemHeight + 5));

            Assert.Equal("Study", MainMenuPanel.CurrentComputer.Name);
            Assert.Equal("Study", MainMenuPanel.Instance.HeaderText);
        }

        [Fact]
        public void MenuSelectionIsCleared()
        {
            MenuOptionCollection menu = new MenuOptionCollection();
            List<List<MainMenuOption>> raised = new List<List<MainMenuOption>>();
            menu.SelectedIndexChanged += (sender, e) => raised.Add(e.Options);
            // Selecting 0 raises the event with that option's list; -1 raises it with an empty
            // list.
            menu.SelectedIndex = 0;
            menu.SelectedIndex = -1;
            Assert.NotEmpty(raised[0]);
            Assert.Empty(raised[1]);
        }

        // Holding a row shows its edit and delete buttons; the name keeps the room left of them.
        [Fact]
        public void EditModeKeepsTheNameWide()
        {
            ComputerTemplate row = new ComputerTemplate();
            row.EditMode = true;
            FluidLabel name = row.Controls.OfType<FluidLabel>().Single();
            FluidButton edit = row.Controls.OfType<FluidButton>().First();
            // The name ends at or before the edit button's left edge yet still takes more than
            // half the row.
            Assert.True(name.Left + name.Width <= edit.Left);
            Assert.True(name.Width > row.Bounds.Width / 2);
        }

        // Jobs 4 and 5: pad buttons and menu shortcuts send their commands to the current computer.
        [Fact]
        public void RemoteButtonsAndMenuShortcutsSendTheirCommands()
        {
            using (LoopbackController pc = new LoopbackController())
            {
                MainMenuPanel.CurrentComputer = pc.Computer;
                // Each click opens a connection to CurrentComputer's RemotePort and sends one
                // command line built from the enum value.
                new RemoteControlButton(RemoteCommands.ButtonCommands.Ch_Plus, null).OnClick(new PointEventArgs(1, 1));
                new RemoteControlButton(RemoteCommands.VolumeOptions.Mute, null).OnClick(new PointEventArgs(1, 1));
                new RemoteControlButton(RemoteCommands.GoToPlaces.Start, null).OnClick(new PointEventArgs(1, 1));
                new MenuButton(MenuItemOption.TvLive).OnClick(new PointEventArgs(1, 1));
                new MenuButton(MenuItemOption.DVD).OnClick(new PointEventArgs(1, 1));

                // Commands are recorded in click order, one per button.
                Assert.Equal(new[] { "button-ch-plus", "volume Mute", "goto Start", "goto LiveTV", "button-dvdmenu" }, pc.Commands);
            }
        }

        [Fact]
        public void AnUnreachableComputerGivesEmptyRepliesAndAPacedStatusError()
        {
            // Starting and stopping a listener yields a loopback port that nothing is listening
            // on.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            AsynchronousClient.Init(new ComputerListBoxItem { DnsAddress = "127.0.0.1", RemotePort = port, ListeningPort = port });

            // A failed connect on the command port gives an empty string instead of an exception.
            Assert.Equal(string.Empty, AsynchronousClient.OpenAndSendRequest("mediametadata"));
            DateTime start = DateTime.Now;
            // The status side does throw SocketException, but only after at least 900 ms, so a
            // polling loop cannot spin.
            Assert.Throws<SocketException>(() => AsynchronousClient.OpenAndReceive());
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(900));
        }

        // Job 6: a status block from the PC becomes the playing video; a tap on the progress bar
        // seeks and resumes; the metadata reply gives title and duration.
        [Fact]
        public void NowPlayingReadsStatusAndSeeks()
        {
            using (LoopbackController pc = new LoopbackController())
            {
                // MediaTime is the total and TrackTime the position; 00:00:30.250 must come out as
                // exactly 30 s, and StreamingContentVideo makes the result MediaVideo.
                pc.Status = "MediaName=The Big Film\r\nMediaTime=00:02:00\r\nTrackTime=00:00:30.250\r\nPlay=True\r\nStreamingContentVideo=True\r\n";
                // Duration 5400 is read as seconds, giving 90 minutes; an empty ReleaseDate
                // becomes DateTime.MinValue.
                pc.Reply = "Title=The Big Film\r\nDuration=5400\r\nDirector=\r\nReleaseDate=\r\n";
                MainMenuPanel.CurrentComputer = pc.Computer;
                AsynchronousClient.Init(MainMenuPanel.CurrentComputer);

                TouchRC.Classes.MediaBase media = ListenerLogic.ParseReturnValue(AsynchronousClient.OpenAndReceive());
                Assert.IsType<MediaVideo>(media);
                Assert.Equal("The Big Film", media.Title);
                Assert.Equal(TimeSpan.FromSeconds(120), media.TotalTrackTime);
                Assert.Equal(TimeSpan.FromSeconds(30), media.CurrentTrackTime);
                Assert.True(media.PlayState);

                VmcCMetaData metadata = new VmcControllerRemote(MainMenuPanel.CurrentComputer).GetCurrentlyPlayingMetaData();
                Assert.Equal("The Big Film", metadata.Title);
                Assert.Equal(TimeSpan.FromMinutes(90), metadata.Duration);
                Assert.Equal(DateTime.MinValue, metadata.ReleaseDate);

                ProgressBar bar = new ProgressBar();
                bar.Bounds = new System.Drawing.Rectangle(0, 0, 200, 20);
                bar.SetNewValues(media.CurrentTrackTime, media.TotalTrackTime);
                // x = 50 on a 200-wide bar is a quarter of 120 s, so "position 30" is sent, then
                // "button-play"; "mediametadata" comes first from the metadata call above.
                bar.OnClick(new PointEventArgs(50, 10));
                Assert.Equal(new[] { "mediametadata", "position 30", "button-play" }, pc.Commands);
            }
        }

        // Hiding Now Playing and showing it again while a status request is still open leaves one
        // worker polling.
        [Fact]
        public void NowPlayingShownAgainPollsOnce()
        {
            // A status listener that counts open connections, holding each one for 300 ms before
            // closing it.
            TcpListener status = new TcpListener(IPAddress.Loopback, 0);
            status.Start();
            int open = 0;
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = status.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    System.Threading.Interlocked.Increment(ref open);
                    System.Threading.ThreadPool.QueueUserWorkItem(delegate
                    {
                        System.Threading.Thread.Sleep(300);
                        System.Threading.Interlocked.Decrement(ref open);
                        client.Close();
                    });
                }
            }) { IsBackground = true }.Start();
            WriteSettings(string.Empty);
            try
            {
                using (PasswordForm form = new PasswordForm())
                {
                    MainMenuPanel.CurrentComputer = new ComputerListBoxItem
                    {
                        DnsAddress = "127.0.0.1",
                        ListeningPort = ((IPEndPoint)status.LocalEndpoint).Port
                    };
                    NowPlayingPanel panel = new NowPlayingPanel();
                    panel.ShowNowPlaying();
                    DateTime until = DateTime.Now.AddSeconds(5);
                    // Waits up to 5 s for the first status request to connect.
                    while (open == 0 && DateTime.Now < until)
                        System.Threading.Thread.Sleep(10);
                    // Hiding and at once showing again happens while that first request is still
                    // held open.
                    panel.HideNowPlaying();
                    panel.ShowNowPlaying();

                    // After a 1 s settle, open is sampled 75 times, 20 ms apart (about 1.5 s).
                    // With each connection held 300 ms, a maximum of 1 means two requests never
                    // overlapped.
                    System.Threading.Thread.Sleep(1000);
                    int most = 0;
                    for (int i = 0; i < 75; i++, System.Threading.Thread.Sleep(20))
                        most = Math.Max(most, open);
                    panel.HideNowPlaying();
                    Assert.Equal(1, most);
                }
            }
            finally
            {
                status.Stop();
            }
        }

        [Fact]
        public void StatusMarkersDecideTheKindOfMedia()
        {
            // TVTuner together with PVR, or PVR alone, yields MediaTV.
            Assert.IsType<MediaTV>(ListenerLogic.ParseReturnValue("MediaName=News\r\nTVTuner=1\r\nPVR=1\r\n"));
            Assert.IsType<MediaTV>(ListenerLogic.ParseReturnValue("MediaName=Old News\r\nPVR=1\r\n"));

            // StreamingContentAudio yields MediaAudio; its total track time comes from
            // TrackDuration (185.5 s), not from MediaTime's 40 minutes.
            MediaAudio audio = Assert.IsType<MediaAudio>(ListenerLogic.ParseReturnValue(
                "MediaName=Album\r\nMediaTime=00:40:00\r\nArtistName=Band\r\nTrackDuration=185.5\r\nTotalTracks=12\r\nStreamingContentAudio=1\r\n"));
            Assert.Equal("Band", audio.ArtistName);
            Assert.Equal(12, audio.TotalTracks);
            Assert.Equal(TimeSpan.FromSeconds(185.5), audio.TotalTrackTime);

            // A block with no media marker is not handled and throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => ListenerLogic.ParseReturnValue("MediaName=\r\nPlay=False\r\n"));
        }

        // Job 7: a cache written on the PC is browsed, and Play sends the movie's PC path as stored.
        [Fact]
        public void BrowsedCacheFindsPostersAndPlaysThePcPath()
        {
            MetadataCollection collection = new CachingHelper().ReadSummaries(new DirectoryInfo(Path.Combine(Data, "cache")));

            VirtualCache films = collection.Single();
            // A VirtualCache is itself the list of root items, sorted by name: "Some Show" before
            // "The Big Film".
            List<IMediaName> root = (List<IMediaName>)films;
            Assert.Equal(new[] { "Some Show", "The Big Film" }, root.Select(m => m.Name));
            MovieSummary movie = films.Movies.Single();
            Assert.True(movie.Poster.Exists);
            List<IMediaName> episodes = films.TvShows.Single().Seasons.Single().Episodes;
            Assert.Equal(new[] { "Pilot", "Second" }, episodes.Select(m => m.Name));

            // A name in "show SxEE" form finds the episode, and a movie title returns the same
            // MovieSummary instance found while browsing.
            EpisodeSummary found = Assert.IsType<EpisodeSummary>(collection.QueryFileName("Some Show 1x02"));
            Assert.Equal("Second", found.Name);
            Assert.True(found.Poster.Exists);
            Assert.Same(movie, collection.QueryFileName("The Big Film"));

            using (LoopbackController pc = new LoopbackController())
            {
                // The stored PC path is sent as it is, even though it does not exist on this
                // machine.
                new VmcControllerRemote(pc.Computer).SendFilesToQueue(movie.AssociatedFiles.ToArray());
                Assert.Equal(new[] { @"play-video D:\Movies\The Big Film\The Big Film.avi" }, pc.Commands);
            }
        }

        // A letter picks the first title starting with it, "The" left aside, in a list sorted by full name.
        [Fact]
        public void LetterFindsTitlesAfterThe()
        {
            MetadataListBox list = new MetadataListBox();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // UpdateData and InsertData are private, so they are called by reflection; together
            // they leave three titles in the list.
            typeof(MetadataListBox).GetMethod("UpdateData", flags).Invoke(list, new object[] {
                new List<IMediaName> { new MovieSummary { Name = "Batman" } } });
            typeof(MetadataListBox).GetMethod("InsertData", flags).Invoke(list, new object[] {
                new List<IMediaName> { new MovieSummary { Name = "The Abyss" }, new MovieSummary { Name = "Cars" } } });

            // "A" lands on The Abyss because a leading "The " is skipped when matching the letter.
            list.ScrollToLetter("A");
            Assert.Equal("The Abyss", list.Item.Name);
            list.ScrollToLetter("C");
            Assert.Equal("Cars", list.Item.Name);
        }

        [Fact]
        public void NoCacheDirectoryReadsAsNoMedia()
        {
            // With no MetadataCacheDir the collection is empty rather than an exception.
            Assert.Empty(new ComputerListBoxItem().MetadataCollection);
        }

        // Job 9: the main menu builds the cache from the .vf files' media folders; the current computer,
        // whose cache was read while still empty, then browses what was built.
        [Fact]
        public void CacheBuiltFromMediaFoldersIsReadBack()
        {
            // Each .vf file lists a media folder after "folder:"; Gone.vf points at a missing
            // folder, and the build must still finish with only the Films cache.
            File.WriteAllText(Path.Combine(m_Temp, "Films.vf"), "name: films\nfolder:" + Path.Combine(Data, "media") + "\n");
            File.WriteAllText(Path.Combine(m_Temp, "Gone.vf"), "folder:" + Path.Combine(m_Temp, "missing") + "\n");
            WriteSettings(string.Empty);
            ComputerListBoxItem computer = new ComputerListBoxItem { MetadataCacheDir = new DirectoryInfo(m_Temp) };
            // Read while empty; reading the same property after the build shows the new cache, so
            // it reflects the directory's current contents.
            Assert.Empty(computer.MetadataCollection);

            MetadataCollection collection;
            using (PasswordForm form = new PasswordForm())
            {
                form.Show();
                MainMenuPanel.CurrentComputer = computer;
                // The private menu handler is invoked directly by reflection, with a null sender.
                typeof(MainMenuPanel).GetMethod("cacheOption_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(MainMenuPanel.Instance, new object[] { null, EventArgs.Empty });
                DateTime until = DateTime.Now.AddSeconds(20);
                // DoEvents keeps the form's messages moving while the build runs; the loop gives
                // up after 20 s.
                while ((collection = computer.MetadataCollection).Count == 0 && DateTime.Now < until)
                    System.Windows.Forms.Application.DoEvents();
            }

            VirtualCache films = collection.Single();
            Assert.Equal("Films", films.Name);
            MovieSummary movie = films.Movies.Single();
            Assert.Equal("The Big Film", movie.Name);
            Assert.Equal("A long film about a short trip.", movie.Description);
            Assert.True(movie.Poster.Exists);
            Assert.True(movie.Backdrop.Exists);
            // Built locally, so AssociatedFiles holds the full path inside the fixture media
            // folder.
            Assert.Equal(Path.Combine(Data, "media", "The Big Film", "The Big Film.avi"), movie.AssociatedFiles.Single().FullName);

            TvShowSummary show = films.TvShows.Single();
            Assert.Equal(70001, show.Id);
            Assert.True(show.Poster.Exists);
            SeasonSummary season = show.Seasons.Single();
            Assert.Equal("Season 1", season.Name);
            // Episodes come back ordered by episode number.
            Assert.Equal(new[] { 1, 2 }, season.Episodes.Select(e => e.EpisodeNumber));
            Assert.Equal(new[] { "Pilot", "Second" }, season.Episodes.Select(e => e.Name));
            Assert.True(season.Episodes[0].MetadataFile.Exists);
        }

        // Logging: with Log on, messages go to Log/<start time>.txt beside the program.
        [Fact]
        public void LogMessagesAreWrittenWhenLogIsOn()
        {
            WriteSettings(string.Empty, true);
            AppSettings.Aquire();
            // Arguments are formatted into the message before it is written.
            Logger.LogMessage("Error {0}", "one");

            string file = Path.Combine(ConfigSettings.ProgramDirectory.FullName, "Log",
                                       AppSettings.ApplicationStartTime.ToString("yyyyMMddHHmm") + ".txt");
            Assert.EndsWith(": Error one", File.ReadAllLines(file).Single());
        }
    }
}
