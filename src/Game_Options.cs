/*
 * Shows an options popup that fades in and lets the mouse toggle the global music and effects
 * settings, or set uscire to 1 through a fixed close area. Draw and Update each compute the
 * popup's centered position from the cached back-buffer size ws and hs, so the button rectangles
 * drawn and the ones hit-tested match. The popup's alpha Trasp climbs by 10 per update to 240 and
 * clicks are read only after that, while the buttons and labels are drawn opaque from the first
 * frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WelvoDex
{
    public class Game_Options : DrawableGameComponent
    {
        private int ws;
        private int hs;
        private SpriteBatch spriteBatch;
        private Texture2D Tasto;
        public byte Trasp = 0;
        public int uscire;
        private ContentManager G_Content;
        private SpriteFont fontLT;
        private Game_MouseSettings MoS = new Game_MouseSettings();
        private Texture2D popup_LT;
        public Game_Options(Game game) : base(game) { }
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
            this.fontLT = this.G_Content.Load<SpriteFont>("content\\Fonts\\fontLT");
            this.popup_LT = this.G_Content.Load<Texture2D>("content\\_000_Common\\PopupLT");
            // One button texture is reused for both toggles, and its size sets both hit
            // rectangles.
            this.Tasto = this.G_Content.Load<Texture2D>("content\\_000_Common\\Button");
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
        }
        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Centers the popup; for example an 800x600 buffer and a 600x400 popup texture give
            // (100,100).
            int x = (this.ws - this.popup_LT.Width) / 2;
            int y = (this.hs - this.popup_LT.Height) / 2;
            this.spriteBatch.Draw(this.popup_LT, new Vector2(x, y), new Color(255, 255, 255, (int)this.Trasp));
            this.spriteBatch.DrawString(this.fontLT, "Options", new Vector2(x + 20, y + 10), Color.White);
            this.spriteBatch.Draw(this.Tasto, new Rectangle(x + 40, y + 90, this.Tasto.Width, this.Tasto.Height), new Color(255, 255, 255, 255));
            this.spriteBatch.Draw(this.Tasto, new Rectangle(x + 40, y + 180, this.Tasto.Width, this.Tasto.Height), new Color(255, 255, 255, 255));
            // Each label sits 30 px right of and 20 px below its button's corner; an OFF setting
            // is drawn in grey (200) rather than white.
            if (GameSettings.MYMusic)
            {
                this.spriteBatch.DrawString(this.fontLT, "Music ON", new Vector2(x + 70, y + 110), new Color(255, 255, 255, 255));
            }
            else
            {
                this.spriteBatch.DrawString(this.fontLT, "Music OFF", new Vector2(x + 70, y + 110), new Color(200, 200, 200, 255));
            }
            if (GameSettings.MYEffects)
            {
                this.spriteBatch.DrawString(this.fontLT, "Effects ON", new Vector2(x + 70, y + 200), new Color(255, 255, 255, 255));
            }
            else
            {
                this.spriteBatch.DrawString(this.fontLT, "Effects OFF", new Vector2(x + 70, y + 200), new Color(200, 200, 200, 255));
            }
            // The cursor is drawn last so it stays above the popup and buttons.
            this.MoS.DrawMouse(this.spriteBatch);
            this.spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Update(GameTime gameTime)
        {
            this.MoS.CheckButtons(Mouse.GetState());
            if (this.Trasp == 240)
            {
                int x = (this.ws - this.popup_LT.Width) / 2;
                int y = (this.hs - this.popup_LT.Height) / 2;
                // This close area is in absolute screen coordinates, not offset by x and y like
                // the buttons.
                if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, 569, 166, 20, 17) && this.MoS.MouseLeftPress == 1)
                {
                    this.uscire = 1;
                }
                if (this.MoS.MouseLeftPress == 1)
                {
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 40, y + 90, this.Tasto.Width, this.Tasto.Height))
                    {
                        // Turning music off stops the MediaPlayer if it is playing; turning it on
                        // here only flips the flag and starts nothing.
                        GameSettings.MYMusic = !GameSettings.MYMusic;
                        if (!GameSettings.MYMusic && MediaPlayer.State == MediaState.Playing)
                        {
                            MediaPlayer.Stop();
                        }
                    }
                    if (GalveTro.isInside(this.MoS.X1, this.MoS.Y1, x + 40, y + 180, this.Tasto.Width, this.Tasto.Height))
                    {
                        GameSettings.MYEffects = !GameSettings.MYEffects;
                        return;
                    }
                }
            }
            else
            {
                // Until the fade finishes no clicks are handled; from 0 this takes 24 updates.
                this.Trasp += 10;
            }
        }
    }
}
