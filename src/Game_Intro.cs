/*
 * Shows a start screen that fades in a stretched background and then a logo, and sets uscire to 1
 * once the player clicks or presses A. Update advances two byte alpha counters: Trasp rises by 10
 * per call until it is exactly 240, and only then do TraspLogo and input handling start. Draw
 * paints both textures with whichever alphas Update has reached.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    public class Game_Intro : DrawableGameComponent
    {
        private int ws;
        private int hs;
        private SpriteBatch spriteBatch;
        public int uscire;
        private ContentManager G_Content;
        private Texture2D Back_Inizio;
        private Texture2D Logo;
        /// <summary>
        /// Reaches 240 after 24 updates (0, 10, ... 240); Update tests for exactly 240, so the step
        /// has to divide it.
        /// </summary>
        private byte Trasp;
        private byte TraspLogo;
        private Game_MouseSettings MoS = new Game_MouseSettings();
        public Game_Intro(Game game) : base(game) { }
        public override void Initialize()
        {
            this.G_Content = new ContentManager(this.Game.Services);
            base.Initialize();
        }
        protected override void LoadContent()
        {
            this.ws = this.GraphicsDevice.PresentationParameters.BackBufferWidth;
            this.hs = this.GraphicsDevice.PresentationParameters.BackBufferHeight;
            this.MoS.Mouse = this.G_Content.Load<Texture2D>("content\\_000_Common\\Cursor");
            this.Back_Inizio = this.G_Content.Load<Texture2D>("content\\_001_Start\\Back");
            this.Logo = this.G_Content.Load<Texture2D>("content\\_000_Common\\Logo");
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
        }
        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            this.spriteBatch.Draw(this.Back_Inizio, new Rectangle(0, 0, this.ws, this.hs), new Rectangle(0, 0, 800, 600), new Color(255, 255, 255, (int)this.Trasp));
            // On an 800x600 buffer the logo is 700x200 at (50,50), leaving 50-pixel side margins
            // and using a third of the height.
            this.spriteBatch.Draw(this.Logo, new Rectangle(50, 50, this.ws - 100, this.hs / 3), new Color(255, 255, 255, (int)this.TraspLogo));
            this.spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            this.MoS.CheckButtons(Mouse.GetState());
            // Input is ignored until the background fade completes.
            if (this.Trasp == 240)
            {
                GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
                if (gamePad.IsConnected && gamePad.IsButtonDown(Buttons.A))
                {
                    this.uscire = 1;
                }
                if (this.MoS.MouseLeftPress == 1)
                {
                    this.uscire = 1;
                }
                // Moving 0 to 1 lets the range check below start the fade on this same call; the
                // logo alpha then runs 3, 5, ... 251, 253 and stops at 253.
                if (this.TraspLogo == 0)
                {
                    this.TraspLogo = 1;
                }
                if (this.TraspLogo > 0 && this.TraspLogo < 252)
                {
                    this.TraspLogo += 2;
                    return;
                }
            }
            else
            {
                this.Trasp += 10;
            }
        }
    }
}
