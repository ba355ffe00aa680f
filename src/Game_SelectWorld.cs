/*
 * Shows a 9 by 8 grid of level markers, one row per world, over map strips, and lets the player
 * pick any level up to the furthest one reached. mondo and level hold that furthest world and
 * level: markers before it are drawn brighter, it is drawn red, and worlds beyond mondo get an
 * overlay strip. Each update fades Trasp up by 10 to 240. After that, each update recomputes the
 * hovered marker into MondoSelect and LevelSelect, which Draw highlights and a click turns into
 * uscire = 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WelvoDex;
using System.Collections;

namespace WelvoDex
{
    public class Game_SelectWorld : Microsoft.Xna.Framework.DrawableGameComponent
    {
        int ws;
        int hs;
        SpriteBatch spriteBatch;
        ContentManager G_Content;

        SpriteFont fontLT;


        /// <summary>
        /// One marker: its screen position, a tint, and the world and level it stands for.
        /// </summary>
        class Punti
        {
            public int X1;
            public int Y1;
            public Color C1;
            public int World;
            public int Level;

        }

        private ArrayList Posti = new ArrayList();
        public Texture2D Back;
        public Texture2D Mappa;
        public Texture2D Sprite;
        public int uscire = 0;
        public byte Trasp = 0;
        public int mondo = 1;
        public int level = 1;
        public int MondoSelect = 0;
        public int LevelSelect = 0;

        private Game_MouseSettings MoS = new Game_MouseSettings();

        public Game_SelectWorld(Game game)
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
            Back = G_Content.Load<Texture2D>("content\\_004_SelectWorld\\Back");
            Mappa = G_Content.Load<Texture2D>("content\\_004_SelectWorld\\Mappa");
            Sprite = G_Content.Load<Texture2D>("content\\_004_SelectWorld\\Sprites");
            //create spritebatch
            spriteBatch = new SpriteBatch(GraphicsDevice);
            
            AggiungiPunti();
        }

        private void AggiungiPunti()
        {
            Posti.Clear();
            // Worlds are rows and levels are columns, 55 pixels apart. World 3, level 4 (ra 2, co
            // 3) sits at 365, 172.
            for (int ra = 0; ra < 9; ra++)
            {
                for (int co = 0; co < 8; co++)
                {
                    AggiungiPunto(ra + 1, co + 1, 200 + (co * 55), 62 + (ra * 55));
                }
            }
        }
        private void AggiungiPunto(int mondo, int livello,int xa, int ya)
        {
            Punti P1 = new Punti();
            P1.World = mondo;
            P1.Level = livello;
            P1.X1 = xa;
            P1.Y1 = ya;
            P1.C1 = Color.White;
            this.Posti.Add(P1);

        }
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            
            
            spriteBatch.Draw(Back, new Rectangle(0, 0, ws, hs), new Color(255, 255, 255, 255));
            spriteBatch.DrawString(fontLT, "User:"+GameSettings.Name(), new Vector2(5, 5), new Color(255, 255, 0, (int)Trasp));
            
            for (int ri = 0; ri <= 8; ri++)
            {
                // Each world's map strip is 42 pixels high in the Mappa texture; row ri is taken
                // from y ri * 42.
                spriteBatch.Draw(Mappa, new Vector2(0, 60 + (ri * 55)), new Rectangle(0, ri * 42, Mappa.Width, 42), new Color(255, 255, 255, (int)Trasp));
                spriteBatch.DrawString(fontLT, "World:" + (ri+1), new Vector2(5,  62 + (ri * 55)), new Color(255, 255, 0, (int)Trasp));
            }
            // Cell 0 of an 84-wide sheet with 42-pixel cells (the rectangle 0, 0, 42, 42) is used
            // for every marker.
            Rectangle RG1 = GalveTro.GetSprite(0,84, 42);
            Color C1;
            foreach (Punti p1 in Posti)
            {
                // Later checks override earlier ones. Locked markers get alpha 120, passed levels
                // alpha 220, and the hovered marker yellow. The current level gets red, which wins
                // even when it is hovered.
                C1 = new Color(255, 255, 255, 120);
                if (p1.World < mondo)
                {
                    C1 = new Color(255, 255, 255, 220);
                }
                if (p1.World == mondo && p1.Level < level)
                {
                    C1 = new Color(255, 255, 255, 220);
                }
                if (p1.World == MondoSelect && p1.Level == LevelSelect)
                {
                    C1 = Color.Yellow; 
                }
                if (p1.World == mondo && p1.Level == level)
                {
                    C1 = new Color(255, 0, 0, 255);
                }
                spriteBatch.Draw(Sprite, new Vector2(p1.X1, p1.Y1), RG1, C1);
            }
            if(MondoSelect!=0)
            {
                spriteBatch.DrawString(fontLT, "World:" + MondoSelect + " - Level :" + LevelSelect, new Vector2(205, 5), Color.Yellow);
            }

            #region Mappa
            int r;
            for (r = 0; r <= 8; r++)
            {
                // Each world past mondo gets the strip at y 378, the one after the nine world
                // strips, drawn over it.
                if (r + 1 > mondo)
                {
                    spriteBatch.Draw(Mappa, new Vector2(0, 60 + (r * 55)), new Rectangle(0, 378, Mappa.Width, 42), new Color(255, 255, 255, 220));
                }
            }
            #endregion

            MoS.DrawMouse(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);

        }

        public override void Update(GameTime gameTime)
        {
            MoS.CheckButtons(Mouse.GetState());
            if (Trasp == 240)
            {
                // The selection is cleared on every update and rebuilt from the hover, so it is 0
                // whenever the cursor is off every marker. Markers are 55 pixels apart and their
                // hit boxes are 43 pixels wide, so at most one matches.
                MondoSelect = 0;
                LevelSelect = 0;
                foreach (Punti p1 in Posti)
                {
                    if (GalveTro.isInside(MoS.X1, MoS.Y1, p1.X1, p1.Y1, 42, 42))
                    {
                        MondoSelect = p1.World;
                        LevelSelect = p1.Level;
                        // A marker past the current progress, in a later world or in a later level
                        // of the same world, cannot be selected and clears the selection.
                        if (MondoSelect > mondo)
                        {
                            MondoSelect = 0;
                            LevelSelect = 0;
                        }
                        if (MondoSelect == mondo && LevelSelect > level)
                        {
                            MondoSelect = 0;
                            LevelSelect = 0;
                        }
                        // A click counts only on the first update of a press and only on a
                        // selectable marker. MondoSelect and LevelSelect then hold the chosen
                        // world and level.
                        if (MoS.MouseLeftPress == 1)
                        {
                            if(MondoSelect > 0 && MondoSelect <= mondo)
                            {
                                uscire = 1;
                            }
                            if (mondo == MondoSelect && LevelSelect == level)
                            {
                                uscire = 1;
                            }

                        }

                    }

                }
            }
            else
            {
                Trasp += 10;
            }
        }

    }
}
