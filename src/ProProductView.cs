/*
 * Shows a shop product and handles its purchase. A click goes straight to the platform store for
 * external products when IAP is ready, and for type 3 products on iOS. Any other product first
 * shows a confirm dialog; accepting it calls Purchase, which sends a shop purchase request with
 * the product id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProProductView : MonoBehaviour {

    public Text textProductCount;
    public Text textPriceValue;
    public SeldaLor.WebImage productImage;
    public Image pIcon;

    protected ProductModel model;

    public void Init(string imageURL, string labelCount, string labelPrice, ProductModel model) {
        this.model = model;

        productImage.SetImage(imageURL);
        textProductCount.text = labelCount;
        textPriceValue.text = labelPrice;

        // For type 3 on iOS the currency icon is hidden, and the price is anchored at the middle
        // right, 5 units in, to take its place.
        if ( model.GetProductType() == 3 && pIcon != null && Hlp.IsIos() )
        {
            pIcon.gameObject.SetActive(false);
            textPriceValue.rectTransform.SetAnchor(AnchorPresets.MiddleRight, -5f, 0f);
        }
    }

    public void OnClickButton()
    {
        if (model == null)
        {
            return;
        }

        Hlp.VFX.PlayButtonClickSound();

        if ( model.IsExternal() && Hlp.IAP.IsInitialized() )
        {
            Hlp.IAP.SetLastPurchase(model);
            Hlp.IAP.Purchase(model.GetProductId());
            return;
        }

        // Also reached when IAP is not initialized, since the check above fails on that as well as
        // on IsExternal.
        if ( model.GetProductType() == 3 && Hlp.IsIos() ) {
            Hlp.IAP.SetLastPurchase(model);
            Hlp.IAP.Purchase(model.GetProductId());
            return;
        }

        // The bundle name defaults to gold, and types 2 and 3 replace it; together with the count
        // text it fills the confirm description.
        string bundle = Hlp.i18n("id.str.gold");
        if (model.GetProductType() == 2) { // emeralds
            bundle = Hlp.i18n("id.str.emeralds");
        } else if (model.GetProductType() == 3) { // subscription
            bundle = Hlp.i18n("id.str.subscription");
        }
        string title = Hlp.i18n("id.str.title.confirm.buy");
        string description = Hlp.i18n("id.str.description.confirm.buy", new string[] { bundle, textProductCount.text });

        Hlp.Scene.Confirm(title, description, Purchase, null);
    }

    public void Purchase() {
        Hlp.IAP.SetLastPurchase(model);
        Hlp.Request.DoShopPurchase(Hlp.Callback, model.GetId());
    }

}
