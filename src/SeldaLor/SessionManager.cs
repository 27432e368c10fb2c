/*
 * Holds the signed-in player's profile, login details and game options in one scene-wide instance
 * reached through the static Instance field. Init(JObject) copies the server profile into fields
 * and reads option defaults from PlayerPrefs. It then asks the server for each option and for the
 * bet list, passing itself as listener, so the replies come back through Receive. Receive routes
 * each option reply to the matching setter, which updates the field and writes the value back to
 * PlayerPrefs, so server values replace local ones. Clean zeroes the profile, which IsLogin reads
 * as logged out.
 */
using System;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SeldaLor
{
    public class SessionManager : MonoBehaviour, IEventListener
    {
        // cached profile
        protected int id;
        protected int rating;
        protected int level;
        protected string username;
        protected string avatar;
        protected int idCountry;
        protected string countryName;
        protected string flag;
        protected int age;
        protected int diamonds;
        protected int golds;
        protected int sex;
        protected bool vipStatus;
        protected string rank;
        protected int reputation;
        protected int boardTheme;
        protected int figuresTheme;
        protected int wins;
        protected int loses;
        protected int draws;

        protected string infName;
        protected string infSurename;
        protected string infAbout;
        protected string infBirthDay;
        protected string infEmail;

        protected bool optSoundEnabled;
        protected bool optClickEnabled;
        protected bool optDragAndDropEnabled;
        protected bool optPromotionToQueenEnabled;

        /// <summary>
        /// Raw bet list from the last chess.getbets.response; it stays null until that reply
        /// arrives, so GetBets can return null.
        /// </summary>
        protected JArray listBets;

        // Login
        protected string lastPassword;
        protected string lastUsername;
        protected string lastSocialAccount;
        protected int loginMethod; // 1 guest, 2 facebook, 3 username+password

        // Singleton
        public static SessionManager Instance;

        /// <summary>
        /// A second instance only logs an error and then takes over Instance, so the last one to
        /// wake is the one that callers of Instance reach.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of SessionManager!");
            }
            Instance = this;
        }

        public string DeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Login method
        /// </summary>
        /// <param name="method">1 guest, 2 facebook, 3 username+password</param>
        public void SetLoginMethod(int method)
        {
            loginMethod = method;
        }

        public int GetLoginMethod()
        {
            return loginMethod;
        }

        /// <summary>
        /// Keeps the value in memory and writes it to PlayerPrefs under lastPassword, calling Save
        /// at once so it reaches disk immediately rather than at application quit.
        /// </summary>
        public void SetLastPassword(string password)
        {
            lastPassword = password;
            PlayerPrefs.SetString("lastPassword", lastPassword);
            PlayerPrefs.Save();
        }

        public void SetLastUsername(string username)
        {
            lastUsername = username;
            PlayerPrefs.SetString("lastUsername", lastUsername);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns only the in-memory copy; nothing in this class reads lastPassword or
        /// lastUsername back from PlayerPrefs, so after a restart these are null until the setters
        /// run again.
        /// </summary>
        public string GetLastPassword()
        {
            return lastPassword;
        }

        public string GetLastUsername()
        {
            return lastUsername;
        }

        /// <summary>
        /// don't store the social account in playerprefs.
        /// </summary>
        /// <param name="uid"></param>
        public void SetLastSocial(string uid)
        {
            lastSocialAccount = uid;
        }

        public string GetLastSocial()
        {
            return lastSocialAccount;
        }

        /// <summary>
        /// Reads each profile field by its server key; a missing numeric or bool key makes the
        /// explicit cast throw, while a missing string key yields null. Sex, country id, wins,
        /// losses and draws are not read from the profile and are passed on as zero.
        /// </summary>
        public void Init(JObject profile)
        {
            int id = (int)profile["id_user"];
            string username = (string)profile["username"];
            string avatar = (string)profile["avatar"];
            int age = (int)profile["age"];
            int golds = (int)profile["gold_count"];
            int diamonds = (int)profile["diamond_count"];
            string countryName = (string)profile["country_str"];
            string flag = (string)profile["country_flag"];
            int rating = (int)profile["rating"];
            int level = (int)profile["level"];
            int reputation = (int)profile["reputation"];
            string rank = (string)profile["rank"];
            bool vipStatus = (bool)profile["vip"];
            int sex = 0;
            int idCountry = 0;
            int wins = 0;
            int loses = 0;
            int draws = 0;

            string firstname = (string)profile["name"];
            string surename = (string)profile["surname"];
            string about = (string)profile["about"];
            string birthday = (string)profile["birthday"];
            string email = (string)profile["email"];

            // The long Init must run before LoadOptions: it seeds the option fields from
            // PlayerPrefs, and the server replies requested next then overwrite them through
            // Receive.
            Init(id, reputation, rank, rating, level, avatar, username, age, sex, idCountry, countryName, flag, diamonds, golds, vipStatus, wins, loses, draws, firstname, surename, about, birthday, email);

            LoadOptions();
            LoadBets();
        }

        /// <summary>
        /// Overwrites every profile and info field, then reloads themes and options from
        /// PlayerPrefs. Defaults are theme 0, sound, click and drag-and-drop on, and promotion to
        /// queen off; they are stored as ints, and any nonzero value reads as true.
        /// </summary>
        public void Init(int id, int reputation, string rank, int rating, int level, string avatar, string username, int age, int sex, int idCountry, string countryName, string flag, int diamonds, int golds, bool vipStatus, int wins, int loses, int draws, string firstname, string surename, string about, string birthday, string email)
        {
            this.id = id;
            this.username = username;
            this.age = age;
            this.idCountry = idCountry;
            this.diamonds = diamonds;
            this.golds = golds;
            this.rating = rating;
            this.level = level;
            this.sex = sex;
            this.avatar = avatar;
            this.flag = flag;
            this.vipStatus = vipStatus;
            this.countryName = countryName;
            this.rank = rank;
            this.wins = wins;
            this.loses = loses;
            this.draws = draws;
            this.reputation = reputation;

            infName = firstname;
            infSurename = surename;
            infEmail = email;
            infBirthDay = birthday;
            infAbout = about;

            boardTheme = PlayerPrefs.GetInt("theme_board", 0);
            figuresTheme = PlayerPrefs.GetInt("theme_figure", 0);

            optSoundEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("sound", 1));
            optClickEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("move_click", 1));
            optDragAndDropEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("move_drag_and_drop", 1));
            optPromotionToQueenEnabled = Convert.ToBoolean(PlayerPrefs.GetInt("promotion_to_queen", 0));
        }

        /// <summary>
        /// Each key here matches both a PlayerPrefs key and a case in Receive, so adding an option
        /// means updating all three places.
        /// </summary>
        protected void LoadOptions()
        {
            Hlp.Request.DoOptionGet(this, "sound");
            Hlp.Request.DoOptionGet(this, "promotion_to_queen");
            Hlp.Request.DoOptionGet(this, "move_click");
            Hlp.Request.DoOptionGet(this, "move_drag_and_drop");
            Hlp.Request.DoOptionGet(this, "theme_board");
            Hlp.Request.DoOptionGet(this, "theme_figure");
        }

        protected void LoadBets()
        {
            Hlp.Request.DoGetBets(this);
        }

        /// <summary>
        /// Handles only option.get.response and chess.getbets.response; any other action is
        /// ignored.
        /// </summary>
        public void Receive(string action, JObject args)
        {
            if (action == "option.get.response")
            {
                int result = (int)args["result"];
                string key = (string)args["key"];
                // Values arrive as integer strings: "0" parses to 0 and becomes false, while "2"
                // for theme_board sets board theme 2. A non-integer string makes int.Parse throw.
                if (result == Constants.ECNone)
                {
                    string currentVal = (string)args["value"];
                    int valInt = int.Parse(currentVal);
                    bool valBool = Convert.ToBoolean(valInt);
                    switch (key)
                    {
                        case "sound":
                            SetOptSound(valBool);
                            break;
                        case "promotion_to_queen":
                            SetOptPromotionToQueen(valBool);
                            break;
                        case "move_click":
                            SetOptClick(valBool);
                            break;
                        case "move_drag_and_drop":
                            SetOptDragAndDrop(valBool);
                            break;
                        case "theme_board":
                            SetBoardTheme(valInt);
                            break;
                        case "theme_figure":
                            SetFiguresTheme(valInt);
                            break;

                    }
                } else
                {
                    // When the server has no stored value, the option is reset to a fixed default:
                    // sound and promotion off, click and drag-and-drop on, both themes 0. Sound
                    // defaults to off here but to on when read from PlayerPrefs in Init. Any other
                    // non-success result changes nothing.
                    if (result == Constants.ECNoData)
                    {
                        switch (key)
                        {
                            case "sound":
                                SetOptSound(false);
                                break;
                            case "promotion_to_queen":
                                SetOptPromotionToQueen(false);
                                break;
                            case "move_click":
                                SetOptClick(true);
                                break;
                            case "move_drag_and_drop":
                                SetOptDragAndDrop(true);
                                break;
                            case "theme_board":
                                SetBoardTheme(0);
                                break;
                            case "theme_figure":
                                SetFiguresTheme(0);
                                break;

                        }
                    }
                }
            }
            else if (action == "chess.getbets.response")
            {
                // Replaces the whole list with the reply's data; a reply without a data key sets
                // it to null.
                listBets = (JArray)args["data"];
            }
        }

        public JArray GetBets()
        {
            return listBets;
        }

        /// <summary>
        /// Like SetGolds, this changes only the cached count; nothing is persisted or sent.
        /// </summary>
        public void SetDiamonds(int amount)
        {
            diamonds = amount;
        }

        public void SetGolds(int amount)
        {
            golds = amount;
        }

        public int GetId()
        {
            return id;
        }

        public string GetUsername()
        {
            return username;
        }

        public string GetFlag()
        {
            return flag;
        }

        public string GetAvatar()
        {
            return avatar;
        }

        public int GetAge()
        {
            return age;
        }

        public int GetCountryId()
        {
            return idCountry;
        }

        public string GetCountryName()
        {
            return countryName;
        }

        public int GetGoldCount()
        {
            return golds;
        }

        public int GetDiamondCount()
        {
            return diamonds;
        }

        public int GetRating()
        {
            return rating;
        }

        public int GetLevel()
        {
            return level;
        }

        /// <summary>
        /// Returns display text from UIStr.Sex rather than the stored number; IsMale compares that
        /// number with 1.
        /// </summary>
        public string GetSex()
        {
            return UIStr.Sex(sex);
        }

        public bool IsMale()
        {
            return sex == 1;
        }

        public bool IsVIP()
        {
            return vipStatus;
        }

        /// <summary>
        /// Changes only the cached flag.
        /// </summary>
        public void SetVIP(bool enabled)
        {
            vipStatus = enabled;
        }

        /// <summary>
        /// Resets every profile and info field to zero or empty through the long Init, which also
        /// reloads options and themes from PlayerPrefs. Login fields, the bet list and stored
        /// PlayerPrefs keep their values.
        /// </summary>
        public void Clean()
        {
            Init(0, 0, string.Empty, 0, 0, string.Empty, string.Empty, 0, 0, 0, string.Empty, string.Empty, 0, 0, false, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// The profile id doubles as the login flag: Clean and an uninitialised instance both leave
        /// it at 0, so a profile whose id_user is 0 also reads as logged out.
        /// </summary>
        public bool IsLogin()
        {
            return (id != 0);
        }

        public string GetRank()
        {
            return rank;
        }

        public int GetWins()
        {
            return wins;
        }

        public int GetLoses()
        {
            return loses;
        }

        public int GetDraws()
        {
            return draws;
        }

        public int GetReputation()
        {
            return reputation;
        }

        public int GetBoardTheme()
        {
            return boardTheme;
        }

        /// <summary>
        /// The theme setters update the field immediately and hand the PlayerPrefs write to
        /// SavePrefInt.
        /// </summary>
        public void SetBoardTheme(int theme)
        {
            boardTheme = theme;
            SavePrefInt("theme_board", theme);
        }

        public int GetFiguresTheme()
        {
            return figuresTheme;
        }

        public void SetFiguresTheme(int theme)
        {
            figuresTheme = theme;
            SavePrefInt("theme_figure", theme);
        }

        #region Options
        public bool IsOptSoundEnabled()
        {
            // Before login, or after Clean, sound is reported as enabled regardless of the stored
            // option, so VFXManager plays sounds on screens shown before login.
            if (!IsLogin())
                return true;
            return optSoundEnabled;
        }

        public bool IsOptClickEnabled()
        {
            return optClickEnabled;
        }

        public bool IsDragAndDropEnabled()
        {
            return optDragAndDropEnabled;
        }
        public bool IsPromotionToQueenEnabled()
        {
            return optPromotionToQueenEnabled;
        }

        /// <summary>
        /// Each option setter follows the same pattern: it updates the field at once and persists
        /// the value as 0 or 1 through SavePrefInt.
        /// </summary>
        public void SetOptSound(bool value)
        {
            optSoundEnabled = value;
            SavePrefInt("sound", Convert.ToInt32(value));
        }

        public void SetOptClick(bool value)
        {
            optClickEnabled = value;
            SavePrefInt("move_click", Convert.ToInt32(value));
        }

        public void SetOptDragAndDrop(bool value)
        {
            optDragAndDropEnabled = value;
            SavePrefInt("move_drag_and_drop", Convert.ToInt32(value));
        }

        public void SetOptPromotionToQueen(bool value)
        {
            optPromotionToQueenEnabled = value;
            SavePrefInt("promotion_to_queen", Convert.ToInt32(value));
        }
        #endregion

        /// <summary>
        /// When the PlayerPrefs write happens is decided by Hlp.Callback.Run rather than by this
        /// method. Unlike SetLastPassword, no PlayerPrefs.Save call follows, so the value reaches
        /// disk on Unity's normal save timing.
        /// </summary>
        public void SavePrefInt(string key, int value)
        {
            Hlp.Callback.Run(()=>
            {
                PlayerPrefs.SetInt(key, value);
            });
        }

        #region Account Information
        /// <summary>
        /// The account fields hold whatever the profile's name, surname, about, birthday and email
        /// keys carried: null when a key was missing, empty after Clean.
        /// </summary>
        public string GetName()
        {
            return infName;
        }

        public string GetSurename()
        {
            return infSurename;
        }

        public string GetAbout()
        {
            return infAbout;
        }

        public string GetEmail()
        {
            return infEmail;
        }

        public string GetBirthDate()
        {
            return infBirthDay;
        }
        #endregion
    }
}
