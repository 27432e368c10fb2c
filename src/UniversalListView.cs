/*
 * A paged list that creates one item view per JSON object under its own transform. It can insert
 * items at the top instead of the bottom. Init wires the next and previous buttons to the caller's
 * callbacks, resets the pager and clears the list. PrevPage and NextPage only work out
 * neighbouring page numbers, and the caller loads them and then calls SetPager. Loading and
 * end-of-list indicators are created once and kept as children, and OrderByDesc decides whether
 * they go at the top or the bottom.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UniversalListView : MonoBehaviour
{
    public UniversalListItemView prefabItem;
    public Button buttonNext;
    public Button buttonPrev;
    public Text textPager;

    protected int currentPage;
    protected int totalPages;
    protected int perPage;
    protected bool inverseOrder;

    protected GameObject loadingIndicator;
    protected GameObject loadingFinishIndicator;
    protected Text textFinishBadge;

    public void Init(Action onPrevPageDown = null, Action onNextPageDown = null)
    {
        if (buttonNext != null && onNextPageDown != null)
        {
            // Buttons are rewired only when both the button and its callback exist. Runtime
            // listeners added by an earlier Init are removed first, so each click calls only the
            // latest callback.
            buttonNext.onClick.RemoveAllListeners();
            buttonNext.onClick.AddListener(() => onNextPageDown());
        }

        if (buttonPrev != null && onPrevPageDown != null)
        {
            buttonPrev.onClick.RemoveAllListeners();
            buttonPrev.onClick.AddListener(() => onPrevPageDown());
        }


        // Default explicit init
        SetPager(0, 0, 0);
        Clear();
    }

    public void SetPager(int currentPage, int perPage, int totalPages)
    {
        // Without a pager text, this returns before storing anything, so the page fields keep
        // their old values.
        if(textPager == null)
        {
            return;
        }

        // Pages are counted from zero, and totalPages is used as the last page index. For example,
        // (0, _, 0) displays page 1 of 1.
        textPager.text = UIStr.PageFromPages(currentPage+1, totalPages+1);
        this.perPage = perPage;
        this.currentPage = currentPage;
        this.totalPages = totalPages;
    }

    protected UniversalListItemView Add()
    {
        GameObject newObj = Instantiate(prefabItem.gameObject);
        newObj.transform.SetParent(this.transform, false);
        return newObj.GetComponent<UniversalListItemView>();
    }

    public void Populate(JArray jArray)
    {
        foreach (JObject jModel in jArray)
        {
            UniversalListItemView view = Add();

            // In reverse order, each new item is moved to the top, so the last object in the array
            // ends up first. Elements that are not JSON objects make the cast throw.
            if(inverseOrder)
            {
                view.transform.SetSiblingIndex(0);
            }

            view.Populate(jModel);
        }
    }

    /// <summary>
    /// Unlike Populate and Add(GameObject), this overload ignores the reverse-order setting and
    /// always appends at the bottom.
    /// </summary>
    public void Add(JObject model)
    {
        UniversalListItemView newItem = Add();
        newItem.Populate(model);
    }

    public void Add(GameObject item)
    {
        item.transform.SetParent(this.transform, false);

        if(inverseOrder)
        {
            item.transform.SetSiblingIndex(0);
        }
    }

    public int PrevPage()
    {
        // Returns a page number and changes nothing. Example: on page 0, the result stays 0. With
        // current 2 and total 2, NextPage also returns 2.
        return Math.Max(0,this.currentPage-1);
    }

    public int NextPage()
    {
        return Math.Min(this.totalPages, this.currentPage+1);
    }

    public int CurPage()
    {
        return this.currentPage;
    }

    public void Clear()
    {
        foreach (Transform child in transform)
        {
            // The indicators are children too, so they are destroyed here. Unity then treats the
            // cached references as null, and the Show methods create new ones.
            Destroy(child.gameObject);
        }
    }

    public void OrderByDesc(bool enabled)
    {
        inverseOrder = enabled;
    }


    public void ShowLoadingIndicator()
    {
        if (loadingIndicator == null)
        {
            loadingIndicator = Instantiate(Hlp.Scene.prefabListLoadingProgress,this.transform, false);
        }

        // The indicator goes to the end where new items appear: the bottom in normal order, the
        // top in reverse order.
        if (!inverseOrder)
        {
            loadingIndicator.transform.SetAsLastSibling();
        }
        else
        {
            loadingIndicator.transform.SetAsFirstSibling();
        }

        loadingIndicator.SetActive(true);
    }

    public void HideLoadingIndicator()
    {
        if (loadingIndicator != null)
        {
            loadingIndicator.SetActive(false);
        }
    }

    public void ShowEndOfListIndicator(string message)
    {
        if (loadingFinishIndicator == null)
        {
            loadingFinishIndicator = Instantiate(Hlp.Scene.prefabListBadger, this.transform, false);
            // The message text is taken from the first Text component found in the badge.
            textFinishBadge = loadingFinishIndicator.GetComponentInChildren<Text>();
        }

        textFinishBadge.text = message;

        if (!inverseOrder)
        {
            loadingFinishIndicator.transform.SetAsLastSibling();
        }
        else
        {
            loadingFinishIndicator.transform.SetAsFirstSibling();
        }

        loadingFinishIndicator.SetActive(true);
    }

    public void HideEndOfListIndicator()
    {
        // Does nothing if the badge was never created or is already hidden.
        if (loadingFinishIndicator != null && loadingFinishIndicator.activeSelf == true)
        {
            loadingFinishIndicator.SetActive(false);
        }
    }
}
