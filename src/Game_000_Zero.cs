/*
 * Runs the whole game as a state machine over a set of XNA drawable components (intro, menus, user
 * and world selection, play, pause, win and lose screens). Status_Game holds the current state;
 * Update polls the active component's flags each frame (uscire, Risposta, MenuSelezionato, Stato,
 * pausa) and calls SetStatus to move to the next state. SetStatus hides and disables every
 * component, then shows and enables only the ones that belong to the new state. Only the intro
 * exists at first; the other components are created in AggiungiComponenti once the intro finishes,
 * and SetStatus needs them all to exist.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WelvoDex
{
    public class Game_000_Zero : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The current state of the flow; Update's switch reads it every frame and only SetStatus
        /// or the field initializer writes it.
        /// </summary>
        private GSX Status_Game = GSX._010_Start;
        /// <summary>
        /// Game mode chosen from the menu: 0 for story, 1 for single game, 2 for hacker mode, as
        /// set by the _049 states; SetStatus(_020_MenuMain) puts it back to 0.
        /// </summary>
        int ModalitaGioco;
        /// <summary>
        /// Passed to IniziaGioco when a story level starts; it is true for the first level after
        /// the main menu and false afterwards, so later levels in the same run get false.
        /// </summary>
        bool ResetScore = true;
        /// <summary>
        /// Set to 800x600 in Initialize, then replaced in LoadContent with the back buffer size the
        /// device actually got.
        /// </summary>
        private int ws;
        private int hs;
        private bool fullscreen;
        public string myuser;

        /// <summary>
        /// Every screen component starts null; only GIntro is created in Initialize, the rest in
        /// AggiungiComponenti.
        /// </summary>
        private Game_Intro GIntro = null;
        private Game_Menu GMenu = null;
        private Game_Options GOptions = null;
        private Game_Scores GScores = null;
        private Game_Help GHelp = null;
        private Game_Exit GExit = null;
        private Game_SelectUSer GSelectUser = null;
        private Game_SelectWorld GSelectMondi = null;
        private Game_Play GPlay = null;
        private Game_Perso GPerso = null;
        private Game_NewUser GNewUser = null;
        private Game_Pause GPause = null;
        private Game_Win Gwin = null;
        private Game_SelectBalls GSBalls = null;

        /// <summary>
        /// Tracks the mouse: gets its cursor texture in LoadContent and is fed the mouse state
        /// every frame in Update.
        /// </summary>
        private Game_MouseSettings MoS = new Game_MouseSettings();
        public Game_000_Zero()
        {
            // The GraphicsDeviceManager has to be created in the constructor so the device exists
            // before Initialize runs; Content paths such as "_000_Common\\Cursor" are relative to
            // the Content root.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }
        protected override void Initialize()
        {
            #region Intro

            // Only the intro is built here; it starts hidden and disabled and is turned on in
            // LoadContent.
            GIntro = new Game_Intro(this);
            GIntro.Visible = false;
            GIntro.Enabled = false;
            GIntro.DrawOrder = 50;
            GIntro.UpdateOrder = 50;
            this.Components.Add(GIntro);

            #endregion
            ws= 800;
            hs = 600;
            fullscreen = false;
            // Asks for an 800x600 window; InitGraphicsMode applies it only if it fits the current
            // display.
            InitGraphicsMode(ws, hs, fullscreen);

            // base.Initialize initializes the components added so far and, in XNA, calls
            // LoadContent, so the intro is enabled before GameSettings.ImpostaUtenti runs.
            base.Initialize();
            GameSettings.ImpostaUtenti();
        }
        /// <summary>
        /// Builds every screen except the intro, all hidden and disabled, and registers them with
        /// the game. It runs once, from Update, when the intro sets uscire to 1, and must run
        /// before any SetStatus call, because SetStatus touches every one of these fields. XNA
        /// updates and draws components in ascending UpdateOrder and DrawOrder, so a higher value
        /// is drawn later, on top: menu 50, play 100, dialogs 200, pause, win and ball selection
        /// 250, new user 300, lose screen 400.
        /// </summary>
        private void AggiungiComponenti()
        {

            #region NewUser

            GNewUser = new Game_NewUser(this);
            GNewUser.Visible = false;
            GNewUser.Enabled = false;
            // 300 puts the new-user dialog above the user selection screen (200), which stays
            // visible behind it.
            GNewUser.DrawOrder = 300;
            GNewUser.UpdateOrder = 300;


            #endregion

            #region Exit

            GExit = new Game_Exit(this);
            GExit.Visible = false;
            GExit.Enabled = false;
            GExit.DrawOrder = 200;
            GExit.UpdateOrder = 200;


            #endregion

            #region SelectUser

            GSelectUser = new Game_SelectUSer(this);
            GSelectUser.Visible = false;
            GSelectUser.Enabled = false;
            GSelectUser.DrawOrder = 200;
            GSelectUser.UpdateOrder = 200;

            #endregion

            #region Opzioni

            GOptions = new Game_Options(this);
            GOptions.Visible = false;
            GOptions.Enabled = false;
            GOptions.DrawOrder = 200;
            GOptions.UpdateOrder = 200;

            #endregion

            #region Scores

            GScores = new Game_Scores(this);
            GScores.Visible = false;
            GScores.Enabled = false;
            GScores.DrawOrder = 200;
            GScores.UpdateOrder = 200;

            #endregion

            #region Guida

            GHelp = new Game_Help(this);
            GHelp.Visible = false;
            GHelp.Enabled = false;
            GHelp.DrawOrder = 200;
            GHelp.UpdateOrder = 200;

            #endregion

            #region SelezionaMondo

            GSelectMondi = new Game_SelectWorld(this);
            GSelectMondi.Visible = false;
            GSelectMondi.Enabled = false;
            GSelectMondi.DrawOrder = 200;
            GSelectMondi.UpdateOrder = 200;

            #endregion

            #region PlayGame

            GPlay = new Game_Play(this);
            GPlay.Visible = false;
            GPlay.Enabled = false;
            // 100 keeps the play field above the menu (50) but below the pause overlay (250) and
            // the lose screen (400).
            GPlay.DrawOrder = 100;
            GPlay.UpdateOrder = 100;

            #endregion

            #region Perso

            GPerso = new Game_Perso(this);
            GPerso.Visible = false;
            GPerso.Enabled = false;
            // 400 is the highest order, so the lose screen is drawn over the play field that stays
            // visible behind it.
            GPerso.DrawOrder = 400;
            GPerso.UpdateOrder = 400;

            #endregion

            #region Menu
            GMenu = new Game_Menu(this);
            GMenu.Visible = false;
            GMenu.Enabled = false;
            // 50 makes the menu the backdrop: several states in SetStatus leave it visible under a
            // dialog drawn at 200 or more.
            GMenu.DrawOrder = 50;
            GMenu.UpdateOrder = 50;

            #endregion

            #region Pausa

            GPause = new Game_Pause(this);
            GPause.Visible = false;
            GPause.Enabled = false;
            GPause.DrawOrder = 250;
            GPause.UpdateOrder = 250;


            #endregion

            #region Win

            Gwin = new Game_Win(this);
            Gwin.Visible = false; // per ora settiamolo falso
            Gwin.Enabled = false;
            Gwin.DrawOrder = 250;
            Gwin.UpdateOrder = 250;

            #endregion

            #region Scegli Sfere

            GSBalls = new Game_SelectBalls(this);
            GSBalls.Visible = false; // per ora settiamolo falso
            GSBalls.Enabled = false;
            GSBalls.DrawOrder = 250;
            GSBalls.UpdateOrder = 250;

            #endregion


            // The order of these Add calls does not decide the update or draw order; the
            // UpdateOrder and DrawOrder values set above do.
            this.Components.Add(Gwin);
            this.Components.Add(GNewUser);
            this.Components.Add(GExit);
            this.Components.Add(GSelectUser);
            this.Components.Add(GOptions);
            this.Components.Add(GScores);
            this.Components.Add(GHelp);
            this.Components.Add(GSelectMondi);
            this.Components.Add(GPlay);
            this.Components.Add(GPause);
            this.Components.Add(GPerso);
            this.Components.Add(GMenu);
            this.Components.Add(GSBalls);
        }
        /// <summary>
        /// Applies a back buffer size and windowed or full-screen mode, and returns true only if it
        /// applied them. A windowed size must be no larger than the current desktop mode: 800x600
        /// on a 1920x1080 display passes, while 2560x1440 on the same display fails. A full-screen
        /// size must exactly match one of the adapter's supported modes. When it returns false,
        /// nothing is changed.
        /// </summary>
        private bool InitGraphicsMode(int iWidth, int iHeight, bool bFullScreen)
        {
            // If we aren't using a full screen mode, the height and width of the window can
            // be set to anything equal to or smaller than the actual screen size.
            if (bFullScreen == false)
            {
                // Both dimensions must fit; a width that fits with a height that is too tall still
                // fails.
                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width)
                    && (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    graphics.PreferredBackBufferWidth = iWidth;
                    graphics.PreferredBackBufferHeight = iHeight;
                    graphics.IsFullScreen = bFullScreen;
                    // ApplyChanges is needed for the preferred sizes to reach the device; setting
                    // the properties alone does not resize anything.
                    graphics.ApplyChanges();
                    return (true);
                }
            }
            else
            {
                // If we are using full screen mode, we should check to make sure that the display
                // adapter can handle the video mode we are trying to set.  To do this, we will
                // iterate through the display modes supported by the adapter and check them against
                // the mode we want to set.
                foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    // Check the width and height of each mode against the passed values
                    if ((dm.Width == iWidth) && (dm.Height == iHeight))
                    {
                        // The mode is supported, so set the buffer formats, apply changes and return
                        graphics.PreferredBackBufferWidth = iWidth;
                        graphics.PreferredBackBufferHeight = iHeight;
                        graphics.IsFullScreen = bFullScreen;
                        graphics.ApplyChanges();
                        return (true);
                    }
                }
            }
            // Reached when the windowed size is too big or no supported mode matches in full
            // screen.
            return (false);
        }
        protected override void LoadContent()
        {
            // Reads back the size the device really uses, since a failed InitGraphicsMode leaves
            // the default size.
            ws = GraphicsDevice.PresentationParameters.BackBufferWidth;
            hs = GraphicsDevice.PresentationParameters.BackBufferHeight;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            MoS.Mouse = this.Content.Load<Texture2D>("_000_Common\\Cursor");
            Song music = this.Content.Load<Song>("_001_Start\\Music");
            // Menu music starts here only when GameSettings.MYMusic is set; the song is loaded
            // either way.
            if (GameSettings.MYMusic) MediaPlayer.Play(music);
            Status_Game = GSX._010_Start;
            // Turns the intro on directly instead of through SetStatus, because SetStatus would
            // touch components that do not exist yet.
            GIntro.Enabled = true;
            GIntro.Visible = true;
            // IsADemo is set to the opposite of what GalveTro.CheckDemo returns.
            GalveTro.IsADemo = (!GalveTro.CheckDemo());
        }

        protected override void UnloadContent()
        {
            // Unload any non ContentManager content here
        }

        /// <summary>
        /// Handles one frame. It runs the Escape shortcut first, then keeps the pause overlay in
        /// step with GPlay.pausa, polls the mouse, and then runs the handler for the current state,
        /// which usually waits for a flag from the active component and calls SetStatus.
        /// base.Update then updates the enabled components in UpdateOrder, so flags they set in
        /// this frame are seen by the switch on the next frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {

            // continua stays true only when Escape is held and the state is neither the intro nor
            // the main menu.
            bool continua = true;
            // Allows the game to exit
            if (!Keyboard.GetState().IsKeyDown(Keys.Escape)) continua = false;
            if (Status_Game == GSX._020_MenuMain) continua = false;
            if (Status_Game == GSX._010_Start)
            {
                continua = false;
            }
            if (continua)
            {
                // Escape during play pauses the game instead of leaving it: play stops updating
                // but stays visible under the pause overlay.
                if (Status_Game == GSX._050_PlayGame)
                {

                    GPlay.Enabled = false;
                    GPause.Visible = true;
                    GPause.Enabled = true;
                    GPlay.pausa = 1;
                }
                else
                {
                    // Escape from any other screen stops any playing music and goes back to the
                    // main menu.
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        MediaPlayer.Stop();
                    }
                    SetStatus(GSX._020_MenuMain);
                }
            }

            // GPlay is null until AggiungiComponenti runs, hence the check. Whenever pausa is 1,
            // whether set by the Escape branch or elsewhere, the overlay is kept shown and play
            // kept disabled on every frame.
            if (GPlay != null)
                if (GPlay.pausa == 1)
                {

                    GPlay.Enabled = false;
                    GPause.Visible = true;
                    GPause.Enabled = true;

                }
            MoS.CheckButtons(Mouse.GetState());

            switch (Status_Game)
            {
                case GSX._010_Start:
                    // The intro reports that it is done by setting uscire to 1. The other
                    // components are built first, then settings are loaded and saved again, and
                    // then the menu is entered; calling SetStatus before AggiungiComponenti would
                    // hit null fields.
                    if (GIntro.uscire == 1)
                    {
                        AggiungiComponenti();
                        GameSettings.Load();
                        GameSettings.Save();
                        SetStatus(GSX._020_MenuMain);

                    }
                    break;
                case GSX._020_MenuMain:
                    // MenuSelezionato holds the menu's pending choice; a value of _020_MenuMain
                    // means no choice yet.
                    if (GMenu.MenuSelezionato == GSX._050_PlayGame)
                    {
                        GMenu.Visible = false;
                    }
                    if (GMenu.MenuSelezionato != GSX._020_MenuMain)
                    {
                        // Moves to the chosen state, then resets the choice so it is acted on only
                        // once. SetStatus(_020_MenuMain) also stores _020_MenuMain there.
                        SetStatus(GMenu.MenuSelezionato);
                        GMenu.MenuSelezionato = GSX._020_MenuMain;
                    }
                    break;
                case GSX._021_MenuOptions:
                    // Shows the options dialog again if it was hidden while this state is active;
                    // uscire set to 1 by the dialog returns to the menu.
                    if (!GOptions.Visible)
                    {
                        GOptions.Trasp = 0;
                        GOptions.Visible = true;
                        GOptions.Enabled = true;
                    }
                    if (GOptions.uscire == 1)
                    {
                        SetStatus(GSX._020_MenuMain);
                    }
                    break;
                case GSX._022_MenuScores:
                    // Scores and help follow the same pattern: uscire is cleared when the screen
                    // is shown, and when it becomes 1 the screen is closed and the menu returns.
                    if (!GScores.Visible)
                    {
                        GScores.Trasp = 0;
                        GScores.Visible = true;
                        GScores.Enabled = true;
                        GScores.uscire = 0;
                    }
                    else
                    {
                        if (GScores.uscire == 1)
                        {
                            GScores.Visible = false;
                            GScores.Enabled = false;
                            SetStatus(GSX._020_MenuMain);
                        }
                    }
                    break;
                case GSX._023_MenuHelp:
                    if (!GHelp.Visible)
                    {
                        GHelp.Trasp = 0;
                        GHelp.Visible = true;
                        GHelp.Enabled = true;
                        GHelp.uscire = 0;
                    }
                    else
                    {
                        if (GHelp.uscire == 1)
                        {
                            GHelp.Visible = false;
                            GHelp.Enabled = false;
                            SetStatus(GSX._020_MenuMain);
                            GMenu.Enabled = true;
                        }
                    }
                    break;
                case GSX._024_MenuExit:
                    // Risposta is cleared on entry and filled by the exit dialog: "No" returns to
                    // the menu, "Yes" moves to _999_Exit, whose case calls Exit on the next frame.
                    if (!GExit.Visible)
                    {
                        GExit.Trasp = 0;
                        GExit.Risposta = "";
                        GExit.Visible = true;
                        GExit.Enabled = true;
                    }
                    if (GExit.Risposta == "No")
                    {
                        SetStatus(GSX._020_MenuMain);
                        GExit.Visible = false;
                        GExit.Enabled = false;
                    }
                    if (GExit.Risposta == "Yes")
                    {
                        SetStatus(GSX._999_Exit);
                        GExit.Visible = false;
                        GExit.Enabled = false;
                    }

                    break;
                case GSX._030_SelectUser:
                    // selectedUSer is -1 while no user slot is chosen; 99 means the player backed
                    // out to the menu.
                    if (!GSelectUser.Visible)
                    {
                        GSelectUser.Trasp = 0;
                        GameSettings.selectedUSer = -1;
                        GSelectUser.Visible = true;
                        GSelectUser.Enabled = true;
                    }
                    if (GameSettings.selectedUSer != -1)
                    {
                        if (GameSettings.selectedUSer == 99)
                        {
                            SetStatus(GSX._020_MenuMain);
                        }
                        else
                            if (GameSettings.Name() == "")   // nuovo
                        {
                            GSelectUser.Enabled = false;
                            GNewUser.Visible = true;
                            GNewUser.Enabled = true;
                            // uscire 1 stores the typed name with progress set to world 1, level
                            // 1, saves it and closes the dialog. selectedUSer stays set, so if
                            // Name() then returns a non-empty value, a later frame takes the mode
                            // branches below.
                            if (GNewUser.uscire == 1)
                            {
                                GameSettings.Utenti[GameSettings.selectedUSer].Name = GNewUser.NomeUtente;
                                GameSettings.Utenti[GameSettings.selectedUSer].World = 1;
                                GameSettings.Utenti[GameSettings.selectedUSer].Level = 1;
                                GameSettings.Save();
                                GNewUser.ResetInfo();
                                GNewUser.Visible = false;
                                GNewUser.Enabled = false;
                            }
                            // uscire 99 cancels; it is cleared here so the dialog does not cancel
                            // again the next time it opens.
                            if (GNewUser.uscire == 99)  // annulla
                            {
                                GNewUser.uscire = 0;
                                SetStatus(GSX._020_MenuMain);
                            }
                        }
                        else
                            if (ModalitaGioco == 0)
                            {
                                // Story mode goes on to world selection and seeds it with the
                                // user's saved world and level, which the win handling later
                                // compares against.
                                SetStatus(GSX._040_MondiSelect);
                                GSelectMondi.mondo = GameSettings.Utenti[GameSettings.selectedUSer].World;
                                GSelectMondi.level = GameSettings.Utenti[GameSettings.selectedUSer].Level;
                                GSelectUser.Visible = false;
                                GSelectUser.Enabled = false;
                            }
                            else  // Gioco Singolo
                                if (ModalitaGioco == 1)
                                {
                                    GPlay.ModalitaGioco = ModalitaGioco;
                                    GPlay.User_ModalitaSingle = GameSettings.Name();
                                    SetStatus(GSX._050_PlayGame);
                                    // Single mode starts at world 1, level 1, with true as the
                                    // third argument, without a world selection.
                                    GPlay.IniziaGioco(1, 1, true);
                                    GSelectUser.Visible = false;
                                    GSelectUser.Enabled = false;
                                }
                                else // Modalita Gioco HAcker
                                    if (ModalitaGioco == 2)
                                    {
                                        GPlay.ModalitaGioco = ModalitaGioco;
                                        GPlay.User_ModalitaSingle = GameSettings.Name();

                                        // Hacker mode first goes to ball selection; play starts
                                        // from the _053_SelectBalls case.
                                        SetStatus(GSX._053_SelectBalls);
                                        GSelectUser.Visible = false;
                                        GSelectUser.Enabled = false;
                                    }
                    }
                    break;
                case GSX._040_MondiSelect:
                    // World selection only applies to story mode; mode 1 here goes back to the
                    // menu.
                    if (ModalitaGioco == 1)
                    {
                        SetStatus(GSX._020_MenuMain);
                    }
                    else  // Vuol dire che sono a gioco Storia
                    {

                        GPlay.ModalitaGioco = ModalitaGioco; // copio la stessa variabile
                        if (!GSelectMondi.Visible)
                        {
                            GSelectMondi.Trasp = 0;
                            GSelectMondi.Visible = true;
                            GSelectMondi.Enabled = true;
                            GSelectMondi.uscire = 0;
                        }
                        else
                            if (GSelectMondi.uscire == 1)
                            {
                                GSelectMondi.Visible = false;
                                GSelectMondi.Enabled = false;
                                SetStatus(GSX._050_PlayGame);

                                // Starts the chosen world and level with the current ResetScore,
                                // then clears it, so the next level chosen without a return to the
                                // menu gets false.
                                GPlay.IniziaGioco(GSelectMondi.MondoSelect, GSelectMondi.LevelSelect, ResetScore);
                                GPlay.Visible = true;
                                GPlay.Enabled = true;
                                ResetScore = false;
                            }
                    }
                    break;
                // The four _049 states only set the mode and the easy flag, then go to user
                // selection: single (1, easy 0), hacker (2, easy 1), single easy (1, easy 1),
                // story (0, easy 0). SetStatus has no case for them, so they show nothing for the
                // one frame they last.
                case GSX._049_PlaySingle:
                    ModalitaGioco = 1;
                    GPlay.ModalitaGioco = ModalitaGioco;
                    SetStatus(GSX._030_SelectUser);
                    GPlay.easy = 0;
                    break;
                case GSX._049_PlayHacker:
                    ModalitaGioco = 2;
                    GPlay.ModalitaGioco = ModalitaGioco;
                    GPlay.easy = 1;
                    SetStatus(GSX._030_SelectUser);
                    break;
                case GSX._049_PlaySingleeasy:
                    ModalitaGioco = 1;
                    GPlay.ModalitaGioco = ModalitaGioco;
                    GPlay.easy = 1;
                    SetStatus(GSX._030_SelectUser);
                    break;
                case GSX._049_PlayStory:
                    ModalitaGioco = 0;
                    GPlay.ModalitaGioco = ModalitaGioco;
                    GPlay.easy = 0;
                    SetStatus(GSX._030_SelectUser);
                    break;
                case GSX._050_PlayGame:
                    // Risposta from the pause overlay: "Yes" leaves to the menu, and any other
                    // non-empty answer resumes play and clears the pause.
                    if (GPause.Visible)
                        if (GPause.Risposta != "")
                        {
                            if (GPause.Risposta == "Yes")
                            {
                                GPause.Risposta = "";
                                GPause.Enabled = false;
                                GPause.Visible = false;
                                SetStatus(GSX._020_MenuMain);
                                GPlay.pausa = 0;

                            }// stavo per uscire

                            else
                            {
                                GPlay.pausa = 0;
                                GPause.Risposta = "";
                                GPause.Enabled = false;
                                GPause.Visible = false;
                                GPlay.Enabled = true;
                            }// non devo uscire
                        }
                    // A win moves on to the next level. Levels run from 1 to 8 in each world:
                    // world 3 level 8 gives g = 9, which becomes world 4 level 1. Reaching world
                    // 10 ends the game.
                    if (GPlay.Stato == "Vinto")
                    {
                        GPlay.Stato = "";
                        int l = GPlay.World; int g = GPlay.Level;

                        g++;
                        if (g >= 9) { g = 1; l++; } // tra la fine e il nuovo mondo
                        if (l >= 10)
                        {
                            SetStatus(GSX._099_PlayFinishGame);
                        }
                        // Progress is encoded as world*100 + level. For example, saved progress of
                        // world 2 level 5 is 205; winning world 2 level 8 gives 301, and since 301
                        // > 205 the new progress is saved. Replaying an earlier level gives a
                        // smaller number and saves nothing.
                        int mondoP = (GSelectMondi.mondo * 100) + GSelectMondi.level;
                        int mondoC = (l * 100) + g;
                        if (mondoC > mondoP)
                        {
                            GameSettings.Utenti[GameSettings.selectedUSer].World = l;
                            GameSettings.Utenti[GameSettings.selectedUSer].Level = g;
                            GameSettings.Save();
                            GSelectMondi.mondo = l;
                            GSelectMondi.level = g;
                        }
                        // This guard keeps the finish-game state set above from being replaced by
                        // world selection.
                        if (l < 10)
                        {
                            SetStatus(GSX._040_MondiSelect);
                        }
                    }
                    // The lose screen is raised once, because of the !GPerso.Visible check. In
                    // modes 1 and 2 the score is recorded with the label "Easy" when easy is
                    // nonzero and "Random" otherwise, and the screen is given the points and the
                    // mode "Win" instead of "Lost".
                    if (GPlay.Stato == "Perso" && !GPerso.Visible)
                    {

                        GPerso.modalita = "Lost";
                        if ((ModalitaGioco == 1) || (ModalitaGioco == 2))
                        {
                            GameSettings.AddScore(GPlay.Punti, GPlay.User_ModalitaSingle, GPlay.easy != 0 ? "Easy" : "Random",
                                GPlay.World.ToString(), "X");
                            GPerso.modalita = "Win";
                            GPerso.Punti = GPlay.Punti;
                        }
                        GPerso.Visible = true;
                        GPerso.Enabled = true;
                        GPerso.Reset();
                        GPlay.Enabled = false;
                    }

                    // Closing the lose screen returns modes 1 and 2 to the menu and story mode to
                    // world selection.
                    if (GPerso.Visible && GPerso.uscire == 1)
                    {
                        GPerso.Reset();
                        if ((GPlay.ModalitaGioco == 1) || (GPlay.ModalitaGioco == 2))
                        {
                            SetStatus(GSX._020_MenuMain);
                        }
                        else
                        {
                            SetStatus(GSX._040_MondiSelect);
                        }
                    }
                    break;
                case GSX._053_SelectBalls:
                    // The ball screen reports 1 to go back to the menu and 2 to play. On 2 its
                    // four px values are copied into GPlay, and play starts at world 1, level 1.
                    if (GSBalls.uscire == 1)
                    {
                        SetStatus(GSX._020_MenuMain);
                    }
                    if (GSBalls.uscire == 2)
                    {
                        SetStatus(GSX._050_PlayGame);
                        GPlay.px[0] = GSBalls.px[0];
                        GPlay.px[1] = GSBalls.px[1];
                        GPlay.px[2] = GSBalls.px[2];
                        GPlay.px[3] = GSBalls.px[3];
                        GPlay.IniziaGioco(1, 1, true);
                        GSBalls.Visible = false;
                        GSBalls.Enabled = false;
                    }
                    break;
                case GSX._099_PlayFinishGame:
                    // The win screen shown for the finished game returns to the menu once its
                    // uscire is 1.
                    if (Gwin.uscire == 1)
                    {
                        SetStatus(GSX._020_MenuMain);
                    }
                    break;
                case GSX._999_Exit:
                    Exit();
                    break;


            }



            base.Update(gameTime);
        }
        /// <summary>
        /// Switches to state s1. It first hides and disables every component, so only the ones the
        /// switch turns back on stay active, and it clears GPlay.pausa so no stale pause survives
        /// the change. Every component field must already be set, so the only valid call before
        /// AggiungiComponenti would crash. States with no case here (_999_Exit and the _049 states)
        /// leave the screen empty until Update handles them.
        /// </summary>
        private void SetStatus(GSX s1)
        {

            Status_Game = s1;
            #region Windows
            Gwin.Visible = false;
            Gwin.Enabled = false;
            GNewUser.Visible = false;
            GNewUser.Enabled = false;
            GMenu.Visible = false;
            GMenu.Enabled = false;
            GOptions.Enabled = false;
            GOptions.Visible = false;
            GHelp.Visible = false;
            GHelp.Enabled = false;
            GScores.Enabled = false;
            GScores.Visible = false;
            GExit.Visible = false;
            GExit.Enabled = false;
            GSelectUser.Enabled = false;
            GSelectUser.Visible = false;
            GSelectMondi.Enabled = false;
            GSelectMondi.Visible = false;
            GPlay.Visible = false;
            GPlay.Enabled = false;
            GPerso.Visible = false;
            GPerso.Enabled = false;
            GIntro.Visible = false;
            GIntro.Enabled = false;
            GPause.Visible = false;
            GPause.Enabled = false;
            GSBalls.Enabled = false;
            GSBalls.Visible = false;
            #endregion
            GPlay.pausa = 0;
            switch (Status_Game)
            {
                case GSX._010_Start:
                    GIntro.Visible = true;
                    GIntro.Enabled = true;
                    break;
                case GSX._020_MenuMain:
                    // Entering the main menu calls GalveTro.CheckFile, resets Trasp, and stores
                    // the menu state as the menu's current choice, which means nothing is pending.
                    GalveTro.CheckFile();
                    GMenu.Trasp = 0;
                    // Status_Game is controller by the main flux
                    GMenu.Visible = true;
                    GMenu.Enabled = true;
                    GMenu.MenuSelezionato = Status_Game;


                    // Returning to the menu ends any run: the next story level starts with
                    // ResetScore true, and the mode goes back to 0 until the player picks another.
                    ResetScore = true;

                    ModalitaGioco = 0;
                    GMenu.PlayMusic();

                    break;
                case GSX._021_MenuOptions:
                    // The menu stays visible but disabled as a backdrop behind the dialog states,
                    // so only the dialog reacts to input.
                    GMenu.Visible = true;
                    GOptions.uscire = 0;
                    GOptions.Trasp = 0;
                    GOptions.Visible = true;
                    GOptions.Enabled = true;
                    break;
                case GSX._022_MenuScores:
                    GMenu.Visible = true;
                    GScores.Trasp = 0;
                    GScores.Visible = true;
                    GScores.Enabled = true;
                    GScores.uscire = 0;
                    break;
                case GSX._023_MenuHelp:
                    GMenu.Visible = true;
                    GHelp.Trasp = 0;
                    GHelp.Visible = true;
                    GHelp.Enabled = true;
                    GHelp.uscire = 0;
                    break;
                case GSX._024_MenuExit:
                    GMenu.Visible = true;
                    GExit.Trasp = 0;
                    GExit.Risposta = "";
                    GExit.Visible = true;
                    GExit.Enabled = true;
                    break;
                case GSX._030_SelectUser:
                    GMenu.Visible = true;
                    GSelectUser.Trasp = 0;
                    // selectedUSer is cleared on entry so a choice left over from an earlier visit
                    // is not acted on at once.
                    GameSettings.selectedUSer = -1;
                    GSelectUser.Visible = true;
                    GSelectUser.Enabled = true;
                    break;
                case GSX._040_MondiSelect:
                    GSelectMondi.Trasp = 0;
                    GSelectMondi.Visible = true;
                    GSelectMondi.Enabled = true;
                    GSelectMondi.uscire = 0;
                    break;



                // Only the play field is turned on here; callers start a level themselves with
                // IniziaGioco.
                case GSX._050_PlayGame:
                    GPlay.Visible = true;
                    GPlay.Enabled = true;
                    break;
                case GSX._053_SelectBalls:
                    GMenu.Visible = true;
                    // The ball screen's Reset runs on every entry, as does the win screen's below,
                    // so each visit starts fresh.
                    GMenu.Enabled = false;
                    GSBalls.Visible = true;
                    GSBalls.Enabled = true;
                    GSBalls.Reset();
                    break;
                case GSX._099_PlayFinishGame:
                    Gwin.Visible = true;
                    Gwin.Enabled = true;
                    Gwin.Reset();
                    break;
            }

        }
        protected override void Draw(GameTime gameTime)
        {
            // Clears the frame to black; base.Draw then draws the visible components in DrawOrder.
            graphics.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
