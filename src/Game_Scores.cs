/*
 * Shows a high-score popup read from Scores.ini, with four tabs that filter rows by mode. Each
 * update raises Trasp by 10 until it reaches 240, and only then are clicks handled; Draw uses
 * Trasp as the popup's alpha. Clicking a tab sets status, which the next Draw uses to choose
 * lines. Clicking the close box sets uscire to 1, which this class never clears.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WelvoDex;
using System.IO;
using System.Reflection;

namespace WelvoDex
{
    public class Game_Scores : Microsoft.Xna.Framework.DrawableGameComponent
    {
        int ws;
        int hs;
        SpriteBatch spriteBatch;
        ContentManager G_Content;
        /// <summary>
        /// ALL shows every line. Any other value is matched, ignoring case, against the fourth
        /// field of a line.
        /// </summary>
        public string status="ALL";
        SpriteFont fontLT, fontSc;
        public Texture2D popup_big;
        public Texture2D Button;
        public int uscire = 0;
        public byte Trasp = 0;


        private Game_MouseSettings MoS = new Game_MouseSettings();

        public Game_Scores(Game game)
            : base(game)
        {
        }


        public override void  Initialize()
        {
            G_Content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create your textures here
            ws = GraphicsDevice.PresentationParameters.BackBufferWidth;
            hs = GraphicsDevice.PresentationParameters.BackBufferHeight;

            MoS.Mouse = G_Content.Load<Texture2D>("content\\_000_Common\\Cursor");
            fontLT = G_Content.Load<SpriteFont>("content\\Fonts\\fontLT");
            fontSc = G_Content.Load<SpriteFont>("content\\Fonts\\FontScore");
            popup_big = G_Content.Load<Texture2D>("content\\_000_Common\\PopupBig");
            Button = G_Content.Load<Texture2D>("content\\_000_Common\\Button");

            //create spritebatch
            spriteBatch = new SpriteBatch(GraphicsDevice);

        }





        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            int ba;
            int bs;

            // The popup leaves a margin of one twentieth of the screen on each side. At 800 by
            // 600, ba is 40 and bs is 30, so the popup is 720 by 540 at 40, 30.
            ba = ws / 20;
            bs = hs / 20;
            spriteBatch.Draw(popup_big, new Rectangle(ba, bs, ws - (ba * 2), hs - (bs * 2)), new Color(255, 255, 255, (int)Trasp));
            spriteBatch.DrawString(fontLT, "High Scores", new Vector2(ba +20 , bs + 10), Color.White);
            
            // These tab rectangles must match the hit boxes in Update. The tab for the current
            // status is tinted yellow.
            spriteBatch.Draw(Button, new Rectangle(ba + 20 , bs + 60, 80, 40), status == "ALL" ? Color.Yellow :Color.White);
            ScriviTesto("ALL", new Vector2(ba + 25, bs + 62), 255);
            spriteBatch.Draw(Button, new Rectangle(ba + 120, bs + 60, 110, 40), status == "EASY" ? Color.Yellow :Color.White);
            ScriviTesto("EASY", new Vector2(ba + 125, bs + 62), 255);
            spriteBatch.Draw(Button, new Rectangle(ba + 250, bs + 60, 180, 40), status == "RANDOM" ? Color.Yellow :Color.White);
            ScriviTesto("RANDOM", new Vector2(ba + 255, bs + 62), 255);
            spriteBatch.Draw(Button, new Rectangle(ba + 450, bs + 60, 140, 40), status == "STORY" ? Color.Yellow : Color.White);
            ScriviTesto("STORY", new Vector2(ba + 455, bs + 62), 255);
            // DrawScores opens and reads the file on every Draw, so a score added by AddScorePC
            // shows on the next frame.
            DrawScores();
            
            MoS.DrawMouse(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);

        }

        private void DrawScores()
        {
            string codeBase = AppContext.BaseDirectory;
            // Scores.ini sits next to the executable.
            codeBase = Path.Combine(codeBase, "Scores.ini");
            if (File.Exists(codeBase))
            {
                using StreamReader SR1 = new StreamReader(codeBase);
                // Rows start at y 150 and step by 20. The check after each line stops the list at
                // 19 drawn rows, the last one at y 510.
                int y1 = 150;
                while (SR1.EndOfStream == false)
                {
                    string linea = SR1.ReadLine();
                    string[] pp;
                    pp = linea.Split('|');
                    bool inserisci = false;
                    if (status == "ALL") inserisci = true;
                    // The match ignores case, so the RANDOM tab matches the Random that AddScorePC
                    // writes for an empty mode.
                    if (pp.Length > 3 && status.ToUpper() == pp[3].ToUpper()) inserisci = true;
                    if (inserisci)
                    {
                        // Points are left-padded with zeros to 7 digits so the right-aligned
                        // column stays even, for example "450" becomes "0000450". A line with no
                        // '|' has no points, and only its name is drawn.
                        string testo1 = pp.Length > 1 ? pp[1] : "";
                        while(testo1.Length<7) testo1="0"+testo1;
                        string testo2 = pp[0];
                        // Names are cut to 10 characters so they fit before the date column at x
                        // 220.
                        if (testo2.Length > 10)
                        {
                            testo2 = testo2.Substring(0, 10);
                        }
                        ScriviTestoSC(testo2, new Vector2(60, y1), 255);
                        if (pp.Length > 1)
                        {
                            ScriviTestoSC(testo1, new Vector2(670, y1), 255);
                        }
                        if (pp.Length > 2)
                        {
                            ScriviTestoSC(pp[2], new Vector2(220, y1), 255);
                        }
                        string testo3 = "";
                        if (pp.Length > 3)
                        {
                            testo3 = pp[3];
                        }
                        // A world or level stored as X, the value AddScorePC writes for an empty
                        // one, is left out. For example, mode Story with world X and level 5 shows
                        // as Story Level:5.
                        if (pp.Length > 4)
                        {
                            if (pp[4] != "X")
                            {
                                testo3 = testo3 + " - World:" + pp[4];

                            }
                        }
                        if (pp.Length >5)
                        {
                            if (pp[5] != "X")
                            {
                                testo3 = testo3 + " Level:" + pp[5];
                            }
                        }
                        ScriviTestoSC(testo3, new Vector2(340, y1), 255);
                        y1 = y1 + 20;
                    }
                    if (y1 > 520)
                    {
                        break;
                    }
                    
                }
                SR1.Close();
            }
            



        }
        /// <summary>
        /// Draws the text twice: first in black, offset 2 pixels down and right as a shadow, then
        /// in white on top. trasparente is the alpha of both.
        /// </summary>
        private void ScriviTesto(string testo, Vector2 pos, byte trasparente)
        {
            spriteBatch.DrawString(fontLT, testo, 
                new Vector2(pos.X + 2, pos.Y + 2),
                new Color(0, 0, 0, (int)trasparente));
            spriteBatch.DrawString(fontLT, testo, pos, new Color(255, 255, 255, (int)trasparente));
        }
        /// <summary>
        /// Same shadowed drawing, with the score font and yellow text.
        /// </summary>
        private void ScriviTestoSC(string testo, Vector2 pos, byte trasparente)
        {
            spriteBatch.DrawString(fontSc, testo,
                new Vector2(pos.X + 2, pos.Y + 2),
                new Color(0, 0, 0, (int)trasparente));
            spriteBatch.DrawString(fontSc, testo, pos, new Color(255, 255, 0, (int)trasparente));
        }

        public override void Update(GameTime gameTime)
        {
            MoS.CheckButtons(Mouse.GetState());
            // Trasp must start at a multiple of 10 no higher than 240 to land exactly on 240. From
            // 0 this takes 24 updates.
            if (Trasp == 240)
            {
                // The close box uses absolute screen coordinates (721, 41, size 20 by 17) and is
                // not offset by ba and bs like the tabs.
                if (GalveTro.isInside(MoS.X1, MoS.Y1, 721, 41, 20, 17))
                {
                    // Testing for 1 reacts only on the first update of a press, so holding the
                    // button does not repeat the click.
                    if (MoS.MouseLeftPress == 1)
                    {
                        uscire = 1;
                    }
                }
                int ba;
                int bs;

                ba = ws / 20;
                bs = hs / 20;
                if (GalveTro.isInside(MoS.X1, MoS.Y1, ba + 20, bs + 60, 80, 40))
                {
                    if (MoS.MouseLeftPress == 1)status = "ALL";
                }
                if (GalveTro.isInside(MoS.X1, MoS.Y1, ba + 120, bs + 60,110,40))
                {
                    if (MoS.MouseLeftPress == 1)status = "EASY";
                }
                if (GalveTro.isInside(MoS.X1, MoS.Y1, ba + 250, bs + 60, 180, 40))
                {
                    if (MoS.MouseLeftPress == 1) status = "RANDOM";
                }
                if (GalveTro.isInside(MoS.X1, MoS.Y1, ba + 450, bs + 60, 140, 40))
                {
                    if (MoS.MouseLeftPress == 1) status = "STORY";
                }
            }
            else
            {
                Trasp += 10;
            }

        }
    }
}
