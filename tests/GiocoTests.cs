/*
 * Steps the real game through each screen and mode with the Gioco helper, by setting screens'
 * public fields, running frames and sending real pointer and key events. It then checks the game
 * state, the screens shown, the sounds and music, and the profile and score files. Boards are
 * forced into a chosen end position with SenzaMosse once the fade lets Update reach ControllaFine.
 * Private game fields and MonoGame internals, such as the playing sound pool and the exit flag,
 * are read by reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace WelvoDex.Tests
{
    /// <summary>
    /// Each screen and mode of the game, stepped through the real Game_000_Zero.
    /// </summary>
    public class GiocoTests : IDisposable
    {
        /// <summary>
        /// xUnit builds the class anew for each test and calls Dispose after it, so each test gets
        /// a new window with its files deleted and music and effects on.
        /// </summary>
        readonly Gioco g = new Gioco();

        public void Dispose()
        {
            g.Dispose();
        }

        static string Scores()
        {
            // The asserts read a score line as name, points, an unchecked field, mode, world and
            // level, ending in a new line.
            return File.ReadAllText(Gioco.Percorso("Scores.ini"));
        }

        // Balls in every other cell, none touching one of its colour.
        static void SenzaMosse(Game_Play gp, int palle)
        {
            // Cell i goes to column i/13 and row i%13, so the first palle cells, filled column by
            // column from the top, get balls and the rest are emptied, with no fall applied.
            // Colour ((column+row)%2)+1 alternates like a chessboard: cell 13 at 1,0 gets 2 and
            // cell 14 at 1,1 gets 1. No ball matches a neighbour, so ControllaFine counts exactly
            // palle balls left.
            for (int i = 0; i < 247; i++)
                gp.Tavolo[i / 13, i % 13].Value = i < palle ? ((i / 13) + (i % 13)) % 2 + 1 : 0;
        }

        [Fact]
        public void The_intro_fades_in_with_music_and_a_click_shows_the_menu()
        {
            g.Frames(30);
            Assert.Equal(800, g.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(600, g.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.True(g.Campo<Game_Intro>("GIntro").Visible);

            g.Campo<Game_Intro>("GIntro").uscire = 1;
            g.Frames(30);

            Assert.Equal(GSX._020_MenuMain, g.Stato);
            Assert.True(g.Menu.Visible && g.Menu.Enabled);
            Assert.Equal(8, ((ArrayList)typeof(Game_Menu).GetField("MenuX", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Menu)).Count);
            // Gioco deleted both files before the game was built, so they were written during
            // start-up and the intro.
            Assert.True(File.Exists(Gioco.Percorso("WelvoDex.code")));
            Assert.True(File.Exists(Gioco.Percorso("PallaKiller.ini")));
        }

        [Theory]
        [InlineData(GSX._049_PlaySingleeasy, 3, "Easy")]
        [InlineData(GSX._049_PlaySingle, 4, "Random")]
        public void Single_modes_play_a_full_board_and_record_the_run(GSX voce, int colori, string modalita)
        {
            g.AlMenu();
            g.Gioca(voce, "ANNA");

            Assert.Equal(GSX._050_PlayGame, g.Stato);
            Assert.True(g.Play.Visible && g.Play.Enabled);
            // IniziaGioco draws each cell from 1 to 3 with easy set and from 1 to 4 without, and
            // the assert needs every colour of that range on the 247 cells and no other.
            Assert.Equal(Enumerable.Range(1, colori), g.Play.Tavolo.Cast<Griglia>().Select(c => c.Value).Distinct().OrderBy(v => v));

            g.Play.Punti = 12;
            // Thirty balls with no move: single modes lose unless the board is empty, so the run
            // ends with the 12 points just set.
            SenzaMosse(g.Play, 30);
            g.Frames(2);

            Assert.True(g.Perso.Visible);
            Assert.Equal("Win", g.Perso.modalita);
            Assert.Equal(12, g.Perso.Punti);
            Assert.StartsWith("ANNA|12|", Scores());
            Assert.EndsWith("|" + modalita + "|1|X" + Environment.NewLine, Scores());

            // Leaving the end screen of a single mode goes to the menu, whereas a lost story level
            // goes back to the world map.
            g.Perso.uscire = 1;
            g.Frames(2);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void Easy_mode_hacker_plays_the_chosen_balls_and_a_cleared_board_goes_on_to_the_next_world()
        {
            g.AlMenu();
            g.Gioca(GSX._049_PlayHacker, "ANNA");
            Assert.Equal(GSX._053_SelectBalls, g.Stato);

            Game_SelectBalls palle = g.Campo<Game_SelectBalls>("GSBalls");
            palle.px[0] = 0;
            palle.px[1] = 247;
            palle.px[2] = 0;
            palle.px[3] = 0;
            palle.uscire = 2;
            g.Frames(2);

            Assert.Equal(GSX._050_PlayGame, g.Stato);
            Assert.All(g.Play.Tavolo.Cast<Griglia>(), c => Assert.Equal(2, c.Value));

            // IniziaGioco set Trasp to 0 and Update adds 10 a frame, so 24 frames bring it to 240,
            // when clicks start counting.
            g.Frames(25);
            // 400,300 is cell ((400-1)/42, (300-54)/42) = (9, 5), inside the single group of 247,
            // which scores 247*246 = 60762 and empties the board. Mode 2 then starts world 2 at
            // once with the points kept and Trasp back at 0, so the button still down in the next
            // frames cannot clear the refilled board.
            g.Clic(400, 300);

            Assert.Equal(2, g.Play.World);
            Assert.Equal(247 * 246, g.Play.Punti);
            Assert.Equal("", g.Play.Stato);
        }

        [Fact]
        public void Story_mode_plays_a_level_from_the_map_keeps_the_progress_and_ends_with_game_over()
        {
            g.AlMenu();
            // After Easy Mode the story still plays with four colours.
            g.Menu.MenuSelezionato = GSX._049_PlaySingleeasy;
            g.Frames(3);
            GameSettings.selectedUSer = 99;
            g.Frames(3);
            g.Gioca(GSX._049_PlayStory, "ANNA");
            Assert.Equal(GSX._040_MondiSelect, g.Stato);

            // Level 2 is locked; level 1 is the marker at 200,62.
            g.Clic(275, 82);
            Assert.Equal(GSX._040_MondiSelect, g.Stato);
            g.Clic(220, 82);
            Assert.Equal(GSX._050_PlayGame, g.Stato);
            Assert.Equal((0, 0, 1, 1), (g.Play.ModalitaGioco, g.Play.easy, g.Play.World, g.Play.Level));

            // Update returns before ControllaFine until the fade reaches 240, so these frames let
            // the next ones check the forced board.
            g.Frames(25);
            // An empty board leaves 0 balls, within the limit 80 - (0*8 + 0) = 80 for world 1
            // level 1, so the level is won.
            SenzaMosse(g.Play, 0);
            g.Frames(2);

            Assert.Equal(GSX._040_MondiSelect, g.Stato);
            Assert.Equal(2, GameSettings.Utenti[0].Level);
            Assert.Contains("Name=\"ANNA\" World=\"1\" Level=\"2\"", File.ReadAllText(Gioco.Percorso("PallaKiller.ini")));

            g.Frames(25);
            g.Clic(275, 82);
            Assert.Equal(2, g.Play.Level);
            g.Frames(25);
            // 200 balls left against a limit of 80 - (0*8 + 1) = 79 loses the level, and the story
            // score is recorded with world 1 and level 2.
            SenzaMosse(g.Play, 200);
            g.Frames(2);

            Assert.True(g.Perso.Visible);
            Assert.Equal("Lost", g.Perso.modalita);
            Assert.EndsWith("|Story|1|2" + Environment.NewLine, Scores());
            // Leaving a lost story level returns to the world map for another try, not to the
            // menu.
            g.Perso.uscire = 1;
            g.Frames(2);
            Assert.Equal(GSX._040_MondiSelect, g.Stato);
        }

        [Fact]
        public void Winning_the_last_level_opens_the_final_screen_and_its_exit_returns_to_the_menu()
        {
            g.AlMenu();
            GameSettings.Utenti[0].World = 9;
            GameSettings.Utenti[0].Level = 8;
            g.Gioca(GSX._049_PlayStory, "ANNA");
            Game_SelectWorld mondi = g.Campo<Game_SelectWorld>("GSelectMondi");
            mondi.MondoSelect = 9;
            mondi.LevelSelect = 8;
            mondi.uscire = 1;
            g.Frames(27);

            // Nine balls against a limit of 80 - (8*8 + 7) = 9 win the last level right at its
            // limit, and that win records the story score.
            SenzaMosse(g.Play, 9);
            g.Frames(2);

            Game_Win fine = g.Campo<Game_Win>("Gwin");
            Assert.Equal(GSX._099_PlayFinishGame, g.Stato);
            Assert.True(fine.Visible);
            Assert.EndsWith("|Story|9|8" + Environment.NewLine, Scores());
            g.Frames(60);

            g.Clic(740, 560);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void Options_switch_the_music_and_the_effects_and_the_close_box_returns()
        {
            g.AlMenu();
            g.Menu.MenuSelezionato = GSX._021_MenuOptions;
            g.Frames(30);

            // 400,270 switches the music and 400,360 the effects; the music stops at once, not
            // only when the options close.
            g.Clic(400, 270);
            Assert.False(GameSettings.MYMusic);
            Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
            g.Clic(400, 360);
            // Effects stay off at the end, and the next test's Gioco turns them back on.
            Assert.False(GameSettings.MYEffects);

            g.Clic(578, 174);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
            Assert.NotEqual(MediaState.Playing, MediaPlayer.State);

            g.Menu.MenuSelezionato = GSX._021_MenuOptions;
            g.Frames(30);
            g.Clic(400, 270);
            g.Clic(578, 174);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        // Sound effects playing now.
        static int Suoni()
        {
            // The pool type and its private static list of playing instances are MonoGame
            // internals, reached only by reflection.
            Type pool = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool");
            return ((IList)pool.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count;
        }

        [Fact]
        public void The_menu_sounds_as_the_cursor_comes_onto_an_entry_only_while_effects_are_on()
        {
            g.AlMenu();
            // Gives sounds started before time to finish, so the first count starts from none.
            System.Threading.Thread.Sleep(300);
            g.Punta(400, 100);
            Assert.Equal(0, Suoni());

            g.Punta(400, 200);
            Assert.Equal(1, Suoni());

            System.Threading.Thread.Sleep(300);
            GameSettings.MYEffects = false;
            g.Punta(400, 250);
            Assert.Equal(0, Suoni());
        }

        [Fact]
        public void Help_opens_over_the_menu_and_its_close_box_returns()
        {
            g.AlMenu();
            g.Menu.MenuSelezionato = GSX._023_MenuHelp;
            g.Frames(30);
            Assert.True(g.Campo<Game_Help>("GHelp").Visible && g.Menu.Visible);

            // 730,48 is the close box here, and also on the profile list and the ball chooser
            // below, each leading back to the menu.
            g.Clic(730, 48);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void High_scores_filter_by_mode()
        {
            g.AlMenu();
            // An empty line and a line without '|' are drawn past.
            File.WriteAllLines(Gioco.Percorso("Scores.ini"), new[] { "ANNA|120|16/12/2026|Easy|1|X", "", "BO" });
            g.Menu.MenuSelezionato = GSX._022_MenuScores;
            g.Frames(30);
            Game_Scores punti = g.Campo<Game_Scores>("GScores");

            g.Clic(200, 110);
            Assert.Equal("EASY", punti.status);
            g.Clic(300, 110);
            Assert.Equal("RANDOM", punti.status);
            g.Clic(560, 110);
            Assert.Equal("STORY", punti.status);
            g.Clic(100, 110);
            Assert.Equal("ALL", punti.status);

            punti.uscire = 1;
            g.Frames(2);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void Exit_no_returns_to_the_menu_and_yes_ends_the_program()
        {
            g.AlMenu();
            Game_Exit esci = g.Campo<Game_Exit>("GExit");
            g.Menu.MenuSelezionato = GSX._024_MenuExit;
            g.Frames(2);
            esci.Risposta = "No";
            g.Frames(2);
            Assert.Equal(GSX._020_MenuMain, g.Stato);

            g.Menu.MenuSelezionato = GSX._024_MenuExit;
            g.Frames(2);
            esci.Risposta = "Yes";
            g.Frames(3);

            // The test runs frames itself, so the game loop never ends; the request to exit is
            // read from the platform's private _isExiting field instead.
            object piattaforma = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Game);
            Assert.NotEqual(0, (int)piattaforma.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(piattaforma));
        }

        [Fact]
        public void Profiles_list_the_saved_slots_and_a_new_name_is_typed_on_the_letter_keys()
        {
            // Written before the game starts, after Gioco deleted the file; slot 0 still reading
            // ANNA after the intro shows start-up keeps the saved slot.
            GameSettings.ImpostaUtenti();
            GameSettings.Utenti[0].Name = "ANNA";
            GameSettings.Save();
            g.AlMenu();
            Assert.Equal("ANNA", GameSettings.Utenti[0].Name);

            g.Menu.MenuSelezionato = GSX._049_PlayStory;
            g.Frames(30);
            g.Clic(400, 270);
            Game_NewUser nuovo = g.Campo<Game_NewUser>("GNewUser");
            Assert.True(nuovo.Visible);
            g.Frames(25);

            // '^' confirms, but not an empty name; then B, space, delete, ']' and O.
            g.Clic(640, 160);
            Assert.Equal(0, nuovo.uscire);
            foreach (int[] tasto in new[] { new[] { 120, 120 }, new[] { 520, 160 }, new[] { 560, 160 }, new[] { 600, 160 }, new[] { 640, 120 } })
                g.Clic(tasto[0], tasto[1]);
            g.Clic(640, 160);

            Assert.Equal("BO", GameSettings.Utenti[1].Name);
            Assert.Contains("Name=\"BO\"", File.ReadAllText(Gioco.Percorso("PallaKiller.ini")));
            g.Frames(2);
            Assert.Equal(GSX._040_MondiSelect, g.Stato);

            g.Tasto("Escape");
            g.Menu.MenuSelezionato = GSX._049_PlayStory;
            g.Frames(30);
            g.Clic(730, 48);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void Select_balls_counts_stop_at_0_and_247_and_the_close_box_returns()
        {
            g.AlMenu();
            g.Gioca(GSX._049_PlayHacker, "ANNA");
            Game_SelectBalls palle = g.Campo<Game_SelectBalls>("GSBalls");

            g.Clic(260, 170, 70);
            Assert.Equal(0, palle.px[0]);
            // Holding at 370,170 raises colour 1 to 62, and the four counts still total the
            // board's 247 cells.
            g.Clic(370, 170, 70);
            Assert.Equal(62, palle.px[0]);
            Assert.Equal(247, palle.px.Sum());

            g.Clic(730, 48);
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }

        [Fact]
        public void Escape_pauses_play_no_resumes_yes_returns_and_elsewhere_it_returns_to_the_menu()
        {
            g.AlMenu();
            g.Gioca(GSX._049_PlaySingle, "ANNA");
            Game_Pause pausa = g.Campo<Game_Pause>("GPause");

            // A group of two under the No button and one under the close box: the click that
            // resumes play does not reach the board, a later one does.
            g.Play.Tavolo[11, 7].Value = g.Play.Tavolo[12, 7].Value = 1;
            // 490,385 falls in cell ((490-1)/42, (385-54)/42) = (11, 7), and 575,172 in (574/42,
            // 118/42) = (13, 2), the cells set here.
            g.Play.Tavolo[13, 2].Value = g.Play.Tavolo[13, 3].Value = 2;
            // The array holds the board's own Griglia objects, so later reads see the board as it
            // is then, while prima keeps today's values.
            Griglia[] tavolo = g.Play.Tavolo.Cast<Griglia>().ToArray();
            int[] prima = tavolo.Select(c => c.Value).ToArray();
            foreach (int[] punto in new[] { new[] { 490, 385 }, new[] { 575, 172 } })
            {
                g.Tasto("Escape");
                Assert.True(pausa.Visible);
                Assert.False(g.Play.Enabled);
                g.Frames(25);
                g.Clic(punto[0], punto[1]);
                Assert.False(pausa.Visible);
                Assert.True(g.Play.Enabled);
                Assert.Equal(0, g.Play.Punti);
                Assert.Equal(prima, tavolo.Select(c => c.Value));
            }
            // With play running, the same point hits cell (11, 7); random neighbours of colour 1
            // may join its group, so the points are at least 2*1 = 2.
            g.Clic(490, 385);
            Assert.True(g.Play.Punti >= 2);

            g.Tasto("Escape");
            pausa.Risposta = "Yes";
            g.Frames(2);
            Assert.Equal(GSX._020_MenuMain, g.Stato);

            g.Menu.MenuSelezionato = GSX._023_MenuHelp;
            g.Frames(2);
            g.Tasto("Escape");
            Assert.Equal(GSX._020_MenuMain, g.Stato);
        }
    }
}
