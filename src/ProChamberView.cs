/*
 * Fills a list with product items of one type, taken from a JSON product array. The list is
 * emptied first, and each product whose product_type equals type gets a prefab instance. Its
 * ProProductView is initialised with the image, the count text, a price string and a ProductModel.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ProChamberView : MonoBehaviour
{
    public GameObject list;
    public GameObject prefab;

    /// <summary>
    /// 1 - chips
    /// 2 - vip
    /// 3 - pass
    /// </summary>
    public int type;

    public void Init(JArray products)
    {
        // Removes earlier items so that repeated Init calls do not stack duplicates.
        Hlp.Scene.ClearChilds(list);
        foreach (JToken t in products)
        {
            JObject o = (JObject)t;
            int productType     = (int)o["product_type"];
            if (productType != type)
                continue;
            AddItem(o);
        }
    }

    protected void AddItem(JObject data)
    {
        GameObject item         = GameObject.Instantiate(prefab);
        ProProductView pv   = item.GetComponent<ProProductView>();

        int productId           = (int)data["id"];
        int productType         = (int)data["product_type"];
        string productNameId    = (string)data["product_id"];
        string productImageUrl  = (string)data["image"];

        /* good properties */
        string stringPrice      = ((int)data["product_count"]).ToString();
        /* virtual currency properties */
        int intPrice            = (int)data["product_count"];
        // price_sum is the default price text. It is replaced by the store's localized price for
        // external products and for type 3 on iOS.
        string price            = ((float)data["price_sum"]).ToString();
        /* external payment properties */
        bool isExternal         = (int)data["is_external"] == 1;

        if (isExternal || (productType == 3 && Hlp.IsIos()))
        {
            var product = Hlp.IAP.GetProduct(productNameId);
            // When the store returns no product for the id, a fixed fallback price string is
            // shown.
            if(product != null)
                price = product.metadata.localizedPriceString;
            else
                price = "$0.01";
        }
        // For type 3, product_count is shown as a localized, pluralized month count instead of a
        // plain number.
        if (productType == 3)
        {
            string eng = Hlp.Plural(intPrice, "id.str_5.mounth");
            stringPrice = Hlp.i18n(eng, intPrice.ToString());
        }


        // The model's price argument is product_count, not price_sum.
        var pm = new ProductModel(productId, productType, intPrice, productNameId, isExternal);

        pv.Init(productImageUrl, stringPrice, price, pm);
        item.transform.SetParent(list.transform, false);
    }

}
