/*
 * Runs the main menu screen. LoadContent reads the back-buffer size, loads the assets and builds
 * eight fixed buttons. Draw fades in the background, logo and buttons, and Update turns the mouse
 * into hover highlights, a hover sound and a selected target status. Two separate fade counters
 * run side by side: Trasp gates input in Update and trasp drives alpha in Draw. When
 * GalveTro.IsADemo is true, the second and third entries are drawn grey and ignore clicks, and a
 * clicked entry's GSX value is left in the public MenuSelezionato field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections;
using Microsoft.Xna.Framework.Audio;
using System.Reflection;

namespace WelvoDex
{
    public class Game_Menu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Back-buffer width and height, filled in LoadContent; they stay 0 until then, so layout
        /// code must not run earlier.
        /// </summary>
        int ws = 0, hs = 0;
        SpriteBatch spriteBatch;
        ContentManager G_Content = null;
        Texture2D Button, Back_Menu, Logo;
        SpriteFont fontLT;
        public int uscire = 0;
        /// <summary>
        /// Input gate: Update counts it up by 10 from 0 and handles clicks and hover only once it
        /// equals 240, which takes 24 updates.
        /// </summary>
        public byte Trasp = 0;
        Song MenuMusic;
        SoundEffect HoverMenu;
        /// <summary>
        /// Draw-side fade alpha for background, logo and buttons, raised by 5 per Draw up to 250;
        /// it is independent of Trasp.
        /// </summary>
        byte trasp = 0;
        Game_MouseSettings MoS = new Game_MouseSettings();
        /// <summary>
        /// Menu buttons as PezziMenu objects in display order; the demo checks rely on this order
        /// and treat indexes 1 and 2 as disabled.
        /// </summary>
        ArrayList MenuX = new ArrayList();
        /// <summary>
        /// Target status of the last clicked enabled entry; it starts at GSX._020_MenuMain and
        /// nothing in this class puts it back.
        /// </summary>
        public GSX MenuSelezionato = GSX._020_MenuMain;
        /// <summary>
        /// Entry under the cursor on the previous hover pass, or null; comparing against it lets
        /// the hover sound play once per arrival instead of every update.
        /// </summary>
        PezziMenu sopra = null;

        #region *** OPERAZIONI DI VISUALIZZAZIONE MENU *** 
        public Game_Menu(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Clears and rebuilds the eight entries in a 430-wide column centered on ws, starting at Y
        /// 180 with a 48-pixel pitch and a 46-pixel height, which leaves a 2-pixel gap. With ws
        /// 800, X is 185 and EXIT sits at Y 516. It needs ws set first, which is why LoadContent
        /// calls it last.
        /// </summary>
        public void InizializzaMenu()
        {
            this.MenuX.Clear();
            int Y = 180;
            int WM = 430;
            int HM = 48;

            int X = (this.ws - WM) / 2;
            this.MenuX.Add(new PezziMenu(X, Y, WM, HM-2, "EASY MODE", GSX._049_PlaySingleeasy));
            this.MenuX.Add(new PezziMenu(X, Y + HM, WM, HM - 2, "EASY MODE HACKER", GSX._049_PlayHacker));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 2), WM, HM - 2, "RANDOM MODE", GSX._049_PlaySingle));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 3), WM, HM - 2, "STORY MODE", GSX._049_PlayStory));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 4), WM, HM - 2, "OPTIONS", GSX._021_MenuOptions));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 5), WM, HM - 2, "HELP", GSX._023_MenuHelp));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 6), WM, HM - 2, "HIGH SCORES", GSX._022_MenuScores));
            this.MenuX.Add(new PezziMenu(X, Y + (HM * 7), WM, HM - 2, "EXIT", GSX._024_MenuExit));

        }

        public override void Initialize()
        {
            // No root directory is given, so every asset path below starts with content\. The
            // manager must exist before base.Initialize, because DrawableGameComponent.Initialize
            // calls LoadContent.
            this.G_Content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.ws = this.GraphicsDevice.PresentationParameters.BackBufferWidth;
            this.hs = this.GraphicsDevice.PresentationParameters.BackBufferHeight;
            this.MoS.Mouse = this.G_Content.Load<Texture2D>(@"content\_000_Common\Cursor");
            this.fontLT = G_Content.Load<SpriteFont>(@"content\Fonts\fontLT");

            this.Button = this.G_Content.Load<Texture2D>(@"content\_000_Common\Button");
            this.Back_Menu = this.G_Content.Load<Texture2D>(@"content\_002_Menu\back");
            this.Logo = this.G_Content.Load<Texture2D>(@"content\_000_Common\Logo");

            this.MenuMusic    = this.G_Content.Load<Song>(@"content\_002_Menu\Music\Music");
            this.HoverMenu    = this.G_Content.Load<SoundEffect>(@"content\_002_Menu\Effects\HoverMenu");


            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
            this.InizializzaMenu();
        }

        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // The alpha comes from trasp, so background and logo fade in under AlphaBlend; the
            // logo spans the middle half of the width and a fifth of the height.
            spriteBatch.Draw(this.Back_Menu, new Rectangle(0, 0, this.ws, this.hs), new Color(255, 255, 255, (int)this.trasp));
            spriteBatch.Draw(this.Logo, new Rectangle((this.ws / 4), 20, (this.ws / 2), (this.hs / 5)), new Color(255, 255, 255, (int)this.trasp));

            // trasp steps 0, 5, ... 250, so it never wraps the byte, and the fade stops at 250.
            if (this.trasp < 250)
                this.trasp += 5;
            int c = 0;
            foreach (PezziMenu P in this.MenuX)
            {
                bool disabilitato = GalveTro.IsADemo && (c == 1 || c == 2);

                // While the fade runs, Draw overwrites each entry's alpha with trasp, replacing
                // Update's hover values; afterwards P.Trasp is left to Update's 170 or 245.
                if (this.trasp < 250)
                    P.Trasp = this.trasp;

                // Disabled demo entries are tinted grey (100,100,100) instead of white but keep
                // the same alpha.
                if (!disabilitato)
                    spriteBatch.Draw(this.Button, new Rectangle(P.X, P.Y, P.W1, P.H1), new Color(255, 255, 255, (int)P.Trasp));
                else
                    spriteBatch.Draw(this.Button, new Rectangle(P.X, P.Y, P.W1, P.H1), new Color(100, 100, 100, (int)P.Trasp));
                // Each label is drawn twice, a black copy offset by 2 pixels under the white one,
                // to give a drop shadow; the version line below uses the same trick.
                spriteBatch.DrawString(this.fontLT, P.Testo, new Vector2(P.X + 12, P.Y + 7), new Color(0, 0, 0, (int)P.Trasp));
                spriteBatch.DrawString(this.fontLT, P.Testo, new Vector2(P.X + 10, P.Y + 5), new Color(255, 255, 255, (int)P.Trasp));
                c++;
            }
            if (GalveTro.IsADemo)
            {
                spriteBatch.DrawString(this.fontLT, "DEMO VERSION!!!", new Vector2(240, 140), Color.White);
                spriteBatch.DrawString(this.fontLT, "Purchase Code:" + GalveTro.GetCode(), new Vector2(160, 550), Color.Red);
            }
            spriteBatch.DrawString(this.fontLT, "http://www.game-site.example                                     Version:" + Assembly.GetExecutingAssembly().GetName().Version.ToString(), new Vector2(5, 567), Color.Black);
            spriteBatch.DrawString(this.fontLT, "http://www.game-site.example                                     Version:" + Assembly.GetExecutingAssembly().GetName().Version.ToString(), new Vector2(5, 565), Color.Yellow);
            // The cursor is drawn only while the component is enabled.
            if (this.Enabled)
                this.MoS.DrawMouse(this.spriteBatch);

            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        //*** Gestione musica
        public void PlayMusic()
        {
            // Stopping first means the menu song restarts from the beginning, and with
            // GameSettings.MYMusic off nothing is left playing.
            MediaPlayer.Stop();
            if (GameSettings.MYMusic)
                MediaPlayer.Play(MenuMusic);
        }

        public override void Update(GameTime gameTime)
        {

            // This runs before the fade check, so MoS gets the mouse state on every update,
            // including during the fade.
            this.MoS.CheckButtons(Mouse.GetState());
          
            // Counting up from 0 by 10 lands exactly on 240, and this equality test depends on
            // Trasp only taking those values.
            if (this.Trasp == 240)
            {
                if (this.MoS.MouseLeftPress == 1)
                {
                    int c = 0;
                    foreach (PezziMenu P in this.MenuX)
                    {
                        // Same demo rule as Draw: indexes 1 and 2 are skipped. The loop does not
                        // break, but the entries do not overlap, so at most one matches.
                        bool attivo = !(GalveTro.IsADemo && (c == 1 || c == 2));
                        if (attivo && GalveTro.isInside(this.MoS.X1, this.MoS.Y1, P.X, P.Y, P.W1, P.H1))
                        {
                            this.MenuSelezionato = P.GameStatus;
                        }
                        c++;
                    }

                }
                else
                {
                    // Hover pass, run whenever MouseLeftPress is not 1: every entry is reset to
                    // alpha 170, and the one under the cursor gets 245.
                    byte tr = 170;
                    PezziMenu prima = this.sopra;
                    // Clearing sopra before the loop means that leaving all entries and coming
                    // back onto one counts as a new arrival and plays the sound again.
                    this.sopra = null;
                    foreach (PezziMenu P in this.MenuX)
                    {
                        tr = 170;
                        if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, P.X, P.Y, P.W1, P.H1))
                        {
                            // The effect sounds as the cursor comes onto the entry.
                            if (P != prima && GameSettings.MYEffects)
                                this.HoverMenu.Play();
                            this.sopra = P;
                            tr = 245;
                        }
                        P.Trasp = tr;
                    }
                }
            }
            else
                this.Trasp += 10;
        }
    }
}
