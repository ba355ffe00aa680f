/*
 * Two confirmation popups, an exit prompt and a pause prompt asking about returning to the main
 * menu, share the same layout and logic. Each fades its popup background in through the byte
 * Trasp, 10 per update up to 240, and only then reads left clicks. A click on the left button sets
 * Risposta to "Yes", and a click on the right button or a fixed close area sets it to "No".
 * Risposta starts empty and Update never clears it, so a reader sees the last answer until it is
 * reset through the setter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WelvoDex
{
    /// <summary>
    /// Exit prompt titled "Exit Game?", with the Yes and No buttons side by side below the title
    /// inside the centered popup.
    /// </summary>
    public class Game_Exit : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        public byte Trasp;
        private ContentManager G_Content;
        /// <summary>
        /// Empty means no answer yet; Update only ever writes "Yes" or "No".
        /// </summary>
        private string risposta = "";
        public Texture2D Popup_LT;
        public Texture2D Tasti_menu;
        public string Risposta
        {
            get { return risposta; }
            set { risposta = value; }
        }
        private Game_MouseSettings MoS = new Game_MouseSettings();
        private SpriteFont fontLT;
        public Game_Exit(Game game) : base(game) { }
        public override void Initialize()
        {
            this.G_Content = new ContentManager(this.Game.Services);
            base.Initialize();
        }
        protected override void LoadContent()
        {
            this.MoS.Mouse = this.G_Content.Load<Texture2D>("content\\_000_Common\\Cursor");
            this.fontLT = this.G_Content.Load<SpriteFont>("content\\Fonts\\fontLT");
            this.Popup_LT = this.G_Content.Load<Texture2D>("content\\_000_Common\\PopupLT");
            this.Tasti_menu = this.G_Content.Load<Texture2D>("content\\_000_Common\\Buttons");
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
        }
        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Centered every frame from the current back-buffer size, using the same formula as
            // Update so the hover and click areas match.
            int x = (base.GraphicsDevice.PresentationParameters.BackBufferWidth - this.Popup_LT.Width) / 2;
            int y = (base.GraphicsDevice.PresentationParameters.BackBufferHeight - this.Popup_LT.Height) / 2;
            this.spriteBatch.Draw(this.Popup_LT, new Vector2(x, y), new Color(255, 255, 255, (int)this.Trasp));
            this.spriteBatch.DrawString(this.fontLT, "Exit Game?", new Vector2(x + 10, y + 10), Color.White);
            // Button alphas: 150 dims an idle button, and 255 shows it fully while the cursor is
            // over its 140x70 area.
            byte a = 150;
            byte b = 150;
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 20, y + 200, 140, 70))
            {
                a = 255;
            }
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 220, y + 200, 140, 70))
            {
                b = 255;
            }
            // The Buttons sheet is read as two 150x75 frames stacked vertically: the top frame
            // goes to the left (Yes) button at x+20, the one starting at y 75 to the right (No)
            // button at x+220, each scaled down to 140x70.
            this.spriteBatch.Draw(this.Tasti_menu, new Rectangle(x + 20, y + 200, 140, 70), new Rectangle(0, 0, 150, 75), new Color(255, 255, 255, (int)a));
            this.spriteBatch.Draw(this.Tasti_menu, new Rectangle(x + 220, y + 200, 140, 70), new Rectangle(0, 75, 150, 75), new Color(255, 255, 255, (int)b));
            // The cursor is drawn last, above the buttons.
            this.MoS.DrawMouse(this.spriteBatch);
            this.spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            this.MoS.CheckButtons(Mouse.GetState());
            if (this.Trasp == 240)
            {
                if (this.MoS.MouseLeftPress == 1)
                {
                    // This close area uses absolute screen coordinates, unlike the buttons, which
                    // follow the centered popup.
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 569, 166, 20, 17))
                    {
                        this.Risposta = "No";
                    }
                    int x = (base.GraphicsDevice.PresentationParameters.BackBufferWidth - this.Popup_LT.Width) / 2;
                    int y = (base.GraphicsDevice.PresentationParameters.BackBufferHeight - this.Popup_LT.Height) / 2;
                    // The checks run in order and each one overwrites Risposta, so if two areas
                    // overlapped, the later check would decide the answer.
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 20, y + 200, 140, 70))
                    {
                        this.Risposta = "Yes";
                    }
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 220, y + 200, 140, 70))
                    {
                        this.Risposta = "No";
                        return;
                    }
                }
            }
            else
            {
                // Clicks are ignored before the fade completes; 0 reaches 240 after 24 updates and
                // then stays there, since the increment only runs while Trasp is not 240.
                this.Trasp += 10;
            }
        }
    }
    /// <summary>
    /// Works like Game_Exit and differs only in its two text lines; a "Yes" answers the prompt's
    /// question about returning to the main menu.
    /// </summary>
    public class Game_Pause : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        public byte Trasp;
        private ContentManager G_Content;
        /// <summary>
        /// Starts empty; the owner reads Risposta and can reset it through the setter.
        /// </summary>
        private string risposta = "";
        public Texture2D Popup_LT;
        public Texture2D Tasti_menu;
        public string Risposta
        {
            get { return risposta; }
            set { risposta = value; }
        }
        private Game_MouseSettings MoS = new Game_MouseSettings();
        private SpriteFont fontLT;
        public Game_Pause(Game game) : base(game) { }
        public override void Initialize()
        {
            this.G_Content = new ContentManager(this.Game.Services);
            base.Initialize();
        }
        protected override void LoadContent()
        {
            this.MoS.Mouse = this.G_Content.Load<Texture2D>("content\\_000_Common\\Cursor");
            this.fontLT = this.G_Content.Load<SpriteFont>("content\\Fonts\\fontLT");
            this.Popup_LT = this.G_Content.Load<Texture2D>("content\\_000_Common\\PopupLT");
            this.Tasti_menu = this.G_Content.Load<Texture2D>("content\\_000_Common\\Buttons");
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
        }
        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            int x = (base.GraphicsDevice.PresentationParameters.BackBufferWidth - this.Popup_LT.Width) / 2;
            int y = (base.GraphicsDevice.PresentationParameters.BackBufferHeight - this.Popup_LT.Height) / 2;
            this.spriteBatch.Draw(this.Popup_LT, new Vector2(x, y), new Color(255, 255, 255, (int)this.Trasp));
            this.spriteBatch.DrawString(this.fontLT, "Game in pause", new Vector2(x + 20, y + 10), Color.White);
            // The second line of text sits 50 px below the title and above the buttons at y+200.
            this.spriteBatch.DrawString(this.fontLT, "Return to main menu?", new Vector2(x + 20, y + 60), Color.White);
            byte a = 150;
            byte b = 150;
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 20, y + 200, 140, 70))
            {
                a = 255;
            }
            if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 220, y + 200, 140, 70))
            {
                b = 255;
            }
            // Uses the same two sprite-sheet frames and hover dimming as Game_Exit.
            this.spriteBatch.Draw(this.Tasti_menu, new Rectangle(x + 20, y + 200, 140, 70), new Rectangle(0, 0, 150, 75), new Color(255, 255, 255, (int)a));
            this.spriteBatch.Draw(this.Tasti_menu, new Rectangle(x + 220, y + 200, 140, 70), new Rectangle(0, 75, 150, 75), new Color(255, 255, 255, (int)b));
            this.MoS.DrawMouse(this.spriteBatch);
            this.spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            this.MoS.CheckButtons(Mouse.GetState());
            if (this.Trasp == 240)
            {
                if (this.MoS.MouseLeftPress == 1)
                {
                    // The fixed-position close area answers "No", like the right button.
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 569, 166, 20, 17))
                    {
                        this.Risposta = "No";
                    }
                    int x = (base.GraphicsDevice.PresentationParameters.BackBufferWidth - this.Popup_LT.Width) / 2;
                    int y = (base.GraphicsDevice.PresentationParameters.BackBufferHeight - this.Popup_LT.Height) / 2;
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 20, y + 200, 140, 70))
                    {
                        this.Risposta = "Yes";
                    }
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 220, y + 200, 140, 70))
                    {
                        this.Risposta = "No";
                        return;
                    }
                }
            }
            else
            {
                // Fade step; no input is taken until Trasp reaches 240.
                this.Trasp += 10;
            }
        }
    }
}
