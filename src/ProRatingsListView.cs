/*
 * Rating list built on ProListViewComponent, with two filters: country and rating period. Their
 * selected ids go into the rating request for the current page. Only responses tagged
 * Constants.IRRatingMain are handled: rows get 1-based positions and are then populated through
 * Hlp.Callback.Run. A dropdown change that alters the id pair resets the list and loads page 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using SeldaLor;

public class ProRatingsListView : ProListViewComponent
{
    public Dropdown dropdownCountry;
    public Dropdown dropdownStatus;

    /// <summary>
    /// Ids sent with the last request. They are used to ignore dropdown events that do not change
    /// the filter.
    /// </summary>
    int oldCountryId;
    int oldStatusId;

    /// <summary>
    /// Fills the filters (all countries, then those of LocalesManager by name; the rating period)
    /// in the current language, keeping the chosen ids, then loads page 0.
    /// </summary>
    public override void Init()
    {
        List<Dropdown.OptionData> countries = new List<Dropdown.OptionData>();
        foreach (JObject country in Hlp.Locales.GetCountryList())
        {
            countries.Add(new DDOptionIdent(Hlp.i18n((string)country["title"]), (int)country["id"]));
        }
        countries.Sort((a, b) => string.Compare(a.text, b.text, StringComparison.CurrentCulture));
        countries.Insert(0, new DDOptionIdent(Hlp.i18n(Constants.R_ALL), 0));
        Fill(dropdownCountry, countries);
        Fill(dropdownStatus, new List<Dropdown.OptionData> { new DDOptionIdent(Hlp.i18n(Constants.R_ALL_TIME), 0),
            new DDOptionIdent(Hlp.i18n(Constants.R_WEEK), 1), new DDOptionIdent(Hlp.i18n(Constants.R_MONTH), 2),
            new DDOptionIdent(Hlp.i18n(Constants.R_YEAR_ONE), 3) });
        base.Init();
    }

    protected static void Fill(Dropdown dropdown, List<Dropdown.OptionData> options)
    {
        // Reads the selected id before the options are replaced, so the same entry stays selected
        // after a language change. An empty dropdown falls back to id 0.
        int id = dropdown.options.Count > 0 ? Hlp.SelectId(dropdown) : 0;
        dropdown.options = options;
        dropdown.value = Hlp.SelectIndex(options, id);
        dropdown.RefreshShownValue();
    }

    protected override void RequestExecution()
    {
        int countryId = Hlp.SelectId(dropdownCountry);
        int statusId = Hlp.SelectId(dropdownStatus);

        // Recorded here so that OnDropDownValueChanged can tell whether the filter really changed.
        oldStatusId = statusId;
        oldCountryId = countryId;

        Hlp.Request.DoGetRating(this, page, string.Empty, statusId, countryId, Constants.RSAll, Constants.IRRatingMain);

    }

    protected override void ResponseProccessing(string action, JObject args)
    {
        // Only responses tagged with the id sent in RequestExecution are handled.
        if (action == "chess.rating.response" && (int)args["request_id"] == Constants.IRRatingMain)
        {
            AddPositionColumn(args);
            // The rows are numbered first, and the Populate call is then run through
            // Hlp.Callback.Run.
            Hlp.Callback.Run(() => { Populate(args); });
        }
    }

    protected void AddPositionColumn(JObject args)
    {
        // Each row's position is page * item_cnt + 1 + i, with item_cnt used as the page size. For
        // example, page 2 with 40 items numbers its rows 81 to 120.
        int itemCount   = (int)args["item_cnt"];
        int offset      = page * itemCount + 1; // 0*40+1
        JArray data     = (JArray)args["data"];

        // A response without a data array leaves nothing to number.
        if (data == null)
            return;

        for (int i = 0; i < data.Count; i++)
        {
            JObject item = (JObject)data[i];
            item["virtual_position"] = offset + i;
        }
    }

    public void OnDropDownValueChanged()
    {
        int countryId = Hlp.SelectId(dropdownCountry);
        int statusId = Hlp.SelectId(dropdownStatus);

        if (oldCountryId != countryId || oldStatusId != statusId)
        {
            Hlp.VFX.PlayButtonClickSound();
            // Clears the current list before page 0 is loaded with the new filter.
            Reset();
            RequestPage(0, string.Empty);
        }
    }
}
