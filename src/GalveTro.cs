/*
 * Keeps four player profiles and a high-score list in files beside the executable, and adds small
 * helpers for hit tests, sprite-sheet cells, a one-time random code file and Latin-1 character
 * conversion. ImpostaUtenti must fill the four Utenti slots before Load or Save run, because
 * loading writes into existing entries and saving reads every slot. Load parses PallaKiller.ini,
 * an XML file that Save rewrites in full from the same array, and selectedUSer picks the slot that
 * Name reports. AddScore merges one result into Scores.ini, a pipe-separated text file kept in
 * descending order of points. The Xbox variants need repeated calls, because they first drive the
 * storage-device selector through shared static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;






namespace WelvoDex
{
    public static class GameSettings
    {
        /// <summary>
        /// Four slots; SavePC writes one Utente element per slot, so the file always holds four of
        /// them, blank ones included.
        /// </summary>
        public static MRUtenti[] Utenti = new MRUtenti[4];
        public static bool MYMusic = true;
        public static bool MYEffects = true;
        /// <summary>
        /// LoadXbox and SaveXbox share these fields. pendingSceltaDrive keeps a second selector
        /// from opening while one is pending and is cleared once a connected device is used.
        /// resultLoad holds the open selector request.
        /// </summary>
        static StorageDevice storageDevice;
        static IAsyncResult resultLoad;
        private static bool pendingSceltaDrive = false;

        public static int selectedUSer;

        

        public static void ImpostaUtenti()
        {
            Utenti[0] = new MRUtenti();
            Utenti[1] = new MRUtenti();
            Utenti[2] = new MRUtenti();
            Utenti[3] = new MRUtenti();
        }
        public static string Name()
        {
            return Utenti[selectedUSer].Name;
        }
        public static void Load()
        {
            LoadPC("PallaKiller.ini");
        }
        /// <summary>
        /// Works as a state machine across calls. With a connected device it reads the file.
        /// Otherwise, if no selector is pending and the Guide is hidden, it opens the device
        /// selector. Once that asynchronous request completes, a later call stores the chosen
        /// device, and a call after that does the read. A missing file leaves Utenti unchanged.
        /// </summary>
        private static void LoadXbox(string filex)
        {
            if (storageDevice != null && storageDevice.IsConnected)
            {
                pendingSceltaDrive = false;

                StorageContainer container = storageDevice.OpenContainer("WelvoDex");

                string saveGamePath = Path.Combine(container.Path, filex);

                  
                if (File.Exists(saveGamePath))
                {
                    XmlTextReader temp;
                    temp = new XmlTextReader(saveGamePath);

                    getValue(temp);
                    temp.Read();
                    getValue(temp);
                    temp.Read();
                    getValue(temp);
                    temp.Read();

                    int i = 0;
                    while (temp.Name == "Utente")
                    {
                        Utenti[i].Name = temp.GetAttribute("Name");
                        Utenti[i].World = Convert.ToInt32(temp.GetAttribute("World"));
                        Utenti[i].Level = Convert.ToInt32(temp.GetAttribute("Level"));
                        Utenti[i].Score = Convert.ToDouble(temp.GetAttribute("Score"));
                        i++;
                        temp.Read();
                    }
                    temp.Close();
                }
                container.Dispose();
            }
            else if (!pendingSceltaDrive && !Guide.IsVisible)
            {
                pendingSceltaDrive = true;
                resultLoad = Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null);
            }
            else if (resultLoad != null && resultLoad.IsCompleted)
            {
                storageDevice = Guide.EndShowStorageDeviceSelector(resultLoad);
            }

        }
        /// <summary>
        /// Reads PallaKiller.ini from AppContext.BaseDirectory. When the file is absent nothing
        /// changes, and the defaults from ImpostaUtenti remain.
        /// </summary>
        private static void LoadPC(string filename)
        {
            string codeBase = AppContext.BaseDirectory;

            if (File.Exists(Path.Combine(codeBase, filename)))
            {
                XmlTextReader temp;
                temp = new XmlTextReader(Path.Combine(codeBase, filename));

                // SavePC writes without indentation, so the file has no whitespace nodes. The
                // three Read calls therefore step from before the document over the XML
                // declaration and the UserInfo start tag onto the first Utente. The getValue
                // results are discarded.
                getValue(temp);
                temp.Read();
                getValue(temp);
                temp.Read();
                getValue(temp);
                temp.Read();

                int i = 0;
                // Each Utente has attributes only and is written self-closed, so one Read reaches
                // the next one. The loop ends at the UserInfo end tag and fills slots from index 0
                // in file order.
                while (temp.Name == "Utente")
                {
                    Utenti[i].Name = temp.GetAttribute("Name");
                    // GetAttribute returns null for a missing attribute, and Convert turns null
                    // into 0 for World, Level and Score.
                    Utenti[i].World = Convert.ToInt32(temp.GetAttribute("World"));
                    Utenti[i].Level = Convert.ToInt32(temp.GetAttribute("Level"));
                    Utenti[i].Score = Convert.ToDouble(temp.GetAttribute("Score"));
                    i++;
                    temp.Read();
                }
                temp.Close();


            }
        }
        public static void Save()
        {
            SavePC("PallaKiller.ini");
        }
        /// <summary>
        /// Uses the same selector sequence as LoadXbox. Nothing is written until a call finds a
        /// connected device, so a save asked for earlier only happens on a later call.
        /// </summary>
        private static void SaveXbox(string filex)
        {

                if (storageDevice != null && storageDevice.IsConnected)
                {
                    pendingSceltaDrive = false;
                    // Open a storage container. 

                    StorageContainer container = storageDevice.OpenContainer("WelvoDex");


                    string saveGamePath = Path.Combine(container.Path, filex);



                    XmlTextWriter x1 = new XmlTextWriter(saveGamePath, null);
                    
                    
                    x1.WriteStartDocument();
                    x1.WriteStartElement("UserInfo");
                    
                    foreach (MRUtenti u1 in Utenti)
                    {
                        x1.WriteStartElement("Utente");
                        Add_xmlAttr(x1, "Name", u1.Name);
                        Add_xmlAttr(x1, "World", u1.World);
                        Add_xmlAttr(x1, "Level", u1.Level);
                        Add_xmlAttr(x1, "Score", u1.Score);
                        x1.WriteEndElement();
                    }
                    x1.WriteEndElement();
                    x1.WriteEndDocument();
                    x1.Close();
                    container.Dispose();
                }
                else if (!pendingSceltaDrive && !Guide.IsVisible)
                {
                    pendingSceltaDrive = true;
                    resultLoad = Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null);
                }
                else if (resultLoad != null && resultLoad.IsCompleted)
                {
                    storageDevice = Guide.EndShowStorageDeviceSelector(resultLoad);
                }


          

        }
        /// <summary>
        /// Replaces PallaKiller.ini with one UserInfo root and one Utente per slot, carrying Name,
        /// World, Level and Score as attributes. This is the layout LoadPC reads back.
        /// </summary>
        private static void SavePC(string filename)
        {
            
            string codeBase = AppContext.BaseDirectory;
            
            XmlTextWriter x1 = new XmlTextWriter(Path.Combine(codeBase, filename), null);
            

            x1.WriteStartDocument();
            x1.WriteStartElement("UserInfo");

            foreach (MRUtenti u1 in Utenti)
            {
                x1.WriteStartElement("Utente");
                Add_xmlAttr(x1, "Name", u1.Name);
                Add_xmlAttr(x1, "World", u1.World);
                Add_xmlAttr(x1, "Level", u1.Level);
                Add_xmlAttr(x1, "Score", u1.Score);
                x1.WriteEndElement();
            }
            x1.WriteEndElement();
            x1.WriteEndDocument();
            x1.Close();
        }




        private static void Add_xmlAttr(XmlTextWriter x1, string par, string value)
        {
            x1.WriteStartAttribute(par);
            x1.WriteValue(value);
            x1.WriteEndAttribute();
        }
        private static void Add_xmlAttr(XmlTextWriter x1, string par, int value)
        {
            x1.WriteStartAttribute(par);
            x1.WriteValue(value);
            x1.WriteEndAttribute();
        }
        private static void Add_xmlAttr(XmlTextWriter x1, string par, double value)
        {
            x1.WriteStartAttribute(par);
            x1.WriteValue(value);
            x1.WriteEndAttribute();
        }
        private static string getValue(XmlTextReader xmlX)
        {
            return xmlX.Value;
        }
        public static bool AddScore(double Punti, string username, string modalita, string world, string level)
        {
            return AddScorePC(Punti, username, modalita, world, level);
        }

        /// <summary>
        /// Builds the new entry, adds every parsed line of Scores.ini, sorts the whole list with
        /// Scores.CompareTo and rewrites the file, so the file grows by one line per call. The
        /// result turns false if any stored score is strictly higher, so a tie with the best, or a
        /// missing file, still returns true. For example, stored scores 900 and 300 with a new 500
        /// give false and the file order 900, 500, 300.
        /// </summary>
        public static bool AddScorePC(double Punti, string username, string modalita, string world, string level)
        {
            bool retValue = true;
            string codeBase = AppContext.BaseDirectory;
            codeBase = Path.Combine(codeBase, "Scores.ini");



            ArrayList Sc = new ArrayList();

            Scores S1 = new Scores();
            S1.Punti = Punti;
            // '|' separates the fields, so a name that holds one is written with a space there.
            S1.Username = username.Replace('|', ' ');
            S1.Data = DateTime.Now.ToShortDateString();
            S1.Modalita = modalita;
            S1.World = world;
            S1.Level = level;
            Sc.Add(S1);


            if (File.Exists(codeBase))
            {
                using StreamReader fileScore = new StreamReader(codeBase);


                while (fileScore.EndOfStream == false)
                {
                    string linea = fileScore.ReadLine();
                    string[] pp;
                    pp = linea.Split('|');
                    // A line without '|', an empty one among them, holds no points: it is skipped
                    // and left out when the file is written again.
                    if (pp.Length < 2) continue;
                    Scores S2 = new Scores();
                    S2.Punti = Convert.ToDouble(pp[1]);
                    S2.Username = pp[0];
                    // The fields are name, points, date, mode, world and level, in that order.
                    // Fields missing from a short line stay null.
                    if (pp.Length > 2)
                    {
                        S2.Data = pp[2];
                    }
                    if (pp.Length > 3)
                    {
                        S2.Modalita = pp[3];
                    }
                    if (pp.Length > 4)
                    {
                        S2.World = pp[4];
                    }
                    if (pp.Length > 5)
                    {
                        S2.Level = pp[5];
                    }
                    Sc.Add(S2);
                    if (Punti < S2.Punti)
                    {
                        retValue = false;
                    }

                }
                fileScore.Close();
            }

            Sc.Sort();

            StreamWriter fileScore2 = new StreamWriter(codeBase);
            foreach (Scores S2 in Sc)
            {
                // Only empty strings get the defaults. A field left null by a short line is
                // written as nothing, so a line read as Ann|5 is written back as Ann|5||||. On the
                // next call those empty fields become Random, X and X.
                if (S2.Modalita == "")
                {
                    S2.Modalita = "Random";
                }
                if (S2.World == "")
                {
                    S2.World = "X";
                }
                if (S2.Level == "")
                {
                    S2.Level = "X";
                }

                fileScore2.WriteLine(S2.Username + "|" + S2.Punti + "|" + S2.Data + "|" + S2.Modalita +
                    "|" + S2.World + "|" + S2.Level);
            }
            fileScore2.Close();
            return retValue;
        }
    }
    /// <summary>
    /// One player profile slot. The constructor values (empty name, world 1, level 1, score 0) are
    /// what an unused slot holds and what Save writes for it.
    /// </summary>
    public class MRUtenti
    {
        public string Name;
        public int World;
        public int Level;
        public double Score;
        public MRUtenti()
        {
            this.Name = "";
            this.World = 1;
            this.Level = 1;
            this.Score = 0;
        }
    }
    class Griglia
    {
        public int Value;
        public bool Check;
        public float ruota;
        public float ruotaSpeed;
        public byte trasparente;
    }
    class ArrayVolante
    {
        public Vector2 Pos;
        public int Type;
        public Vector2 size;
        public byte trasp;
        public ArrayVolante()
        {
            this.Pos.X = 0;
            this.Pos.Y = 0;
            this.Type = 0;
            this.size.X = 42;
            this.size.Y = 42;
            this.trasp = 255;
        }
    }
    class Scores : IComparable
    {

        public string Username;
        public double Punti;
        public string Data;
        public string World;
        public string Level;
        public string Modalita;
        /// <summary>
        /// Sorts highest points first. Comparing 900 with 300 gives -1, so 900 comes first; equal
        /// points give 0. This is the order AddScorePC writes and Game_Scores lists.
        /// </summary>
        public int CompareTo(Object obj)
        {
            Scores S1 = (Scores)obj;

            int riturn = 0;
            double p1 = this.Punti;
            double p2 = S1.Punti;

            if (p1 > p2) riturn = -1;
            if (p1 == p2) riturn = 0;
            if (p1 < p2) riturn = 1;



            return riturn;
        }
    }
    public class GalveTro
    {
        public static bool IsADemo = true;
        /// <summary>
        /// Both edges are inclusive, so the box covers W1 + 1 by H1 + 1 pixels. With X 10 and W1
        /// 20, any xx1 from 10 to 30 counts as inside.
        /// </summary>
        public static bool isInside(int xx1, int yy1, int X, int Y, int W1, int H1)
        {
            bool retValue = false;
            if (xx1 >= X && xx1 <= X + W1 && yy1 >= Y && yy1 <= Y + H1)
            {
                retValue = true;
            }
            return retValue;
        }
        /// <summary>
        /// Treats the sheet as square cells, numbered row by row from the top left, with cell
        /// height equal to WidthSprite. With widthImage 84 and WidthSprite 42 there are 2 cells per
        /// row, so sprite 3 is row 1, column 1: a 42-pixel square at 42, 42.
        /// </summary>
        public static Rectangle GetSprite(int spriteNumber, int widthImage, int WidthSprite)
        {
            int sprPerWidth = widthImage / WidthSprite;
            int PosY = spriteNumber / sprPerWidth;
            int PosX = spriteNumber % sprPerWidth;
            return new Rectangle(PosX * WidthSprite, PosY * WidthSprite, WidthSprite, WidthSprite);
        }
        /// <summary>
        /// Creates WelvoDex.code the first time only, filled with 10 random characters. Next(0,33)
        /// takes indices 0..32 of the 34 character set, so the last digit is never picked.
        /// </summary>
        public static void CheckFile()
        {
            string codeBase = AppContext.BaseDirectory;
            string NomeFile = Path.Combine(codeBase, "WelvoDex.code");
            if (File.Exists(NomeFile) == false)
            {

                String g = "ABCDEFGHIJKLMNOPRSTUVYZX" + "0123456789"; //characters
                Int32 i1;
                string codice = "";
                int i2;
                Random r1 = new Random(DateTime.Now.Millisecond);  //random number

                for (i2 = 1; i2 <= 10; i2++)
                {
                    i1 = Convert.ToInt32(r1.Next(0, 33));

                    codice = codice + g.Substring(i1, 1);


                }

                StreamWriter FO;
                FO = new StreamWriter(NomeFile);
                // The code is written without a line break, so ReadLine in GetCode returns the
                // whole code.
                FO.Write(codice);
                FO.Close();
            }
        }
        /// <summary>
        /// Returns the first line of WelvoDex.code. It returns an empty string when the file is
        /// absent, and null when the file exists but is empty, because ReadLine returns null at the
        /// end of the stream.
        /// </summary>
        public static string GetCode()
        {
            string codice = "";
            string codeBase = AppContext.BaseDirectory;
            string NomeFile = Path.Combine(codeBase, "WelvoDex.code");
            if (File.Exists(NomeFile) == true)
            {
                StreamReader FO;
                FO = new StreamReader(NomeFile);

                codice = FO.ReadLine();

                FO.Close();
            }
            return codice;
        }
        public static bool CheckDemo()
        {
            return true;
            
        }
        /// <summary>
        /// ISO-8859-1 maps each character from 0 to 255 to the same byte value, so 'A' gives 65. A
        /// character outside that range becomes '?' before its byte is taken. Chr does the reverse.
        /// </summary>
        public static byte Asc(char src)
        {
            return System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(src.ToString())[0];
        }
        public static char Chr(byte src)
        {
            return System.Text.Encoding.GetEncoding("iso-8859-1").GetChars(new byte[] { src })[0];
        }
    }
}
