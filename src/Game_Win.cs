/*
 * Runs the victory screen: a background fading in from black, a title, fireworks and a rippled
 * lower half of the frame, with an Exit button and cursor on top. Draw renders the scene into an
 * off-screen target, copies it to the back buffer, then redraws the band from y 300 to 600 through
 * the water effect. Update fades in 10 per frame up to 240, then launches rockets that burst into
 * sparks, all kept in Pazzi. Initialize must run before LoadContent.
 */
using System;
using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WelvoDex
{
    public class Game_Win : Microsoft.Xna.Framework.DrawableGameComponent
    {
        int ws;
        int hs;

        SpriteBatch spriteBatch;
        ContentManager G_Content;

        SpriteFont fontBig;
        SpriteFont fontlt;


        public Texture2D back;        
        public Texture2D Button;
        public Texture2D fire;

        Effect water;
        RenderTarget2D mainTarget;
        /// <summary>
        /// Size of the next rocket wave; waves of 1, 6, 11 and 16 follow while it is under 20,
        /// after which it stays at 21.
        /// </summary>
        int tempo = 1;

        /// <summary>
        /// Shared by every particle and by the effect's delta value.
        /// </summary>
        public Random rr = new Random();
        public int uscire;
        /// <summary>
        /// Fade alpha and input gate; Reset leaves it unchanged.
        /// </summary>
        public byte Trasp;

        ArrayList Pazzi = new ArrayList();
        Game_MouseSettings MoS = new Game_MouseSettings();
        
        #region INIT AREA -------------------------------------------------------       

        public Game_Win(Game game)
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
            Button = G_Content.Load<Texture2D>(@"content/_000_Common/Button");
            fontBig = G_Content.Load<SpriteFont>(@"content/Fonts/fontBig");
            fontlt = G_Content.Load<SpriteFont>(@"content/Fonts/fontLT");
            
            back = G_Content.Load<Texture2D>(@"content/_005_Play/win/back");            
            fire = G_Content.Load<Texture2D>(@"content/_005_Play/win/fire");

            water = G_Content.Load<Effect>(@"content/fx/water");
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
            // Sized to the back buffer so the copy in Draw lines up pixel for pixel.
            mainTarget = new RenderTarget2D(GraphicsDevice, ws, hs, false, SurfaceFormat.Color, DepthFormat.None);
        }

        public void Reset()
        {
            // Clears particles, restarts waves at one rocket and drops the exit request.
            Pazzi.Clear();
            tempo = 1;
            uscire = 0;
        }

        /// <summary>
        /// Each rocket carries 25 children, the sparks it releases when it burns out.
        /// </summary>
        void Spara()
        {
            Fuoco x = new Fuoco(25, rr);
            Pazzi.Add(x);
        }

        #endregion ---------------------------------------------------------------

        public override void Draw(GameTime gameTime)
        {
            
            this.GraphicsDevice.SetRenderTarget(0, mainTarget);
            this.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // Drawn over the black clear, so a rising Trasp fades the background in from black.
            spriteBatch.Draw(back, Vector2.Zero, new Color(255, 255, 255, (int)Trasp));
            spriteBatch.DrawString(fontBig, "CONGRATULATIONS!!", new Vector2(20, 20), Color.White);

            foreach (Fuoco x in Pazzi)
            {
                spriteBatch.Draw(fire, new Vector2(x.Xa, x.Ya), x.c1);
            }

            spriteBatch.End();
            this.GraphicsDevice.SetRenderTarget(0, null);

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.Draw(mainTarget.GetTexture(), Vector2.Zero, Color.White);            
            spriteBatch.End();

            // Next(1, 3) yields 1 or 2, so delta varies between frames.
            water.Parameters["delta"].SetValue(rr.Next(1,3));
            water.Parameters["theta"].SetValue(1);
            water.Parameters["horizon"].SetValue(1);
            water.Begin();

            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            EffectPass pass = water.CurrentTechnique.Passes[0];
            pass.Begin();
            // Source and destination are the same fixed band, 800 wide from y 300, so with
            // blending off the effect's output replaces the lower half of the copied frame.
            spriteBatch.Draw(mainTarget.GetTexture(), new Rectangle(0, 300, 800, 300), new Rectangle(0, 300, 800, 300), Color.White);            
            pass.End();
            spriteBatch.End();
            water.End();

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // The Exit button appears once tempo passes 15, that is after the 11-rocket wave is
            // launched.
            if (tempo > 15)
            {
                spriteBatch.Draw(Button, new Rectangle(690, 530, 110, 60), Color.White);
                spriteBatch.DrawString(fontlt, "Exit", new Vector2(710, 540), Color.White);
            }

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
                if (GalveTro.isInside(MoS.X1, MoS.Y1, 690, 530, 110, 60))
                {
                    if (MoS.MouseLeftPress == 1) { uscire = 1; }
                }

                #region --- Fuochi

                if (tempo < 20)
                {
                    // A new wave waits until every rocket and spark of the last one has been
                    // removed.
                    if (Pazzi.Count == 0)
                    {
                        for (int i = 0; i < tempo; i++)
                        {
                            Spara();
                        }
                        tempo += 5;
                    }
                }else
                {
                    // Once tempo reaches 21, one rocket launches every update.
                    Spara();
                }

                // Going backwards keeps indexes valid after RemoveAt. A particle whose life hit 0
                // last update is removed only now, so it is drawn once at its final spot.
                for (int i = Pazzi.Count-1; i >= 0; i--)
                {
                    Fuoco x = (Fuoco)Pazzi[i];
                    if (x.live == 0){ Pazzi.RemoveAt(i);}                    
                }

                // Count is read on each pass, so sparks added below are reached in this same loop
                // and take their first step at once.
                for (int i = 0; i < Pazzi.Count; i++)
                {
                    Fuoco x = (Fuoco)Pazzi[i];

                    if (x.live > 0)
                    {
                        x.live -= 1;
                        x.Xa += x.dirX;
                        x.Ya += x.dirY;

                        if (x.live == 0)
                        {

                            // Rockets have 25 children and sparks 0, so only rockets burst.
                            for (int j = 0; j < x.children; j++)
                            {
                                Fuoco y = new Fuoco(0,rr);

                                y.ImpostaChildren(x.Xa, x.Ya, rr, x.c1, 0);
                                Pazzi.Add(y);

                            }

                        }

                    }

                }


                #endregion
            }
            else
            {
                Trasp += 10;
            }

        }

        /// <summary>
        /// One firework particle: either a rocket rising from y 320 or a spark thrown out by a
        /// burst.
        /// </summary>
        class Fuoco
        {
            public int Xa;
            public int Ya;
            public Color c1;
            public int dirX;
            public int dirY;
            public int live;
            public int children;

            public Fuoco(int Xchildren, Random rr)
            {
                this.Xa = rr.Next(1, 800);
                this.Ya = 320;
                this.dirX = 0;

                // Rising 7 to 9 pixels a frame for 26 to 36 frames, a rocket bursts between y 138
                // and y -4.
                this.dirY = -6 - rr.Next(1, 4);
                this.live = 25 + rr.Next(1, 12);
                children = Xchildren;

                c1 = new Color(rr.Next(1, 255), rr.Next(1, 255), rr.Next(1, 255), 200);
            }

            /// <summary>
            /// Turns the particle into a spark at the burst point, overwriting the constructor's
            /// values: dirX -5 to 5, dirY -8 to 2, life 21 to 31, parent's RGB.
            /// </summary>
            public void ImpostaChildren(int x1, int y1, Random rr, Color x, int Xchildren)
            {
                int risultato = rr.Next(1, 12);
                
                Xa = x1;
                Ya = y1;
                dirX = 6 - rr.Next(1, 12);
                dirY = (3 - rr.Next(1, 12));
                live = 20 + rr.Next(1, 12);
                children = Xchildren;

                if (children < 0) { children = 0; }

                // Sparks keep the rocket's RGB but are fully opaque, where the rocket had alpha
                // 200.
                c1 = new Color(x.R, x.G, x.B, (byte)255);
            }


        }
    }
}
