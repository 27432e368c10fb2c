/*
 * Shows incoming orders through a fixed pool of NCOrderItems views. dataList holds every known
 * order, and the pool displays as many as it has views. UpdateData merges updates by id: known
 * orders get their status updated and are dropped when deleted, and new orders are appended and
 * placed into a free view if one exists. Pool views call back through EventLookup, EventFree and
 * EventClose to refresh themselves, pull an order not yet shown, or drop theirs. Init must run
 * before UpdateData, Clear or the events, since they all use dataList and orders.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ProOrderListView : MonoBehaviour
{
    public ProOrderPooledView prefab;

    private ProOrderPooledView[] orders;
    private List<JObject> dataList;

    public void UpdateData(JArray list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            JObject item = (JObject)list[i];
            // Skips orders whose id equals the current session id.
            if (!IsValid(item))
                continue;

            int index = GetIndexInDataList(item);
            if (index > -1) // UPDATE
            {
                // update item
                JObject oldItem = dataList[index];
                // Only status is copied; the stored object keeps its other fields.
                oldItem["status"] = item["status"];
                if ((int)item["status"] == SeldaLor.Constants.OSDeleted)
                    dataList.RemoveAt(index);
                else
                    dataList[index] = oldItem;


                // Refreshes the view currently showing this id, if there is one.
                if (DataItemExistsInPool(item))
                {
                    int indexInPool = GetIndexInOrderPool(item);
                    if (indexInPool > -1)
                        orders[indexInPool].Refresh(item);
                }
                    
            }
            else if((int)item["status"] == SeldaLor.Constants.OSNew)
            {
                // add into data list
                dataList.Add(item);

                // Add into pool
                ProOrderPooledView order = GetFreePoolItem();
                // When every view is busy, the order waits in dataList until a view reports free
                // through EventFree.
                if (order != null)
                    order.Populate(item);
            }
        }
    }

    protected bool IsValid(JObject data)
    {
        int id = GetId(data);
        if (id == Hlp.Session.GetId())
            return false;
        return true;
    }

    public void Init()
    {
        // The pool is built only once; later calls keep the existing views and data.
        if (dataList == null)
        {
            dataList = new List<JObject>();
            orders = new ProOrderPooledView[SeldaLor.Constants.NCOrderItems];
            for (int i = 0; i < orders.Length; i++)
            {
                orders[i] = CreateOrderInstance();
            }
        }
    }

    public bool IsInitialized()
    {
        return dataList != null;
    }

    public void Hide()
    {
        // Does nothing before Init, and null slots are skipped.
        if (orders == null)
            return;
        for (int i = 0; i < orders.Length; i++)
        {
            if (orders[i] == null)
                continue;
            orders[i].Hide();
        }
    }

    public void Clear()
    {
        // Keeps the pool views, hiding them through HideOut, and forgets all data.
        dataList.Clear();
        for (int i = 0; i < orders.Length; i++)
        {
            orders[i].HideOut();
        }
    }


    protected ProOrderPooledView CreateOrderInstance()
    {
        var order = Instantiate(prefab, transform, false);
        order.Init(this);
        return order;
    }

    /// <summary>
    /// Gives a view the latest stored data for its id.
    /// </summary>
    public void EventLookup(ProOrderPooledView order)
    {
        int index = GetIndexInDataList(order);
        if (index > -1)
            order.Refresh(dataList[index]);
    }

    /// <summary>
    /// A view that has become free takes the first stored order that no view is showing.
    /// </summary>
    public void EventFree(ProOrderPooledView order)
    {
        JObject data = GetFreeData();
        if (data != null)
        {
            order.Populate(data);
        }
    }


    public void EventBusy(ProOrderPooledView order)
    {
    }

    public void EventClose(ProOrderPooledView order)
    {
        RemoveFromDataList(order);
    }

    protected void RemoveFromDataList(ProOrderPooledView order)
    {
        int index = GetIndexInDataList(order);
        if (index > -1)
        {
            dataList.RemoveAt(index);
        }
    }

    protected int GetId(JObject data)
    {
        return (int)data["id"];
    }

    protected int GetIndexInDataList(ProOrderPooledView order)
    {
        int orderId = order.GetId();
        for (int i = 0; i < dataList.Count; i++)
        {
            int id = GetId(dataList[i]);
            if (id == orderId)
                return i;
        }
        return -1;
    }

    protected int GetIndexInDataList(JObject data)
    {
        int targetId = GetId(data);
        for (int i = 0; i < dataList.Count; i++)
        {
            int id = GetId(dataList[i]);
            if (id == targetId)
                return i;
        }
        return -1;
    }

    protected int GetIndexInOrderPool(JObject data)
    {
        for (int i = 0; i < orders.Length; i++)
        {
            // Free views are skipped, so their id is never compared.
            if (orders[i].IsFree())
                continue;

            int orderId = orders[i].GetId();
            int id = GetId(data);
            if (orderId == id)
                return i;
        }
        return -1;
    }

    protected JObject GetFreeData()
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            // Returns the first match in list order, which is the order in which orders were
            // added.
            if (!DataItemExistsInPool(dataList[i]) && (int)dataList[i]["status"] != 4)
                return dataList[i];
        }
        return null;
    }

    protected ProOrderPooledView GetFreePoolItem()
    {
        for(int i = 0; i < orders.Length; i++)
        {
            if (orders[i].IsFree())
                return orders[i];
        }
        return null;
    }

    protected bool DataItemExistsInPool(JObject data)
    {
        int find = GetIndexInOrderPool(data);
        return find > -1;
    }

}
