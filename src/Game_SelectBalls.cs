/*
 * Lets the player set four ball counts with minus and plus buttons, capped at a combined 247, and
 * start or leave the screen. The counts live in the public px array: Update changes them on
 * clicks, and Draw shows each row with its ball sprite and sums them into totale. Exit choices are
 * reported through uscire, 1 for the fixed close area and 2 for Start Game. There is no fade gate,
 * so input works from the first update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    public class Game_SelectBalls : Microsoft.Xna.Framework.DrawableGameComponent
    {


        

        /// <summary>
        /// Puts the counts back to 62, 62, 62, 61, which add up to the 247 cap, and clears uscire.
        /// </summary>
        public void Reset()
        {
            
                px[0] = 62;
                px[1] = 62;
                px[2] = 62;
                px[3] = 61;

                this.uscire = 0;
        }
        //*** ***** ***** ***** ***** ***** ***** ***** ***** *****
        int ws = 0, hs = 0;
        SpriteBatch spriteBatch;
        ContentManager G_Content = null;
        Texture2D Popup_Big, Tasto,Balls;

        SpriteFont fontLT;

        public int uscire = 0;
        
        /// <summary>
        /// Recomputed in every Draw for the Total Balls line.
        /// </summary>
        int totale = 247;
        /// <summary>
        /// Per-row alpha, set in Update to 255 when the cursor is over the row's button strip and
        /// to 150 otherwise.
        /// </summary>
        byte[] trasp = new byte[4];
        /// <summary>
        /// Starts with the same values Reset restores.
        /// </summary>
        public int[] px = new int[4] { 62, 62, 62, 61 };
        Game_MouseSettings MoS = new Game_MouseSettings();



        #region *** OPERAZIONI DI VISUALIZZAZIONE MENU *** 
        public Game_SelectBalls(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            this.G_Content = new ContentManager(Game.Services);
            // Runs before base.Initialize, and so before LoadContent.
            GameSettings.Load();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.ws = this.GraphicsDevice.PresentationParameters.BackBufferWidth;
            this.hs = this.GraphicsDevice.PresentationParameters.BackBufferHeight;
            this.MoS.Mouse = this.G_Content.Load<Texture2D>(@"content\_000_Common\Cursor");
            this.fontLT = G_Content.Load<SpriteFont>(@"content\Fonts\fontLT");

            this.Popup_Big = this.G_Content.Load<Texture2D>(@"content\_000_Common\PopupBig");
            this.Tasto = this.G_Content.Load<Texture2D>(@"content\_000_Common\Button");
            this.Balls = this.G_Content.Load<Texture2D>(@"content\_005_Play\Balls");
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            int X = 0, Y = 0;
            // Rows are centered on the button texture's width, and Update uses the same formula
            // for its hit tests.
            X = (this.ws - this.Tasto.Width) / 2;

            //*** Area visualizzazione
            int W1 = this.ws / 20;
            int H1 = this.hs / 20;

            spriteBatch.Draw(Popup_Big, new Rectangle(W1, H1, (this.ws - (W1 * 2)), (this.hs - (H1 * 2))), new Color(255, 255, 255, 240));
            
            spriteBatch.DrawString(this.fontLT, "Select Balls", new Vector2(W1 + 20, H1 + 10), Color.White);

            // Rebuilt from px here.
            this.totale = 0;
            for (int c = 0; c < 4; c++)
            {
                #region ***PULSANTI

                // Rows start five twentieths of the height down with a pitch of three twentieths:
                // with hs 600, H1 is 30 and the rows sit at Y 150, 240, 330 and 420.
                Y = (H1 * 5) + (c * (H1 * 3));
                
                //*** -
                spriteBatch.Draw(Tasto, new Rectangle(X, Y, 50,50), new Color(255, 255, 255, (int)this.trasp[c]));
                spriteBatch.DrawString(this.fontLT, "-", new Vector2(X + 20, Y + 3), new Color(255, 255, 0, (int)this.trasp[c]));

                //*** +
                spriteBatch.Draw(Tasto, new Rectangle(X + 110, Y, 50, 50), new Color(255, 255, 255, (int)this.trasp[c]));
                spriteBatch.DrawString(this.fontLT, "+", new Vector2(X + 130, Y + 3), new Color(255, 255, 0, (int)this.trasp[c]));

                spriteBatch.DrawString(this.fontLT, " " + this.px[c], new Vector2(X + 55, Y + 3), new Color(255, 255, 0, (int)this.trasp[c]));

                // Row c shows sprite c+1 from the first row of the Balls sheet at full alpha,
                // ignoring the row highlight.
                spriteBatch.Draw(this.Balls, new Rectangle(X +190 , Y+3, 42, 42), GetSpritePalla(c+1,1), new Color(255,255, 255, 255));
                this.totale += this.px[c];
                #endregion
            }
            // The total label sits at a fixed Y of 480, independent of hs.
            spriteBatch.DrawString(this.fontLT, "Total Balls:" + this.totale + "/247", new Vector2(X - 50, 480), new Color(255, 255, 0, 255));

            //*** Start Game
            byte T = 180;
            // Start Game button at a fixed 500,500 with size 180x50; it brightens to 255 on hover,
            // and Update tests the same rectangle.
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 500, 500, 180, 50))
                T = 255;
            spriteBatch.Draw(Tasto, new Rectangle(500, 500, 180, 50), new Color(255, 255, 255, (int)T));
            spriteBatch.DrawString(this.fontLT, "Start Game", new Vector2(515, 505), new Color(255, 255, 0, (int)T));

            if (this.Enabled)
                this.MoS.DrawMouse(this.spriteBatch);


            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        /// <summary>
        /// Picks a 42x42 cell from the Balls sheet at column sp1-1 and row livello-1. Example: sp1
        /// 3 and livello 1 give (84, 0, 42, 42).
        /// </summary>
        private Rectangle GetSpritePalla(int sp1, int livello)
        {
            int offX = (sp1 - 1) * 42;
            return new Rectangle(offX, (livello-1)*42, 42, 42);
        }

        public override void Update(GameTime gameTime)
        {

            this.MoS.CheckButtons(Mouse.GetState());
          
            //*** Area visualizzazione
            int H1 = this.hs / 20;

            // Both exit areas are checked on every update; they do not overlap, so at most one of
            // them sets uscire.
            if (
                GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 721, 41, 20, 17) && this.MoS.MouseLeftPress == 1
            )
            {
                this.uscire = 1;
            }
            if (
                GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 500, 500, 180, 50) && this.MoS.MouseLeftPress == 1
            )
            {
                this.uscire = 2;
            }

            int Y = 0,X=0;
            
            //*** Aggiornamento slide
            for (int c = 0; c < 4; c++)
            {
                this.trasp[c] = 150;
                Y = (H1 * 5) + (c * (H1 * 3));
                // The 160-wide strip covers the minus button (X to X+50), the count text and the
                // plus button (X+110 to X+160).
                X = (this.ws - this.Tasto.Width) / 2;
                if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X, Y, 160, this.Tasto.Height))
                {
                    this.trasp[c] = 255;
                    // Accepts any MouseLeftPress of 1 or more, unlike the == 1 tests used for the
                    // exit areas.
                    if (this.MoS.MouseLeftPress >= 1)
                    {
                        // Minus stops at 0, so no count goes negative.
                        if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X, Y, 50, 50) && this.px[c] > 0) 
                            this.px[c]--;

                        // The total is summed from px here, so the cap holds even when several
                        // Updates run between Draws; at 247 the + button does nothing.
                        if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X + 110, Y, 50, 50) && this.px.Sum() < 247) 
                            this.px[c]++;
                        
                    }
                }
            }

            
        }
        
    }
}
