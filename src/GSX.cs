/*
 * Names the game's screens and play states with explicit numeric values, mostly grouped by tens:
 * menus in the 20s, play in the 40s and 50s, and exit at 999.
 */
namespace WelvoDex
{
    public enum GSX
    {
        _010_Start = 10,

        _020_MenuMain = 20,
        _021_MenuOptions = 21,
        _022_MenuScores = 22,
        _023_MenuHelp = 23,
        _024_MenuExit = 24,
        _025_MenuObjetives = 25,

        _030_SelectUser = 30,
        _040_MondiSelect = 40,
                
        _045_Mondo_Intro = 45, 

        _049_PlayStory = 47,
        _049_PlayHacker = 46,
        _049_PlaySingle = 49,
        _049_PlaySingleeasy = 48,


        _050_PlayGame = 50,
        _051_PlayGameOver = 51,
        _052_PlayNextLevel = 52,
        _053_SelectBalls = 53,

        _099_PlayFinishGame = 99,

        

        _999_Exit = 999
    }
}
