using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    /// <summary>
    /// Play screen: a board of 19 by 13 balls under a strip with the player, the world, the level
    /// and the points. A click on a group of two or more joined balls of one colour removes it.
    /// Stato is "" while playing, then "Vinto" or "Perso" for the owner to read.
    /// </summary>
    public class Game_Play : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ContentManager G_Content = null;
        Texture2D Balls;
        SpriteFont fontLT;

        /// <summary>
        /// 0 story, 1 single, 2 custom balls.
        /// </summary>
        public int ModalitaGioco = 0;
        public int easy = 0;
        public int pausa = 0;
        public string Stato = "";
        public int World = 1;
        public int Level = 1;
        public double Punti = 0;
        public string User_ModalitaSingle = "";
        public int[] px = new int[4];
        /// <summary>
        /// Each new board fades in from 0 by 10, and clicks count only once it is exactly 240.
        /// </summary>
        byte Trasp = 0;

        // 19 columns by 13 rows of 42 px cells make 247 cells, 798 by 546 px, under a 54 px strip.
        const int Colonne = 19, Righe = 13, Lato = 42, OffX = 1, OffY = 54;
        internal Griglia[,] Tavolo = new Griglia[Colonne, Righe];
        ArrayList Volanti = new ArrayList();
        Random rr = new Random();
        Game_MouseSettings MoS = new Game_MouseSettings();

        public Game_Play(Game game)
            : base(game)
        {
            for (int c = 0; c < Colonne; c++)
                for (int r = 0; r < Righe; r++)
                    this.Tavolo[c, r] = new Griglia();
        }

        public override void Initialize()
        {
            this.G_Content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.MoS.Mouse = this.G_Content.Load<Texture2D>(@"content\_000_Common\Cursor");
            this.fontLT = G_Content.Load<SpriteFont>(@"content\Fonts\fontLT");
            this.Balls = this.G_Content.Load<Texture2D>(@"content\_005_Play\Balls");
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
        }

        /// <summary>
        /// Fills the board for a world and level and clears Stato. Points are zeroed only when
        /// asked, so story points carry from level to level. Custom balls (mode 2) put px[0] to
        /// px[3] balls of colours 1 to 4 in random cells; the other modes fill every cell with 3
        /// colours when easy is set and 4 when it is not.
        /// </summary>
        public void IniziaGioco(int mondo, int livello, bool azzeraPunti)
        {
            this.World = mondo;
            this.Level = livello;
            this.Stato = "";
            this.Trasp = 0;
            if (azzeraPunti)
                this.Punti = 0;
            this.Volanti.Clear();

            ArrayList liberi = new ArrayList();
            foreach (Griglia g in this.Tavolo)
            {
                g.Value = this.ModalitaGioco == 2 ? 0 : this.rr.Next(1, this.easy != 0 ? 4 : 5);
                liberi.Add(g);
            }
            if (this.ModalitaGioco == 2)
            {
                for (int colore = 1; colore <= 4; colore++)
                {
                    for (int n = 0; n < this.px[colore - 1] && liberi.Count > 0; n++)
                    {
                        int i = this.rr.Next(liberi.Count);
                        ((Griglia)liberi[i]).Value = colore;
                        liberi.RemoveAt(i);
                    }
                }
                this.Cadi();
            }
        }

        /// <summary>
        /// Marks with Check the balls of colour 'colore' joined to the cell up, down, left or
        /// right, and returns how many it marked. Clear the marks first.
        /// </summary>
        internal int Gruppo(int c, int r, int colore)
        {
            if (c < 0 || c >= Colonne || r < 0 || r >= Righe)
                return 0;
            Griglia g = this.Tavolo[c, r];
            if (g.Check || g.Value == 0 || g.Value != colore)
                return 0;
            g.Check = true;
            return 1 + Gruppo(c + 1, r, colore) + Gruppo(c - 1, r, colore) + Gruppo(c, r + 1, colore) + Gruppo(c, r - 1, colore);
        }

        private int Segna(int c, int r)
        {
            foreach (Griglia g in this.Tavolo)
                g.Check = false;
            return Gruppo(c, r, this.Tavolo[c, r].Value);
        }

        /// <summary>
        /// A click on a cell: its group of 2 or more flies off and scores n*(n-1); a lone ball
        /// does nothing.
        /// </summary>
        internal void Clicca(int c, int r)
        {
            int n = Segna(c, r);
            if (n < 2)
                return;
            for (int cc = 0; cc < Colonne; cc++)
            {
                for (int r2 = 0; r2 < Righe; r2++)
                {
                    Griglia g = this.Tavolo[cc, r2];
                    if (g.Check)
                    {
                        ArrayVolante v = new ArrayVolante();
                        v.Pos = new Vector2(OffX + (cc * Lato), OffY + (r2 * Lato));
                        v.Type = g.Value;
                        this.Volanti.Add(v);
                        g.Value = 0;
                        g.Check = false;
                    }
                }
            }
            this.Punti += n * (n - 1);
            this.Cadi();
        }

        /// <summary>
        /// Balls fall into the gaps below them, then empty columns close up to the left.
        /// </summary>
        private void Cadi()
        {
            int libera = 0;
            for (int c = 0; c < Colonne; c++)
            {
                int fondo = Righe - 1;
                for (int r = Righe - 1; r >= 0; r--)
                {
                    if (this.Tavolo[c, r].Value != 0)
                        this.Tavolo[libera, fondo--].Value = this.Tavolo[c, r].Value;
                }
                if (fondo < Righe - 1)
                {
                    for (int r = fondo; r >= 0; r--)
                        this.Tavolo[libera, r].Value = 0;
                    libera++;
                }
            }
            for (int c = libera; c < Colonne; c++)
                for (int r = 0; r < Righe; r++)
                    this.Tavolo[c, r].Value = 0;
        }

        /// <summary>
        /// With no group of 2 or more left, an empty board in single and custom modes starts the
        /// next world with the points kept. In story mode the level is won when the balls left are
        /// at most 80 - ((World-1)*8 + (Level-1)), else lost; single and custom modes lose the run.
        /// A story run ends with a score on a lost level and on winning world 9 level 8.
        /// </summary>
        internal void ControllaFine()
        {
            int rimaste = 0;
            for (int c = 0; c < Colonne; c++)
            {
                for (int r = 0; r < Righe; r++)
                {
                    int v = this.Tavolo[c, r].Value;
                    if (v == 0)
                        continue;
                    if ((c + 1 < Colonne && this.Tavolo[c + 1, r].Value == v) || (r + 1 < Righe && this.Tavolo[c, r + 1].Value == v))
                        return;
                    rimaste++;
                }
            }
            if (this.ModalitaGioco != 0)
            {
                if (rimaste == 0)
                    IniziaGioco(this.World + 1, this.Level, false);
                else
                    this.Stato = "Perso";
                return;
            }
            this.Stato = rimaste <= 80 - (((this.World - 1) * 8) + (this.Level - 1)) ? "Vinto" : "Perso";
            if (this.Stato == "Perso" || (this.World == 9 && this.Level == 8))
                GameSettings.AddScore(this.Punti, GameSettings.Name(), "Story", this.World.ToString(), this.Level.ToString());
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            string utente = this.ModalitaGioco == 0 ? GameSettings.Name() : this.User_ModalitaSingle;
            string livello = this.ModalitaGioco == 0 ? "   Level:" + this.Level : "";
            spriteBatch.DrawString(this.fontLT, "User:" + utente + "   World:" + this.World + livello + "   Points:" + this.Punti, new Vector2(10, 15), Color.Yellow);

            for (int c = 0; c < Colonne; c++)
            {
                for (int r = 0; r < Righe; r++)
                {
                    Griglia g = this.Tavolo[c, r];
                    if (g.Value > 0)
                    {
                        // Drawn round the cell centre so that a turning ball stays in place.
                        spriteBatch.Draw(this.Balls, new Vector2(OffX + (c * Lato) + (Lato / 2), OffY + (r * Lato) + (Lato / 2)), GalveTro.GetSprite(g.Value - 1, this.Balls.Width, Lato),
                            new Color(255, 255, 255, (int)(this.Trasp < 240 ? this.Trasp : g.trasparente)), g.ruota, new Vector2(Lato / 2, Lato / 2), 1f, SpriteEffects.None, 0f);
                    }
                }
            }
            // Removed balls fly only while play runs, so they are drawn only then, like the cursor.
            if (this.Enabled)
            {
                foreach (ArrayVolante v in this.Volanti)
                    spriteBatch.Draw(this.Balls, new Rectangle((int)v.Pos.X, (int)v.Pos.Y, (int)v.size.X, (int)v.size.Y), GalveTro.GetSprite(v.Type - 1, this.Balls.Width, Lato), new Color(255, 255, 255, (int)v.trasp));
                this.MoS.DrawMouse(this.spriteBatch);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// The mouse is read as play stops and starts again, so that a button still down from the
        /// click that resumed it counts as held, not as a new click on the board.
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            this.MoS.CheckButtons(Mouse.GetState());
            base.OnEnabledChanged(sender, args);
        }

        public override void Update(GameTime gameTime)
        {
            this.MoS.CheckButtons(Mouse.GetState());

            // Removed balls rise, shrink round their centre and fade out.
            for (int i = this.Volanti.Count - 1; i >= 0; i--)
            {
                ArrayVolante v = (ArrayVolante)this.Volanti[i];
                v.Pos += new Vector2(1, -2);
                v.size -= new Vector2(2, 2);
                if (v.trasp < 15)
                    this.Volanti.RemoveAt(i);
                else
                    v.trasp -= 15;
            }

            if (this.Trasp < 240)
            {
                this.Trasp += 10;
                return;
            }
            // Once the level has ended, clicks do nothing until IniziaGioco starts another.
            if (this.Stato != "")
                return;

            // The group under the cursor stands out and turns.
            int n = 0;
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, OffX, OffY, (Colonne * Lato) - 1, (Righe * Lato) - 1))
            {
                int c = (this.MoS.X1 - OffX) / Lato;
                int r = (this.MoS.Y1 - OffY) / Lato;
                if (this.MoS.MouseLeftPress == 1)
                    Clicca(c, r);
                n = Segna(c, r);
            }
            foreach (Griglia g in this.Tavolo)
            {
                bool evidenzia = g.Check && n >= 2;
                g.trasparente = (byte)(evidenzia ? 255 : 190);
                g.ruotaSpeed = evidenzia ? 0.05f : 0f;
                g.ruota = evidenzia ? g.ruota + g.ruotaSpeed : 0f;
            }

            ControllaFine();
        }
    }
}
