/*
 * Holds one menu button: its rectangle, its label, the GSX status it selects and its current
 * alpha, which starts at 220 and is changed by Game_Menu.
 */
namespace WelvoDex
{
    class PezziMenu
    {
        
        public int X, Y, W1, H1;
        public string Testo;
        public GSX GameStatus;
        public byte Trasp = 220;


        public PezziMenu(int x, int y, int w1, int h1, string testo,GSX _GameStatus)
        {
            this.X = x;
            this.Y = y;
            this.W1 = w1;
            this.H1 = h1;
            this.Testo = testo;
            this.GameStatus = _GameStatus;
        }
    }
}
