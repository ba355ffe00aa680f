/*
 * Shows four user slots named from GameSettings.Utenti and writes the choice straight into the
 * static GameSettings.selectedUSer. A click on a slot stores its index, 0 to 3, and a click in the
 * fixed close area stores 99. Input waits until the Trasp fade reaches 240, and until then Update
 * only raises Trasp by 10.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    public class Game_SelectUSer : Microsoft.Xna.Framework.DrawableGameComponent
    {

        int ws = 0, hs = 0;
        SpriteBatch spriteBatch;
        ContentManager G_Content = null;
        Texture2D Popup_Big, Tasto;

        SpriteFont fontLT;

        /// <summary>
        /// Popup alpha and input gate; counting from 0 by 10, it reaches 240 after 24 updates.
        /// </summary>
        public byte Trasp = 0;

        /// <summary>
        /// Per-slot alpha: 255 under the cursor and 150 otherwise, set in Update and read in Draw.
        /// </summary>
        byte[] trasp = new byte[4];
        Game_MouseSettings MoS = new Game_MouseSettings();

        #region *** OPERAZIONI DI VISUALIZZAZIONE MENU *** 
        public Game_SelectUSer(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            this.G_Content = new ContentManager(Game.Services);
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

            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            int X = 0, Y = 0;
            // Slots are centered by the button texture's width and use its full size, which
            // matches the hit boxes in Update.
            X = (this.ws - this.Tasto.Width) / 2;

            //*** Area visualizzazione
            int W1 = this.ws / 20;
            int H1 = this.hs / 20;

            spriteBatch.Draw(Popup_Big, new Rectangle(W1, H1, (this.ws - (W1 * 2)), (this.hs - (H1 * 2))), new Color(255, 255, 255, (int)Trasp));

            spriteBatch.DrawString(this.fontLT, "Select User", new Vector2(W1 + 20, H1 + 10), Color.White);


            for (int c = 0; c < 4; c++)
            {
                Y = (H1 * 5) + (c * (H1 * 3));
                spriteBatch.Draw(Tasto, new Rectangle(X, Y, this.Tasto.Width, this.Tasto.Height), new Color(255, 255, 255, (int)this.trasp[c]));
                // Reads Utenti[0] to Utenti[3], so the list must hold at least four users.
                spriteBatch.DrawString(this.fontLT, GameSettings.Utenti[c].Name, new Vector2(X + 10, Y + 8), new Color(255, 255, 0, (int)this.trasp[c]));
            }


            if (this.Enabled)
                this.MoS.DrawMouse(this.spriteBatch);


            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        public override void Update(GameTime gameTime)
        {

            this.MoS.CheckButtons(Mouse.GetState());
            int H1 = 0;
            int X = 0, Y = 0;
            if (this.Trasp == 240)
            {
                //*** Area visualizzazione
                H1 = this.hs / 20;

                // Checked before the slots, so a slot click in the same update would overwrite the
                // 99.
                if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 721, 41, 20, 17) && this.MoS.MouseLeftPress == 1)
                {
                    GameSettings.selectedUSer = 99;
                }
                //*** Aggiornamento slide
                for (int c = 0; c < 4; c++)
                {
                    this.trasp[c] = 150;
                    Y = (H1 * 5) + (c * (H1 * 3));
                    X = (this.ws - this.Tasto.Width) / 2;
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, X, Y, this.Tasto.Width, this.Tasto.Height))
                    {
                        this.trasp[c] = 255;
                        
                        if (this.MoS.MouseLeftPress == 1)
                        {
                            // Written on every update in which the press value is 1 and the cursor
                            // is on this slot.
                            GameSettings.selectedUSer = c;
                        }
                    }
                }

            }
            else
                this.Trasp += 10;
        }

    }
}
