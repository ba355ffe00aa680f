using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

// One game window at a time, and GameSettings is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelvoDex.Tests
{
    /// <summary>
    /// Drives the real Game_000_Zero one frame at a time in a real window under Xvfb, starting
    /// with no profiles, scores or code file next to the executable.
    /// </summary>
    public class Gioco : IDisposable
    {
        public readonly Game_000_Zero Game;
        readonly object piattaforma;
        readonly MethodInfo eventi;

        public Gioco()
        {
            foreach (string f in new[] { "PallaKiller.ini", "Scores.ini", "WelvoDex.code" })
                File.Delete(Percorso(f));
            GameSettings.MYMusic = true;
            GameSettings.MYEffects = true;
            Game = new Game_000_Zero();
            // One update and one draw a frame, however long the frame takes.
            Game.IsFixedTimeStep = false;
            piattaforma = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            eventi = piattaforma.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public static string Percorso(string nome)
        {
            return Path.Combine(AppContext.BaseDirectory, nome);
        }

        public T Campo<T>(string nome)
        {
            return (T)typeof(Game_000_Zero).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public GSX Stato { get { return Campo<GSX>("Status_Game"); } }
        public Game_Menu Menu { get { return Campo<Game_Menu>("GMenu"); } }
        public Game_Play Play { get { return Campo<Game_Play>("GPlay"); } }
        public Game_Perso Perso { get { return Campo<Game_Perso>("GPerso"); } }

        /// <summary>
        /// Runs frames, letting SDL read the X events first as the game's own loop does.
        /// </summary>
        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                eventi.Invoke(piattaforma, null);
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Through the intro's fade, a click, and the menu's fade.
        /// </summary>
        public void AlMenu()
        {
            Frames(30);
            Campo<Game_Intro>("GIntro").uscire = 1;
            Frames(30);
        }

        /// <summary>
        /// A menu entry chosen, then the profile in slot 0 named and chosen, and the next screen's
        /// fade.
        /// </summary>
        public void Gioca(GSX voce, string nome)
        {
            GameSettings.Utenti[0].Name = nome;
            Menu.MenuSelezionato = voce;
            Frames(3);
            GameSettings.selectedUSer = 0;
            Frames(27);
        }

        /// <summary>
        /// The pointer moved to a point of the 800x600 window, and one frame. Under Xvfb SDL reads
        /// the pointer again only on a button's event, so the right button, which the game does
        /// not use, is clicked there.
        /// </summary>
        public void Punta(int x, int y)
        {
            Rectangle w = Game.Window.ClientBounds;
            Xdotool("mousemove " + (w.X + x) + " " + (w.Y + y) + " click 3");
            Frames(1);
        }

        /// <summary>
        /// A press and release at a point of the 800x600 window, a few frames apart.
        /// </summary>
        public void Clic(int x, int y, int frames = 2)
        {
            Rectangle w = Game.Window.ClientBounds;
            Xdotool("mousemove " + (w.X + x) + " " + (w.Y + y) + " mousedown 1");
            Frames(frames);
            Xdotool("mouseup 1");
            Frames(2);
        }

        /// <summary>
        /// A key pressed and released, sent to this process's window.
        /// </summary>
        public void Tasto(string tasto)
        {
            string finestra = Xdotool("search --pid " + Environment.ProcessId).Trim();
            Xdotool("keydown --window " + finestra + " " + tasto);
            Frames(2);
            Xdotool("keyup --window " + finestra + " " + tasto);
            Frames(2);
        }

        static string Xdotool(string argomenti)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", argomenti) { RedirectStandardOutput = true }))
            {
                string risposta = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Time for the X server to hand the event on to the window.
                System.Threading.Thread.Sleep(50);
                return risposta;
            }
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
