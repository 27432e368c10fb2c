/*
 * Profile editing content: when shown it asks for the user's own profile under the edit request
 * id, then fills the text fields, the sex and country dropdowns and the calendar from the reply.
 * Saving sends the current field values, the ids of the selected dropdown entries and the avatar
 * path; a reply carrying the save request id shows a saved message. Both kinds of reply are
 * handled through Hlp.Callback.Run. The avatar path starts as the session's avatar and is replaced
 * by the profile reply and by each successful photo upload.
 */
namespace SeldaLor
{
    using Fenrelio;
    using Fenrelio.Event;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ContentEditProfile : WindowContent, IEventListener
    {
        public ProCalendarView calendarView;
        public InputField inputName;
        public InputField inputSurname;
        public InputField inputAbout;

        public WebImage webImageAvatar;
        public Text textDateOfBirth;
        public Text textEmail;

        public Dropdown dropdownSex;
        public Dropdown dropdownCountry;

        /// <summary>
        /// The avatar path sent on save. It changes only on show, on profile fill and on a
        /// successful upload, never from the image widget itself.
        /// </summary>
        protected string avatarPath;

        public override void OnShow()
        {
            Debuger.Log("Show content: " + title + " (" + id + ")");
            // The calendar options are set up before the profile request goes out, so they are in
            // place when FillData sets the date.
            calendarView.InitOptions();
            avatarPath = Hlp.Session.GetAvatar();
            // Receive matches the reply's request_id against this same constant to tell an edit
            // fill apart from a save reply.
            Hlp.Request.DoGetProfile(this, Hlp.Session.GetId(), Constants.IRProfileOwnEdit);
        }

        protected void FillData(JObject args)
        {
            avatarPath = (string)args["avatar"];

            // Avatar
            webImageAvatar.SetImage(avatarPath);

            // Инициализация
            inputName.text = (string)args["name"];
            inputSurname.text = (string)args["surname"];
            inputAbout.text = (string)args["about"];
            textDateOfBirth.text = (string)args["birthday"];
            textEmail.text = (string)args["email"];
            // The male and id_country values must be integers, and each one picks its dropdown
            // entry by id.
            InitSexDropdown((int)args["male"]);
            InitCountryDropDown((int)args["id_country"]);

            // If the text does not parse, InitDate is skipped and the calendar keeps whatever date
            // it already had.
            DateTime birthDay = DateTime.Now;
            // 2010-10-10
            if (DateTime.TryParse(textDateOfBirth.text, out birthDay))
            {
                calendarView.InitDate(birthDay.Year, birthDay.Month, birthDay.Day);
            }
        }

        protected void InitCountryDropDown(int countryId)
        {
            JArray countryList = Hlp.Locales.GetCountryList();
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();

            for (int i = 0; i < countryList.Count; i++)
            {
                JObject obj = (JObject)countryList[i];

                string title = (string)obj["title"];
                int id = (int)obj["id"];

                // Titles pass through i18n first, so the sort below orders the translated names.
                options.Add(new DDOptionIdent(Hlp.i18n(title), id));
            }

            // Регион или полное наименование по алфавиту
            options.Sort(delegate (Dropdown.OptionData s1, Dropdown.OptionData s2)
            {
                return s1.text.CompareTo(s2.text);
            });

            dropdownCountry.options = options;
            // Looked up after sorting, because the id's index is only known in the final order.
            dropdownCountry.value = Hlp.SelectIndex(dropdownCountry.options, countryId);
            dropdownCountry.RefreshShownValue();
        }

        protected void InitSexDropdown(int sex)
        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
            // Option 1 is listed first, then option 0, and the value is chosen by matching sex
            // against these ids.
            options.Add(new DDOptionIdent(UIStr.Sex(1), 1));
            options.Add(new DDOptionIdent(UIStr.Sex(0), 0));
            dropdownSex.options = options;
            dropdownSex.value = Hlp.SelectIndex(dropdownSex.options, sex);
            dropdownSex.RefreshShownValue();
        }

        public override void OnHide()
        {
            Debuger.Log("Hide content: " + title + " (" + id + ")");
        }


        // Событие обработки кнопки календаря при сохранении профиля
        public void ChangeBirthDate()
        {
            DateTime date = calendarView.GetDate();
            // Written as yyyy-MM-dd, the same text that FillData parses and SaveProfile sends; for
            // example, 9 October 2010 becomes 2010-10-09.
            textDateOfBirth.text = date.ToString("yyyy-MM-dd");
        }

        // Получен ответ с сервера
        public void Receive(string action, JObject args)
        {
            // Данные профиля
            if (action == "user.profile.response")
            {
                // A reply without a request_id changes nothing.
                JProperty prop = args.Property("request_id");
                if (prop != null)
                {
                    if ((int)prop.Value == Constants.IRProfileOwnEdit)
                    {
                        Hlp.Callback.Run(delegate ()
                        {
                            FillData(args);
                        });
                    }
                }

                // Сохранение профиля
                if (prop != null)
                {
                    if ((int)prop.Value == Constants.IRProfileSave)
                    {
                        Hlp.Callback.Run(delegate ()
                        {
                            Hlp.Scene.Flash(Hlp.i18n("id.str.saved"));
                        });
                    }
                }
            }
        }

        // Событие обработки кнопки сохранения 
        public void SaveProfile()
        {
            // Отправка данных
            string name = inputName.text;
            string surname = inputSurname.text;
            string about = inputAbout.text;
            string birthday = textDateOfBirth.text;
            // Both dropdowns hold DDOptionIdent entries with ids, which Hlp.SelectId reads from
            // the current selection.
            int sex = Hlp.SelectId(dropdownSex);
            int countryId = Hlp.SelectId(dropdownCountry);

            Hlp.Request.DoSaveProfile(this, avatarPath, about, name, surname, birthday, sex, countryId);
        }

        public void OnClickSelectAvatar()
        {
            // Three callbacks are passed: AvatarSuccessUpload receives the upload reply as JSON,
            // AvatarFailUpload receives a reason, and AvatarStartUpload marks the start.
            PhotoPickerBridge.SelectPhoto("secret", AvatarSuccessUpload, AvatarFailUpload, AvatarStartUpload);
        }

        public void AvatarStartUpload()
        {
            Debug.Log("Start uploading");
        }

        public void AvatarSuccessUpload(string json)
        {
            // The reply must parse as a JSON object with an integer result, and data holds the new
            // avatar path.
            JObject result = JsonConvert.DeserializeObject<JObject>(json);

            // result: 0 - OK, 1 - BAD
            if ((int)result["result"] == Constants.ECNone)
            {
                // The new path reaches the server only on the next SaveProfile; until then it
                // lives only in avatarPath.
                avatarPath = (string)result["data"];
                webImageAvatar.SetImage(avatarPath);
            }
        }

        public void AvatarFailUpload(string reason)
        {
            Debug.Log(reason);
        }
    }
}
