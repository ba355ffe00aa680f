/*
 * Draws a centred end-of-game popup and fades it in by raising Trasp by 5 on each update until it
 * reaches 240. Depending on modalita, the popup shows either a new-record panel with the score or
 * a GAME OVER banner. Input is read only after the fade is complete. At that point a click on one
 * of two hit areas, or the Escape key, sets uscire to 1 for the owning code to read. Reset
 * restarts the fade for a later showing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WelvoDex
{
    public class Game_Perso : DrawableGameComponent
    {

        private Game_MouseSettings MoS = new Game_MouseSettings();
        private int ws, hs;
        private SpriteBatch spriteBatch;
        private ContentManager G_Content;

        private SpriteFont fontLT, fontBig;
        private Texture2D Popup_LT, NewRecord;

        public int uscire;
        public byte Trasp;
        public double Punti;

        public string modalita = "";

        public Game_Perso(Game game)
            : base(game)
        {

        }

        /// <summary>
        /// Without this, a reused popup would come back already opaque, with input live and uscire
        /// possibly still set to 1.
        /// </summary>
        public void Reset()
        {
            Trasp = 0;
            uscire = 0;
        }

        public override void Initialize()
        {
            // LoadContent loads every asset through this manager, so Initialize has to run first.
            G_Content = new ContentManager(Game.Services);

            base.Initialize();
        }


        protected override void LoadContent()
        {
            //Larghezza e Altezza della superficie su cui disegnare
            ws = GraphicsDevice.PresentationParameters.BackBufferWidth;
            hs = GraphicsDevice.PresentationParameters.BackBufferHeight;

            MoS.Mouse = G_Content.Load<Texture2D>(@"content\_000_Common\Cursor");
            
            fontLT = G_Content.Load<SpriteFont>(@"content\Fonts\fontLT");
            fontBig = G_Content.Load<SpriteFont>(@"content\Fonts\fontBig");

            Popup_LT = G_Content.Load<Texture2D>(@"content\_000_Common\PopupLT");
            NewRecord = G_Content.Load<Texture2D>(@"content\_005_Play\Lost\New Record");

            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // These offsets centre the texture. For example, ws 800 and a texture width of 400
            // give xx 200, so the destination width ws - 2*xx comes back to 400.
            int xx = (ws / 2) - (Popup_LT.Width / 2);
            int yy = (hs / 2) - (Popup_LT.Height / 2);
            if (modalita == "Win")
            {
                // Only the images follow Trasp here. The texts in this branch use opaque colours,
                // so they show at full strength during the fade.
                spriteBatch.Draw(Popup_LT, new Rectangle(xx, yy, ws - (xx * 2), hs - (yy * 2)), new Color(255, 255, 255, (int)Trasp));
                spriteBatch.Draw(NewRecord, new Vector2(xx + 180, yy + 5), new Color(255, 255, 255, (int)Trasp));
                spriteBatch.DrawString(fontLT, "New Record", new Vector2(xx + 10, yy + 10), Color.White);
                
                // The black copy is drawn 3 pixels down and right of the yellow one, which gives
                // the score a drop shadow.
                spriteBatch.DrawString(fontLT, "Score :" + Punti, new Vector2(xx + 23, yy + 123), Color.Black);
                spriteBatch.DrawString(fontLT, "Score :" + Punti, new Vector2(xx + 20, yy + 120), Color.Yellow);
            }
            else
            {
                spriteBatch.Draw(Popup_LT, new Rectangle(xx, yy, ws - (xx * 2), hs - (yy * 2)), new Color(255, 255, 255, (int)Trasp));
                // The black text is offset by 2 pixels to act as a shadow. Unlike the Win branch,
                // this text fades in with Trasp.
                spriteBatch.DrawString(fontBig, "GAME", new Vector2((ws / 2) - (Popup_LT.Width / 2) + 82, yy + 62), new Color(0, 0, 0, (int)Trasp));
                spriteBatch.DrawString(fontBig, "OVER", new Vector2((ws / 2) - (Popup_LT.Width / 2) + 82, yy + 152), new Color(0, 0, 0, (int)Trasp));
                spriteBatch.DrawString(fontBig, "GAME", new Vector2((ws / 2) - (Popup_LT.Width / 2) + 80, yy + 60), new Color(255, 255, 0, (int)Trasp));
                spriteBatch.DrawString(fontBig, "OVER", new Vector2((ws / 2) - (Popup_LT.Width / 2) + 80, yy + 150), new Color(255, 255, 0, (int)Trasp));
            }
            MoS.DrawMouse(spriteBatch);

            spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            MoS.CheckButtons(Mouse.GetState());

            // Trasp steps through 0, 5, 10 and so on, and 240 is a multiple of 5. So this equality
            // is met exactly after 48 updates, and the increment below then stops.
            if (Trasp == 240)
            {
                //Uscire
                if (MoS.MouseLeftPress == 1 && GalveTro.isInside(MoS.X1, MoS.Y1, 569, 166, 20, 17))
                {
                    uscire = 1;
                }
                int xx = (ws / 2) - (Popup_LT.Width / 2);
                int yy = (hs / 2) - (Popup_LT.Height / 2);
                // This hit area is 120 by 40 and sits 45 pixels above the bottom edge of the
                // popup.
                if (MoS.MouseLeftPress == 1 && GalveTro.isInside(MoS.X1, MoS.Y1, xx + 135, yy + Popup_LT.Height - 45, 120, 40))
                {
                    uscire = 1;
                }
                if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    uscire = 1;
                    return;
                }
            }
            else
            {
                Trasp += 5;
            }
        }
    }
}
