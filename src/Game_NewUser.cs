/*
 * Lets the player type a user name by clicking a two-row grid of 30 cells, each mapped to a
 * character counted up from 'A'. Draw and Update walk the grid with the same geometry: Draw shades
 * the cell under the cursor and Update acts on clicks. Letters add to Testo and '[' adds a space.
 * '\' deletes the last character, and '^' copies a non-empty Testo into NomeUtente and sets uscire
 * to 1, while a fixed small area sets uscire to 99. Input is ignored until the Trasp fade reaches
 * 240.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    public class Game_NewUser : Microsoft.Xna.Framework.DrawableGameComponent
    {
        int ws = 0, hs = 0;
        SpriteBatch spriteBatch;
        ContentManager G_Content = null;
        Texture2D popup_big, Button,MYlet;

        SpriteFont fontLT;

        public int uscire = 0;

        /// <summary>
        /// Popup alpha and input gate: Update raises it by 10 per call and handles clicks only once
        /// it equals 240.
        /// </summary>
        public byte Trasp = 0;

        /// <summary>
        /// Set only on confirm, so it stays empty while the name is being typed.
        /// </summary>
        public string NomeUtente = "";
        /// <summary>
        /// Name being typed, capped at 20 characters with spaces counted.
        /// </summary>
        string Testo = "";

        
        Game_MouseSettings MoS = new Game_MouseSettings();

        #region *** OPERAZIONI DI VISUALIZZAZIONE MENU *** 
        public Game_NewUser(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Restores the empty, faded-out starting state, so the fade and the input gate run again
        /// the next time the screen is shown.
        /// </summary>
        public void ResetInfo()
        {
            this.NomeUtente = "";
            this.Trasp = 0;
            this.Testo = "";
            this.uscire = 0;
        }

        public override void Initialize()
        {
            this.G_Content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.ws = this.GraphicsDevice.PresentationParameters.BackBufferWidth;
            this.hs = this.GraphicsDevice.PresentationParameters.BackBufferHeight;
            this.MoS.Mouse = this.G_Content.Load<Texture2D>(@"content\_000_Common\Cursor");
            this.popup_big = this.G_Content.Load<Texture2D>(@"content\_000_Common\PopupBig");
            this.Button = this.G_Content.Load<Texture2D>(@"content\_000_Common\Button");
            this.MYlet = this.G_Content.Load<Texture2D>(@"content\_002_Menu\_002_NewUser\SelectLetters");
            
            this.fontLT = G_Content.Load<SpriteFont>(@"content\Fonts\fontLT");

            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            //*** Area visualizzazione
            int W1 = this.ws / 20;
            int H1 = this.hs / 20;

            spriteBatch.Draw(popup_big, new Rectangle(W1, H1, (this.ws - (W1 * 2)), (this.hs - (H1 * 2))), new Color(255, 255, 255, (int)Trasp));

            spriteBatch.DrawString(this.fontLT, "Write the user name", new Vector2(W1 + 20, H1 + 10), Color.White);


            // Grid origin is 20 pixels right of the popup edge at a fixed Y of 100. Cells are
            // 39x39 on a 40-pixel pitch, 15 per row.
            int X = W1 + 20;
            int Y = 100;
            char a = 'A';
            for (int c = 0; c <= 1; c++)
            {
                for (int d = 0; d <= 14; d++)
                {
                    
                    // Cell characters run 'A' to 'O' on the first row and 'P' to '^' on the
                    // second. Only cells below ']' (A to Z, '[' and '\') get a button background,
                    // so the last two cells have none.
                    if (a < ']')
                    {
                        byte T = 100;
                        // Draw does its own hit test against MoS.X1/Y1 as left by the last Update:
                        // alpha 255 under the cursor, 100 elsewhere.
                        if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X + (d * 40), Y + (c * 40), 39, 39))
                        {
                            T = 255;
                        }
                        spriteBatch.Draw(Button, new Rectangle(X + (d * 40), Y + (c * 40), 39, 39), new Color(255, 255, 255, (int)T));
                    }
                    a = (char)(a + 1);
                }
            }

            // The letter texture is laid over the grid from its origin, and drawing it after the
            // buttons puts it on top.
            spriteBatch.Draw(this.MYlet, new Vector2(X, Y), Color.White);
            spriteBatch.DrawString(this.fontLT, Testo, new Vector2(X, Y + 100), Color.White);


            this.MoS.DrawMouse(this.spriteBatch);


            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        public override void Update(GameTime gameTime)
        {

            this.MoS.CheckButtons(Mouse.GetState());

            if (this.Trasp == 240)
            {
                // This fixed-position area does not depend on ws; a click in it sets uscire to 99.
                if (
                        GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 721, 41, 20, 17) && this.MoS.MouseLeftPress == 1
                    )
                    {
                        this.uscire = 99;
                    }
                //*** Area visualizzazione
                int W1 = this.ws / 20;

                // This must match Draw's grid origin, or clicks would land on different cells from
                // the ones drawn.
                int X = W1 + 20;
                int Y = 100;
                char a = 'A';
                for (int c = 0; c <= 1; c++)
                {
                    for (int d = 0; d <= 14; d++)
                    {
                        if (this.MoS.MouseLeftPress == 1 && GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X + (d * 40), Y + (c * 40), 39, 39))
                        {
                            // '^' confirms only when there is text. On an empty name it falls
                            // through to the last branch, where a < '[' fails and nothing happens.
                            // Example: row 1, column 14 is 'A' + 15 + 14 = '^'.
                            if (a == '^' && this.Testo.Length > 0)
                            {
                                this.uscire = 1;
                                this.NomeUtente = this.Testo;
                            }
                            else if (a == '\\')
                            {
                                // Backspace; on empty text it does nothing.
                                if (this.Testo.Length > 0)
                                    this.Testo = this.Testo.Remove(this.Testo.Length - 1, 1);
                            }
                            else if (a == '[' && this.Testo.Length < 20)
                                this.Testo += " ";
                            else
                            {
                                // Only A to Z pass a < '['; ']' also reaches this branch and is
                                // ignored.
                                if (this.Testo.Length < 20 && a < '[')
                                    this.Testo += a;
                            }
                        }

                        a = (char)(a + 1);
                    }

                }
            }
            else
                this.Trasp += 10;
        }

    }
}
