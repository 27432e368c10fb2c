/*
 * Provides a month-grid date picker over a fixed set of child cells under gameObjectDays. The
 * first seven cells are weekday headers and the remaining cells hold day numbers. InitOptions must
 * run first: it fills the year dropdown (minYear to the current year) and the month dropdown,
 * selects today and renders. Every later change goes through RefreshSelected, which reads the year
 * and month from the dropdowns. SetDate then clamps them into a valid date, and RenderCalendar
 * redraws. The selected date is stored in selectedYear, selectedMounth and selectedDay and is
 * returned by GetDate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SeldaLor;

public class ProCalendarView : MonoBehaviour
{
    /// <summary>
    /// Lower bound shared by the year dropdown and the year clamp in SetDate.
    /// </summary>
    protected int minYear               = 1945;
    protected int selectedYear;
    /// <summary>
    /// Holds a 1-based month, 1..12.
    /// </summary>
    protected int selectedMounth;
    protected int selectedDay;

    /// <summary>
    /// Keys are in calendar order, so index + 1 is the month number. This matches ddMonths.value +
    /// 1.
    /// </summary>
    protected string[] mounths = new string[]
    {
        "id.str.january",
        "id.str.february",
        "id.str.march",
        "id.str.april",
        "id.str.may",
        "id.str.june",
        "id.str.july",
        "id.str.august",
        "id.str.september",
        "id.str.october",
        "id.str.november",
        "id.str.december"
    };

    /// <summary>
    /// The week starts on Monday, which matches the offset computed in CreateCalendarDays.
    /// </summary>
    protected string[] shortWeekDays = new string[]
    {
        "id.str.mon",
        "id.str.tue",
        "id.str.wed",
        "id.str.thu",
        "id.str.fri",
        "id.str.sat",
        "id.str.sun"
    };

    private List<string> optionsMonths;
    private List<string> optionsYears;

    public Dropdown ddYears;
    public Dropdown ddMonths;

    /// <summary>
    /// Cells are read by child index: 0..6 are the weekday headers and later children are day cells
    /// in row order. Each cell needs an Image and a child Text.
    /// </summary>
    public GameObject gameObjectDays;

    protected void SetDayColor(int index, Color bgColor, Color txtColor)
    {
        var cell = GetDayCell(index);
        var txt = cell.GetComponentInChildren<Text>();
        var bg = cell.GetComponent<Image>();
        bg.color = bgColor;
        txt.color = txtColor;
    }

    protected void SelectDay(int day)
    {
        // Starts after the header cells. Cells whose text is not a number, such as blanks left by
        // ClearDays, keep their current colors.
        for (int i = shortWeekDays.Length; i < gameObjectDays.transform.childCount; i++)
        {
            var cell = GetDayCell(i);
            var txt = cell.GetComponentInChildren<Text>();
            int currentDay = 0;
            // The selected cell is found by its shown number, not by its position.
            if (int.TryParse(txt.text, out currentDay))
            {
                if(currentDay == day)
                {
                    SetDayColor(
                        i,
                        Hlp.Color(ColorName.DayColorBgActive), 
                        Hlp.Color(ColorName.DayColorTxtActive)
                        );
                }
                else
                {
                    SetDayColor(
                        i,
                        Hlp.Color(ColorName.DayColorBgStandart), 
                        Hlp.Color(ColorName.DayColorTxtStandart)
                        );
                }
            }
        }
    }




    protected GameObject GetDayCell(int index)
    {
        return gameObjectDays.transform.GetChild(index).gameObject;
    }

    protected void FillDayCell(int index, string value)
    {
        var cell = GetDayCell(index);
        Text txt = cell.GetComponentInChildren<Text>();
        txt.text = value;
    }

    protected void CreateCalendarDays(int year, int month)
    {
        // DayOfWeek counts Sunday as 0, and the +6 mod 7 shift makes Monday 0 and Sunday 6. A
        // month starting on Wednesday (3) gives (3+6)%7 = 2, so day 1 goes into cell 7+2 = 9.
        int startWeekDay    = ((int)new DateTime(year, month, 1).DayOfWeek + 6) % 7;
        int totalDays       = DateTime.DaysInMonth(year, month);
        int currentDay      = 1;


        // The loop ends at the last day of the month or at the last cell, whichever comes first.
        // Cells after the last day keep the empty look set by ClearDays.
        for (int i = shortWeekDays.Length + startWeekDay; i < gameObjectDays.transform.childCount; i++)
        {
            FillDayCell(i, currentDay.ToString());

            SetDayColor(
                i,
                Hlp.Color(ColorName.DayColorBgStandart), 
                Hlp.Color(ColorName.DayColorTxtStandart)
                );

            if (currentDay == totalDays)
                break;
            currentDay++;
        }
    }

    protected void ClearDays()
    {
        // Clears every cell, headers included, so that CreateWeekDays must run afterwards to
        // restore the header labels.
        for (int i = 0; i < gameObjectDays.transform.childCount; i++)
        {
            FillDayCell(i, string.Empty);

            if(i >= shortWeekDays.Length)
            {
                SetDayColor(
                    i, 
                    Hlp.Color(ColorName.DayColorBgEmpty), 
                    Hlp.Color(ColorName.DayColorTxtEmpty)
                    );
            }
            else // week days
            {
                SetDayColor(
                    i,
                    Hlp.Color(ColorName.DayColorBgWeek), 
                    Hlp.Color(ColorName.DayColorTxtWeek)
                    );
            }
        }
    }

    protected void CreateWeekDays()
    {
        for (int i = 0; i < shortWeekDays.Length; i++)
        {
            FillDayCell(i, Hlp.i18n(shortWeekDays[i]));
        }
    }

    public void InitOptions()
    {
        optionsMonths       = new List<string>();
        optionsYears        = new List<string>();

        int minYear         = this.minYear;
        // The year list runs from minYear to the current year inclusive, so it holds (current year
        // − 1945 + 1) entries.
        int maxYear         = DateTime.Now.Year;

        while(minYear <= maxYear)
        {
            optionsYears.Add(minYear.ToString());
            minYear++;
        }

        for (int i = 0; i < mounths.Length; i++)
        {
            optionsMonths.Add(Hlp.i18n(mounths[i]));
        }

        // Options are rebuilt on every call, so repeated calls do not add duplicates.
        ddYears.options.Clear();
        ddMonths.options.Clear();

        ddYears.AddOptions(optionsYears);
        ddMonths.AddOptions(optionsMonths);

        // last year
        ddYears.value = ddYears.options.Count - 1;

        // current month
        ddMonths.value = DateTime.Now.Month - 1;
        ddMonths.RefreshShownValue();
        ddYears.RefreshShownValue();

        // The selection is taken from today's date directly, not from the dropdowns.
        selectedDay = DateTime.Now.Day;
        selectedYear = DateTime.Now.Year;
        selectedMounth = DateTime.Now.Month;

        RenderCalendar();
    }

    protected void RefreshSelected(int day)
    {
        // The year is parsed from the dropdown caption, so the caption must show one of the year
        // options. The month comes from the option index.
        int currentYear = int.Parse(ddYears.captionText.text);
        int currentMonth = ddMonths.value + 1;

        // SetDate clamps the day to the new month. For example, day 31 with February 2023 becomes
        // 28.
        SetDate(currentYear, currentMonth, day);

        RenderCalendar();
    }

    public void RenderCalendar()
    {
        ClearDays();
        CreateWeekDays();
        // The order matters: clearing resets all cells, then headers and day numbers are written,
        // and the selected day is highlighted last.
        CreateCalendarDays(selectedYear, selectedMounth);
        SelectDay(selectedDay);
    }

    public void SetDate(int year, int mounth, int day)
    {
        DateTime currentDate    = DateTime.Now;

        // The year is clamped to [minYear, current year] and the month to [1, 12]. The day is
        // clamped to the length of that clamped month.
        selectedYear            = Mathf.Clamp(year, minYear, currentDate.Year);
        selectedMounth          = Mathf.Clamp(mounth, 1, 12);
        int totalDaysInMonth    = DateTime.DaysInMonth(selectedYear, selectedMounth);
        selectedDay             = Mathf.Clamp(day, 1, totalDaysInMonth);
    }

    public void ChangeYear(int diff)
    {
        int size = ddYears.options.Count;
        int newValue = ddYears.value + diff;

        // Wraps around: stepping past the last year goes to minYear, and stepping before the first
        // goes to the current year.
        if (newValue >= size)
            newValue = 0;
        else if (newValue < 0)
            newValue = size - 1;
        
        ddYears.value = newValue;
        ddYears.RefreshShownValue();

        // Keeps the previously selected day, clamped by SetDate if the new month is shorter.
        RefreshSelected(selectedDay);
    }

    public void ChangeMonth(int diff)
    {
        int size = ddMonths.options.Count;
        int newValue = ddMonths.value + diff;

        if (newValue >= size)
            newValue = 0;
        else if (newValue < 0)
            newValue = size - 1;

        ddMonths.value = newValue;
        ddMonths.RefreshShownValue();

        RefreshSelected(selectedDay);
    }

    /// <summary>
    /// Re-reads year and month from the dropdowns and keeps the current day.
    /// </summary>
    public void OnChangeYear()
    {
        RefreshSelected(selectedDay);
    }

    public void OnChangeMonth()
    {
        RefreshSelected(selectedDay);
    }


    public void ClickOnDay(Button buttonClicked)
    {
        Hlp.VFX.PlayButtonClickSound();

        // Header and blank cells do not parse as a number, so clicking them changes nothing.
        int day = selectedDay;
        Text txt = buttonClicked.GetComponentInChildren<Text>();
        if(int.TryParse(txt.text, out day))
        {
            // Recolors right away. RefreshSelected then stores the day and redraws the whole grid.
            SelectDay(day);
            RefreshSelected(day);
        }
    }

    public void InitDate(int year, int month, int day)
    {
        // Selects the option whose text equals the year. If no option matches, the year dropdown
        // keeps its current value.
        for (int i = 0; i < ddYears.options.Count; i++)
        {
            int yearVal = 0;
            if(int.TryParse(ddYears.options[i].text, out yearVal))
            {
                if(yearVal == year)
                {
                    ddYears.value = i;
                    ddMonths.RefreshShownValue();
                }
            }
        }

        // month is 1-based, while the dropdown index is 0-based.
        ddMonths.value = month - 1;
        ddMonths.RefreshShownValue();

        RefreshSelected(day);
    }

    public DateTime GetDate()
    {
        // The fields are zero until InitOptions or SetDate has run, so those must be called before
        // this.
        return new DateTime(selectedYear, selectedMounth, selectedDay);
    }
}
