/*
 * Exercises the game's rules without drawing anything: profile saving, the score file,
 * point-in-box checks, sprite-sheet cells, and the ball board's groups, removal, falling, winning
 * and losing. The constructor wipes both ini files and resets the profiles, because GameSettings
 * is static and the score file is shared on disk. Board tests build a Game_Play by hand through
 * Tavola or Sparse. They then call Gruppo, Clicca, ControllaFine or IniziaGioco, and read the grid
 * back with Riga or by counting cell values.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace WelvoDex.Tests
{
    /// <summary>
    /// The rules the screens rest on: profiles, scores, hit boxes, sprite cells and the board.
    /// </summary>
    public class RegoleTests
    {
        public RegoleTests()
        {
            // xUnit builds a new instance for each test, so this clears what the previous test
            // left behind. File.Delete does not throw when the file is already absent.
            File.Delete(Gioco.Percorso("PallaKiller.ini"));
            File.Delete(Gioco.Percorso("Scores.ini"));
            GameSettings.ImpostaUtenti();
            // Profile 0's name is the one that appears in score lines written by ControllaFine,
            // and here it is empty.
            GameSettings.selectedUSer = 0;
        }

        [Fact]
        public void Profiles_are_written_and_read_back()
        {
            GameSettings.Utenti[0].Name = "ANNA";
            GameSettings.Utenti[2].Name = "LUCA BIANCHI";
            GameSettings.Utenti[2].World = 4;
            GameSettings.Utenti[2].Level = 7;
            GameSettings.Utenti[2].Score = 1234;
            GameSettings.Save();

            GameSettings.ImpostaUtenti();
            GameSettings.Load();

            // Slots 1 and 3 were never named, so they come back empty. Slot 3 keeps the default
            // world of 1.
            Assert.Equal(new[] { "ANNA", "", "LUCA BIANCHI", "" }, GameSettings.Utenti.Select(u => u.Name));
            Assert.Equal(4, GameSettings.Utenti[2].World);
            Assert.Equal(7, GameSettings.Utenti[2].Level);
            Assert.Equal(1234, GameSettings.Utenti[2].Score);
            Assert.Equal(1, GameSettings.Utenti[3].World);
        }

        [Fact]
        public void AddScore_keeps_the_highest_first_and_answers_true_only_for_a_best_or_a_tie()
        {
            // On an empty file the first score is a best. A 50 then ranks below it, while a second
            // 100 ties and still answers true.
            Assert.True(GameSettings.AddScore(100, "ANNA", "Easy", "2", "X"));
            Assert.False(GameSettings.AddScore(50, "LUCA", "", "", ""));
            Assert.True(GameSettings.AddScore(100, "MARA", "Story", "3", "4"));
            Assert.True(GameSettings.AddScore(300, "PIA", "Random", "5", "X"));

            string[] righe = File.ReadAllLines(Gioco.Percorso("Scores.ini"));
            // Each line holds name|score|mode|world|level, and the lines stay sorted from highest
            // to lowest score.
            Assert.Equal(new[] { 300.0, 100, 100, 50 }, righe.Select(r => double.Parse(r.Split('|')[1])));
            Assert.Equal("PIA", righe[0].Split('|')[0]);
            // LUCA was saved with a blank mode, world and level, which are stored as Random, X and
            // X.
            Assert.EndsWith("|Random|X|X", righe[3]);
            Assert.StartsWith("LUCA|50|", righe[3]);

            // A name holding the separator, then an empty line and a line without one.
            Assert.True(GameSettings.AddScore(400, "A|B", "Random", "1", "X"));
            // Adds a blank line and a line with no separator after the existing scores.
            File.AppendAllText(Gioco.Percorso("Scores.ini"), Environment.NewLine + "ANNA" + Environment.NewLine);
            Assert.False(GameSettings.AddScore(10, "LUCA", "Random", "1", "X"));
            righe = File.ReadAllLines(Gioco.Percorso("Scores.ini"));
            // The four earlier lines plus the A B line and the new LUCA line make six, so the
            // blank and separatorless lines are dropped when the file is rewritten.
            Assert.Equal(6, righe.Length);
            // The separator inside the name becomes a space, so the line still splits into its
            // fields.
            Assert.StartsWith("A B|400|", righe[0]);
        }

        [Fact]
        public void IsInside_counts_the_edges()
        {
            // The box starts at (10, 20) and is 5 by 5. Points with x from 10 to 15 and y from 20
            // to 25 are inside, both ends included.
            Assert.True(GalveTro.isInside(10, 20, 10, 20, 5, 5));
            Assert.True(GalveTro.isInside(15, 25, 10, 20, 5, 5));
            Assert.False(GalveTro.isInside(16, 25, 10, 20, 5, 5));
            Assert.False(GalveTro.isInside(15, 26, 10, 20, 5, 5));
            Assert.False(GalveTro.isInside(9, 20, 10, 20, 5, 5));
            Assert.False(GalveTro.isInside(10, 19, 10, 20, 5, 5));
        }

        [Fact]
        public void GetSprite_lays_the_cells_in_rows()
        {
            Assert.Equal(new Rectangle(0, 0, 42, 42), GalveTro.GetSprite(0, 84, 42));
            // A sheet 168 wide with 42-pixel cells has 4 cells per row, so cell 5 is row 1, column
            // 1, at (42, 42).
            Assert.Equal(new Rectangle(42, 42, 42, 42), GalveTro.GetSprite(5, 168, 42));
            Assert.Equal(new Rectangle(126, 0, 42, 42), GalveTro.GetSprite(3, 168, 42));
        }

        // A board drawn from its bottom rows up: '.' is empty, a digit is a colour.
        static Game_Play Tavola(params string[] righe)
        {
            Game_Play gp = new Game_Play(null);
            for (int r = 0; r < righe.Length; r++)
                for (int c = 0; c < righe[r].Length; c++)
                    gp.Tavolo[c, 13 - righe.Length + r].Value = righe[r][c] == '.' ? 0 : righe[r][c] - '0';
            return gp;
        }

        static string Riga(Game_Play gp, int r)
        {
            string s = "";
            // Reads all 19 columns and trims trailing empties, so "121" means the rest of the row
            // is empty.
            for (int c = 0; c < 19; c++)
                s += gp.Tavolo[c, r].Value == 0 ? "." : gp.Tavolo[c, r].Value.ToString();
            return s.TrimEnd('.');
        }

        // The first n cells, by columns, in two colours that never touch.
        static Game_Play Sparse(int n, int modalita, int mondo, int livello)
        {
            Game_Play gp = new Game_Play(null);
            gp.ModalitaGioco = modalita;
            gp.World = mondo;
            gp.Level = livello;
            for (int i = 0; i < n; i++)
                gp.Tavolo[i / 13, i % 13].Value = ((i / 13) + (i % 13)) % 2 + 1;
            return gp;
        }

        [Fact]
        public void The_group_joins_a_colour_up_down_left_and_right_but_not_across_corners()
        {
            Game_Play gp = Tavola(
                "11.2",
                "2122",
                "1211");

            Assert.Equal(3, gp.Gruppo(0, 10, 1));
            Assert.Equal(2, gp.Gruppo(2, 12, 1));
            Assert.Equal(1, gp.Gruppo(0, 12, 1));
            Assert.Equal(3, gp.Gruppo(3, 10, 2));
            // (1,12) is a 2 whose side neighbours are all 1s. The 2s at (0,11) and (2,11) touch it
            // only at corners, so its group is 1.
            Assert.Equal(1, gp.Gruppo(1, 12, 2));
            // Asking for colour 1 at a cell that holds 2 gives 0.
            Assert.Equal(0, gp.Gruppo(0, 11, 1));
        }

        [Fact]
        public void A_lone_ball_stays_and_scores_nothing()
        {
            Game_Play gp = Tavola("121");

            gp.Clicca(1, 12);

            Assert.Equal("121", Riga(gp, 12));
            Assert.Equal(0, gp.Punti);
        }

        [Fact]
        public void A_group_goes_scoring_n_times_n_less_one_then_balls_fall_and_empty_columns_close_left()
        {
            Game_Play gp = Tavola(
                ".3.4",
                "2314",
                "2112");

            // The 1s at (2,12), (1,12) and (2,11) form a group of three, worth 3 × 2 = 6 points.
            // The 3s in column 1 drop one row, column 2 empties, and column 3 shifts into its
            // place.
            gp.Clicca(2, 12);

            Assert.Equal(6, gp.Punti);
            Assert.Equal("..4", Riga(gp, 10));
            Assert.Equal("234", Riga(gp, 11));
            Assert.Equal("232", Riga(gp, 12));
        }

        [Fact]
        public void Story_wins_a_level_up_to_the_threshold_of_balls_left_and_loses_past_it()
        {
            // The board wins with 80 balls left in world 1 but loses with 73 in world 2, so the
            // allowed count depends on the world.
            Game_Play vinto = Sparse(80, 0, 1, 1);
            vinto.ControllaFine();
            Assert.Equal("Vinto", vinto.Stato);

            // Winning a level that is not the last writes no score.
            Assert.False(File.Exists(Gioco.Percorso("Scores.ini")));

            Game_Play perso = Sparse(73, 0, 2, 1);
            perso.Punti = 40;
            perso.ControllaFine();
            Assert.Equal("Perso", perso.Stato);
            string riga = File.ReadAllLines(Gioco.Percorso("Scores.ini")).Single();
            // The name is empty because profile 0 was reset. The line ends with mode, world and
            // level.
            Assert.StartsWith("|40|", riga);
            Assert.EndsWith("|Story|2|1", riga);
        }

        [Fact]
        public void Story_records_the_score_when_the_last_level_is_won()
        {
            // World 9, level 8 ends story mode here, so a win also records the score.
            Game_Play gp = Sparse(9, 0, 9, 8);
            gp.Punti = 500;

            gp.ControllaFine();

            Assert.Equal("Vinto", gp.Stato);
            Assert.EndsWith("|Story|9|8", File.ReadAllLines(Gioco.Percorso("Scores.ini")).Single());
        }

        [Fact]
        public void A_board_with_a_move_left_goes_on()
        {
            // Two 1s stacked in column 0 still form a group, so the state stays empty and play
            // goes on.
            Game_Play gp = Tavola("1", "1");
            gp.ControllaFine();
            Assert.Equal("", gp.Stato);
        }

        [Fact]
        public void Single_mode_goes_to_the_next_world_on_an_empty_board_and_loses_with_balls_left()
        {
            Game_Play vuota = Sparse(0, 1, 3, 1);
            vuota.Punti = 90;
            vuota.ControllaFine();
            // The world advances to 4, the score is kept, and the state stays empty while a new
            // board is dealt.
            Assert.Equal(("", 4, 90.0), (vuota.Stato, vuota.World, vuota.Punti));
            // Every cell of the new board holds a colour from 1 to 4, so the board is full.
            Assert.All(vuota.Tavolo.Cast<Griglia>(), g => Assert.InRange(g.Value, 1, 4));

            Game_Play piena = Sparse(1, 1, 3, 1);
            piena.ControllaFine();
            Assert.Equal("Perso", piena.Stato);
        }

        [Fact]
        public void A_new_board_has_three_colours_when_easy_four_otherwise_and_custom_counts_exactly()
        {
            Game_Play gp = new Game_Play(null);
            gp.Punti = 70;
            gp.easy = 1;
            gp.IniziaGioco(2, 3, false);
            Assert.Equal(new[] { 1, 2, 3 }, gp.Tavolo.Cast<Griglia>().Select(g => g.Value).Distinct().OrderBy(v => v));
            // With false, world and level are taken as given and the points are kept. The call
            // with true resets them to 0.
            Assert.Equal((2, 3, 70.0), (gp.World, gp.Level, gp.Punti));

            gp.easy = 0;
            gp.IniziaGioco(1, 1, true);
            Assert.Equal(new[] { 1, 2, 3, 4 }, gp.Tavolo.Cast<Griglia>().Select(g => g.Value).Distinct().OrderBy(v => v));
            Assert.Equal(0, gp.Punti);

            gp.ModalitaGioco = 2;
            gp.px = new[] { 10, 0, 5, 200 };
            gp.IniziaGioco(1, 1, true);
            int[] conti = Enumerable.Range(0, 5).Select(v => gp.Tavolo.Cast<Griglia>().Count(g => g.Value == v)).ToArray();
            // The board has 19 × 13 = 247 cells. px gives the counts of colours 1 to 4, here 215
            // balls, and the remaining 32 cells stay empty.
            Assert.Equal(new[] { 32, 10, 0, 5, 200 }, conti);
        }
    }
}
