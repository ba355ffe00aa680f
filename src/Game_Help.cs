/*
 * Shows the help screen as a drawable component: a popup frame inset by one twentieth of the back
 * buffer on each side, the help image, a title and the mouse cursor. Initialize creates the
 * content manager that LoadContent loads from, so it must run first. Update fades the popup in by
 * raising Trasp 10 per frame. Only once Trasp reads 240 does a click on the close area set uscire
 * to 1. Nothing here sets Trasp or uscire back to 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WelvoDex
{
    public class Game_Help : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Back buffer size, read once in LoadContent and used by Draw to inset the popup.
        /// </summary>
        int ws;
        int hs;

        SpriteBatch spriteBatch;
        ContentManager G_Content;


        SpriteFont fontLT;
        public Texture2D popup_big;
        public Texture2D MYHelp;

        /// <summary>
        /// Becomes 1 on a left click in the close area once the fade is done; no code here clears
        /// it.
        /// </summary>
        public int uscire;
        /// <summary>
        /// Alpha of the popup and help image; reaching exactly 240 also enables input. From 0 the
        /// steps 0, 10, ..., 240 hit it after 24 updates.
        /// </summary>
        public byte Trasp;

        
        Game_MouseSettings MoS = new Game_MouseSettings();
        
        #region INIT AREA -------------------------------------------------------       

        public Game_Help(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            this.G_Content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            ws = this.GraphicsDevice.PresentationParameters.BackBufferWidth;
            hs = this.GraphicsDevice.PresentationParameters.BackBufferHeight;

            MoS.Mouse = this.G_Content.Load<Texture2D>(@"content/_000_Common/Cursor");

            fontLT = G_Content.Load<SpriteFont>(@"content/Fonts/fontLT");

            popup_big = G_Content.Load<Texture2D>(@"content/_000_Common/PopupBig");
            MYHelp = G_Content.Load<Texture2D>(@"content/_002_Menu/_023_MenuHelp/help");

            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
        }



        #endregion ---------------------------------------------------------------

        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // On an 800 by 600 back buffer lx is 40 and ly is 30, so the popup is 720 by 540 at
            // (40, 30).
            int lx = ws/20; int ly = hs/20;
            spriteBatch.Draw(popup_big, new Rectangle(lx, ly, ws - 2*lx, hs - 2*ly), new Color(255, 255, 255, (int)Trasp));
            spriteBatch.Draw(MYHelp, new Vector2(lx+30, ly+40), new Color(255, 255, 255, (int)Trasp));
            // The title is drawn in opaque white, so it shows in full before the fade finishes.
            spriteBatch.DrawString(fontLT, "Help", new Vector2(lx + 20, ly + 10), Color.White);

            MoS.DrawMouse(spriteBatch);

            spriteBatch.End();

            base.Draw(gameTime);

        }

        public override void Update(GameTime gameTime)
        {
            //Update Mouse Status
            MoS.CheckButtons(Mouse.GetState());

            if (Trasp == 240)
            {
                //exit button
                if (GalveTro.isInside(MoS.X1, MoS.Y1, 721, 41, 20,17))
                {
                    if (MoS.MouseLeftPress == 1) { uscire = 1; }
                }
            }
            else
            {
                Trasp += 10;
            }

        }

    }
}
