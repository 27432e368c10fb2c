/*
 * Fills a dropdown with the available locales, each carrying its id and a flag image, and keeps
 * the selection on the active locale; picking an entry switches the locale. The option list is
 * built once and kept in a static field, so later selectors reuse it instead of building the
 * options and downloading the flags again.
 */
using SeldaLor;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocaleSelector : MonoBehaviour
{
    protected Dropdown selector;
    /// <summary>
    /// Shared by all instances; it stays null until the first Start builds it.
    /// </summary>
    public static List<Dropdown.OptionData> optionsList = null;
    public WebImage image;

    private void Awake()
    {
        selector = GetComponent<Dropdown>();
        // Removes the options set in the editor, so only the locale list shows.
        selector.options.Clear();
    }

    void Start()
    {
        if (optionsList != null)
        {
            selector.options = optionsList;
            UpdateValue();

            return;
        }

        int activeLocaleId = Hlp.Locales.GetLocaleId();
        optionsList = new List<Dropdown.OptionData>();
        JArray localeList = Hlp.Locales.GetLocaleList();
        for (int i = 0; i < localeList.Count; i++)
        {
            JObject obj = (JObject)localeList[i];
            string name = (string)obj["title"];
            string flag = (string)obj["flag"];
            int id = (int)obj["id"];
            optionsList.Add(new DDOptionIdent(name, flag, id));

            if (id == activeLocaleId)
            {
                // Only the active locale's flag goes into the separate image, which is enabled
                // once the loop ends.
                image.SetImage(flag);
            }
        }
        selector.options = optionsList;
        UpdateValue();
        image.GetComponent<Image>().enabled = true;
    }

    public void UpdateValue()
    {
        int activeLocaleId = Hlp.Locales.GetLocaleId();
        // The position is looked up by locale id, so it stays correct whatever order the options
        // have.
        int selectedIndex = Hlp.SelectIndex(selector.options, activeLocaleId);
        selector.value = selectedIndex;
        selector.RefreshShownValue();
    }

    public void OnChangedValue()
    {
        Dropdown.OptionData current;
        current = selector.options[selector.value];
        // The cast holds for lists built in Start, because every option there is a DDOptionIdent.
        DDOptionIdent ident = (DDOptionIdent)current;

        Hlp.Locales.ChangeLocale(ident.id);
        Hlp.VFX.PlayButtonClickSound();
    }
}
