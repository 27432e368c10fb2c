/*
 * Shows a profile's bio fields as text. The JObject overload maps JSON keys onto the string
 * overload, turns the male field into a label through UIStr.Sex and translates country_str. City
 * is not read from the JSON, so that overload always leaves it empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    public class ProBioInfoView : MonoBehaviour
    {
        public Text textAbout;
        public Text textFirstname;
        public Text textSurname;
        public Text textBirthDate;
        public Text textSex;
        public Text textEmail;
        public Text textCountry;
        public Text textCity;

        public void Init(JObject args)
        {
            // Missing string keys come through as null, but a missing or null male value cannot be
            // cast to int.
            Init(
                (string)args["about"],
                (string)args["name"],
                (string)args["surname"],
                (string)args["birthday"],
                UIStr.Sex((int)args["male"]),
                (string)args["email"],
                Hlp.i18n((string)args["country_str"]), 
                string.Empty
                );
        }

        public void Init(
            string about,
            string firstname,
            string surname,
            string birthDate,
            string sex,
            string email,
            string country,
            string city
            )
        {
            // Each value is shown exactly as given, without trimming or formatting.
            textAbout.text = about;
            textFirstname.text = firstname;
            textSurname.text = surname;
            textBirthDate.text = birthDate;
            textSex.text = sex;
            textEmail.text = email;
            textCountry.text = country;
            textCity.text = city;
        }
    }
}
