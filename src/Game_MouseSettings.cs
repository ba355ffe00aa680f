/*
 * Tracks the cursor position and how many consecutive updates each mouse button has been held, and
 * draws a cursor texture at that position.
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
    public class Game_MouseSettings
    {
        public int X1 = 400;
        public int Y1 = 300;
        public int MouseLeftPress;
        public int MouseRightPress;
        public Texture2D Mouse;


        /// <summary>
        /// Call this once per update. A count of 1 marks the first update of a press, and 2 or more
        /// a held button. Release resets the count to 0, which lets a click fire only once.
        /// </summary>
        public void CheckButtons(MouseState MS1)
        {
            this.X1 = MS1.X;
            this.Y1 = MS1.Y;
            if (MS1.LeftButton == ButtonState.Pressed)
            {
                this.MouseLeftPress = this.MouseLeftPress + 1;
            }
            if (MS1.LeftButton == ButtonState.Released)
            {
                this.MouseLeftPress = 0;
            }

            if (MS1.RightButton == ButtonState.Pressed)
            {
                this.MouseRightPress = this.MouseRightPress + 1;
            }
            if (MS1.RightButton == ButtonState.Released)
            {
                this.MouseRightPress = 0;
            }
        }
        public void DrawMouse(SpriteBatch sp1)
        {
            sp1.Draw(this.Mouse, new Vector2(this.X1, this.Y1), Color.White);
        }

    }
}
