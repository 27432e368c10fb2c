/*
 * Holds the active locale and its downloaded string table, translates keys with numbered token
 * substitution, picks plural forms by count, and keeps registered UI labels in sync. Awake
 * restores the saved locale id and code from PlayerPrefs, and ChangeLocale writes them back before
 * fetching the new table. Three coroutines fetch the locale list, the string table for the current
 * locale id and the country list, each storing an empty array or object on error. A finished
 * translation download retranslates every registered label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

namespace SeldaLor
{
	public class LocalesManager : MonoBehaviour
	{
		public static LocalesManager Instance;
		
		/* [[ Locales ]] */
		protected JObject translation;
		protected JArray locales;
		protected JArray countries;
		protected int localeId; // set by user
		protected string localeCode; // loaded from translation
		protected List<Text> labels;
		/* defaults, set by we */
		protected int defLocaleId = 1;
		protected string defLocaleCode = "ru";
		
		private void Awake()
		{
			if (Instance != null)
			{
				Debuger.LogError("Multiple instances of LocalesManager!");
			}
			
			Instance = this;
			
			// These keys are the same ones ChangeLocale saves to, so a chosen locale survives
			// restarts.
			localeId = PlayerPrefs.GetInt("cl_i18n_id", defLocaleId);
			localeCode = PlayerPrefs.GetString("cl_i18n_code", defLocaleCode);
			
			labels = new List<Text>();
		}
		
		protected int GetEnglishPluralIndex(int count)
		{
			if (count == 0)
			{
				return 0; // zero
			}
			else if (count == 1)
			{
				return 1; // one
			}
			else
			{
				return 2; // other
			}
		}
		
		/// <summary>
		/// Returns 0 for zero, 1 for one, 2 for few, 3 for many and 4 for counts ending in 1 above
		/// 20. For example, 112 gives 3, 21 gives 4, 22 gives 2 and 25 gives 3.
		/// </summary>
		protected int GetRussianPluralIndex(int count)
		{
			// 0
			if (count == 0)
			{
				return 0; // zero
			}
			
			// 1
			if (count == 1)
			{
				return 1; // one
			}
			
			// n*100+m, 11 – 20
			int tmp = count % 100;
			// This check runs before the last-digit tests, so 11 to 19 (and 111 to 119) give 3
			// rather than 4 or 2.
			if (tmp > 10 && tmp < 20)
			{
				return 3; // many
			}
			
			// n*10+1, 21, 31..91
			tmp = count % 10;
			if (tmp == 1)
			{
				return 4; // rare
			}
			
			// n*10+m, 22 – 24, 32..94
			if (tmp > 1 && tmp < 5)
			{
				return 2; // few
			}
			
			// n*10, 10, 20, 30..90
			// and n*10+m, 25 – 29, 35..89
			return 3; // many
		}
		
		/// <summary>
		/// Only the code "ru" uses the Russian rules, and every other code uses the English ones,
		/// so the forms array must follow the index order of whichever rule applies.
		/// </summary>
		protected int GetPluralIndex(int count)
		{
			if (GetLocale().Equals("ru"))
			{
				return GetRussianPluralIndex(count);
			}
			else
			{
				return GetEnglishPluralIndex(count);
			}
		}
		
		public string Plural(int count, string[] forms)
		{
			int index = GetPluralIndex(count);
			// A Russian count can give index 4, so its forms array needs five entries, while an
			// English one needs three.
			if (forms.Length <= index)
			{
				throw new System.Exception("Pluralize. Out of bounds");
			}
			return forms[index];
		}
		
		public string GetLocale()
		{
			return localeCode;
		}
		
		public int GetLocaleId()
		{
			return localeId;
		}
		
		public string i18n(string id, string token)
		{
			return i18n(id, new string[] {token});
		}
		
		/// <summary>
		/// An id with no entry in the table, or any id before a table arrives, comes back
		/// unchanged. After that, each "{i}" is replaced by tokens[i], so with tokens {"5"} the
		/// text "Level {0}" becomes "Level 5".
		/// </summary>
		public string i18n(string id, string[] tokens = null)
		{	
			// Translate
			string result = id;
			if (translation != null)
			{	
				JProperty property = translation.Property(id);
				if (translation != null && property != null)
				{
					result = (string)property.Value;
				}
			}
			
			// Replace tokens
			if (tokens != null)
			{
				for (int i = 0; i < tokens.Length; i++)
				{
					result = result.Replace("{" + i.ToString() + "}", tokens[i]);
				}
			}
			
			// Return
			return result;
		}
		
		/* [[ Locales ]] */
		
		public void ChangeLocale(int id)
		{
			// The locale list must already be downloaded, because FindLocaleById loops over it. An
			// id that is not in the list leaves the state unchanged.
			JObject locale = FindLocaleById(id);
			if (locale == null)
			{
				return;
			}
			
			if (localeId == id)
			{
				return;
			}
			
			// The id is set before StartDownloadingTranslations, because DownloadTranslations
			// builds its request from GetLocaleId.
			localeId = id;
			localeCode = (string)locale["code"];
			
			PlayerPrefs.SetInt("cl_i18n_id", localeId);
			PlayerPrefs.SetString("cl_i18n_code", localeCode);
			PlayerPrefs.Save();
			
			StartDownloadingTranslations();
		}
		
		public void StartDownloadingLocales()
		{
			StartCoroutine(DownloadLocales());
		}
		
		private IEnumerator DownloadLocales()
		{
			WWW w = new WWW("http://game-api.example/api/locales");
			
			yield return w;
			
			if (string.IsNullOrEmpty(w.error))
			{
				JObject res = JsonConvert.DeserializeObject<JObject>(w.text);
				locales = (JArray)res["data"];
				Hlp.Callback.DownloadingComplete();
				
				Hlp.Callback.EventLocalesDownloaded();
			}
			else
			{
				Debug.LogError(w.error);
				locales = new JArray();
				Hlp.Callback.DownloadingFail();
			}
		}
		
		public void StartDownloadingTranslations()
		{
			StartCoroutine(DownloadTranslations());
		}
		
		private IEnumerator DownloadTranslations()
		{
			int localeId = GetLocaleId();
			string url = "http://game-api.example/api/strings/" + localeId.ToString();
			WWW w = new WWW(url);
			
			yield return w;
			
			if (string.IsNullOrEmpty(w.error))
			{
				translation = JsonConvert.DeserializeObject<JObject>(w.text);
				Hlp.Callback.DownloadingComplete();
				
				Hlp.Callback.EventTranslationsDownloaded();
				
				RetranslateLabels();
			}
			else
			{
				Debug.LogError(w.error);
				translation = new JObject();
				Hlp.Callback.DownloadingFail();
			}
		}
		
		public void StartDownloadingCountries()
		{
			StartCoroutine(DownloadCountries());
		}
		
		private IEnumerator DownloadCountries()
		{	
			string url = "http://game-api.example/api/countries";
			WWW w = new WWW(url);
			
			yield return w;
			
			if (string.IsNullOrEmpty(w.error))
			{
				JObject res = JsonConvert.DeserializeObject<JObject>(w.text);
				countries = (JArray)res["data"];
				
				Hlp.Callback.DownloadingComplete();
				Hlp.Callback.EventCountriesDownloaded();
			}
			else
			{
				Debug.LogError(w.error);
				countries = new JArray();
				Hlp.Callback.DownloadingFail();
			}
		}
		
		/// <summary>
		/// Returns the first entry whose "id" matches, or null when none does.
		/// </summary>
		protected JObject FindLocaleById(int id)
		{
			for (int i = 0; i < locales.Count; i++)
			{
				JObject locale = (JObject)locales[i];
				if ((int)locale["id"] == id)
				{
					return locale;
				}
			}
			
			return null;
		}
		
		public JArray GetLocaleList()
		{
			return locales;
		}
		
		public JArray GetCountryList()
		{
			return countries;
		}
		
		/* [[ Labels ]] */
		
		public void AddLabel(Text label)
		{
			// The label's name serves as the key passed to Hlp.i18n. The label is translated at
			// once and again after each later translation download.
			TranslateLabel(label);
			labels.Add(label);
		}
		
		protected void TranslateLabel(Text label)
		{
			label.text = Hlp.i18n(label.name);
		}
		
		protected void RetranslateLabels()
		{
			Debug.Log("Retranslate");
			// Destroyed labels are collected first and removed after the loop, because changing
			// the list inside the foreach would throw.
			List<Text> nullLabels = new List<Text>();
			foreach (Text label in labels)
			{
				if (label == null)
				{
					nullLabels.Add(label);
					continue;
				}
				
				TranslateLabel(label);
			}
			
			for (int i = 0; i < nullLabels.Count; i++)
			{
				labels.Remove(nullLabels[i]);
			}
		}
	}
}
