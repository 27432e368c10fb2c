using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using SeldaLor;

/// <summary>
/// Display strings built from the translated templates (Constants.R_*, "{0}" placeholders; the
/// id.str_5.* keys are plural families with forms .0 to .4).
/// </summary>
public static class UIStr
{
    private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Minutes of an order or game: R_ITEM_TIME, e.g. "5 min".
    /// </summary>
    public static string ShortTime(int minutes)
    {
        return Hlp.i18n(Constants.R_ITEM_TIME, minutes.ToString());
    }

    /// <summary>
    /// Clock text, 125 seconds gives "02:05"; minutes are not capped, negatives show "00:00".
    /// </summary>
    public static string TimeLeadZero(float seconds)
    {
        int total = Math.Max(0, (int)Math.Floor(seconds));
        return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }

    /// <summary>
    /// R_TIME_LEFT with "HH:mm:ss", preceded by the days (R_DAY plural) when there are any.
    /// </summary>
    public static string TimeLeft(long milliseconds)
    {
        TimeSpan span = TimeSpan.FromMilliseconds(Math.Max(0L, milliseconds));
        string time = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        if (span.Days > 0)
        {
            time = Count(span.Days, Constants.R_DAY) + " " + time;
        }
        return Hlp.i18n(Constants.R_TIME_LEFT, time);
    }

    /// <summary>
    /// "HH:mm" for today, else the day before it (see DayLabel).
    /// </summary>
    public static string ChatTime(string created)
    {
        DateTime date;
        if (!TryDate(created, out date))
        {
            return created ?? string.Empty;
        }
        string time = date.ToString("HH:mm", CultureInfo.InvariantCulture);
        return date.Date == DateTime.Now.Date ? time : DayLabel(date) + " " + time;
    }

    /// <summary>
    /// "Country, N years" (R_AGE plural); the country goes through i18n, so a key or a name both
    /// work. Either part is left out when empty or zero.
    /// </summary>
    public static string CountryAndAge(string country, int age)
    {
        country = string.IsNullOrEmpty(country) ? string.Empty : Hlp.i18n(country);
        if (age <= 0)
        {
            return country;
        }
        string years = Count(age, Constants.R_AGE);
        return country.Length == 0 ? years : country + ", " + years;
    }

    /// <summary>
    /// R_USER_BATTLE_INFO with {0} rating and {1} level.
    /// </summary>
    public static string UserBattleInfo(int rating, int level)
    {
        return Hlp.i18n(Constants.R_USER_BATTLE_INFO, new string[] { rating.ToString(), level.ToString() });
    }

    /// <summary>
    /// "+50", "-50", "0".
    /// </summary>
    public static string SignedInt(int value)
    {
        return value > 0 ? "+" + value : value.ToString();
    }

    /// <summary>
    /// 1 male, anything else female.
    /// </summary>
    public static string Sex(int sex)
    {
        return Hlp.i18n(sex == 1 ? Constants.R_MALE : Constants.R_FEMALE);
    }

    public static string Bonus(int count)
    {
        return Hlp.i18n(Constants.R_BONUS, count.ToString());
    }

    /// <summary>
    /// White's wins, then Black's: "2 : 1".
    /// </summary>
    public static string Score(int whiteWins, int blackWins)
    {
        return whiteWins + " : " + blackWins;
    }

    /// <summary>
    /// The other players looking for a game (R_ENEMY_SEARCH plural).
    /// </summary>
    public static string EnemySearch(int count)
    {
        return Count(Math.Max(0, count), Constants.R_ENEMY_SEARCH);
    }

    /// <summary>
    /// R_PAGE_FROM_PAGES with the one-based {0} page and {1} page count.
    /// </summary>
    public static string PageFromPages(int page, int pages)
    {
        return Hlp.i18n(Constants.R_PAGE_FROM_PAGES, new string[] { page.ToString(), pages.ToString() });
    }

    /// <summary>
    /// "white (rating) — black (rating)" of a live game row.
    /// </summary>
    public static string OnlineVersus(JObject model)
    {
        return Player(model, 0, true) + " — " + Player(model, 1, true);
    }

    /// <summary>
    /// "white — black" of a replay row and, once finished, the result: "1-0", "0-1" or "½-½".
    /// </summary>
    public static string ReplayVersus(JObject model)
    {
        string line = Player(model, 0, false) + " — " + Player(model, 1, false);
        if (model.Value<int?>(Constants.RKStatus).GetValueOrDefault() == 0)
        {
            return line;
        }
        int winner = model.Value<int?>(Constants.RKWinner).GetValueOrDefault();
        string result = "½-½";
        if (winner != 0)
        {
            result = winner == UserId(model, 0) ? "1-0" : "0-1";
        }
        return line + "  " + result;
    }

    /// <summary>
    /// "bet currency · time · date" of a replay or live row.
    /// </summary>
    public static string ReplayData(JObject model)
    {
        string currency = model.Value<int?>(Constants.RKBetType) == Constants.MTDiamond ? Constants.R_EMERALDS : Constants.R_GOLD;
        string line = model.Value<int?>(Constants.RKBet).GetValueOrDefault() + " " + Hlp.i18n(currency)
            + " · " + ShortTime(model.Value<int?>(Constants.RKGameTime).GetValueOrDefault());
        DateTime date;
        if (TryDate(model.Value<string>(Constants.RKCreated), out date))
        {
            line += " · " + DayLabel(date) + " " + date.ToString("HH:mm", CultureInfo.InvariantCulture);
        }
        return line;
    }

    /// <summary>
    /// R_TODAY, R_YESTERDAY, else "day month" with the translated month, and the year when it is
    /// not this year.
    /// </summary>
    public static string DayLabel(DateTime date)
    {
        DateTime today = DateTime.Now.Date;
        if (date.Date == today)
        {
            return Hlp.i18n(Constants.R_TODAY);
        }
        if (date.Date == today.AddDays(-1))
        {
            return Hlp.i18n(Constants.R_YESTERDAY);
        }
        string day = date.Day + " " + Hlp.i18n(Constants.cultureMonths[date.Month - 1]);
        return date.Year == today.Year ? day : day + " " + date.Year;
    }

    /// <summary>
    /// Parses "yyyy-MM-dd HH:mm:ss" (or another invariant date form) into the zone of Hlp.GetZoned.
    /// </summary>
    public static bool TryDate(string value, out DateTime date)
    {
        if (DateTime.TryParseExact(value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
            || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            date = Hlp.GetZoned(date);
            return true;
        }
        return false;
    }

    // The plural form of a id.str_5 family with the count put into it: "5 years".
    private static string Count(int count, string family)
    {
        return Hlp.i18n(Hlp.Plural(count, family), count.ToString());
    }

    private static JObject Card(JObject model, int index)
    {
        JArray users = model[Constants.RKUsers] as JArray;
        return users != null && users.Count > index ? users[index] as JObject : null;
    }

    private static int UserId(JObject model, int index)
    {
        JObject card = Card(model, index);
        return card == null ? 0 : card.Value<int?>(Constants.RKId).GetValueOrDefault();
    }

    private static string Player(JObject model, int index, bool withRating)
    {
        JObject card = Card(model, index);
        if (card == null)
        {
            return "?";
        }
        string name = card.Value<string>(Constants.RKUsername);
        return withRating ? name + " (" + Math.Floor(card.Value<double?>(Constants.RKRating).GetValueOrDefault()) + ")" : name;
    }
}
