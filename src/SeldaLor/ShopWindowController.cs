/*
 * Shop window. Each open shows the restore-purchases button only on iPhone and macOS players and
 * fires a shop-open analytics event. The product lists are filled at most once per instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    // Магазин
    public class ShopWindowController : WindowController
    {
        protected bool initialized = false;

        public ProChamberView chamberOfGolds;
        public ProChamberView chamberOfDiamonds;
        public Button btnRestore;

        // Инициализация
        public void Init()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                this.btnRestore.gameObject.SetActive(true);
            }
            else
            {
                btnRestore.gameObject.SetActive(false);
            }

            // initialized is set after the first attempt, whatever InitIAP returns. A true result
            // fills the lists at once; otherwise FillList is only handed to InitIAP as a callback.
            if(this.initialized == false)
            {
                if(Hlp.IAP.InitIAP(this.FillList))
                {
                    this.FillList();
                }
                this.initialized = true;
            }

            Hlp.Analytic.TriggerEventShopOpen();
        }

        protected void FillList()
        {
            // Both chambers receive the same fetched product array.
            JArray products = Hlp.IAP.GetFetchedProducts();
            this.chamberOfGolds.Init(products);
            this.chamberOfDiamonds.Init(products);
        }

        // Нажали кнопку "Восстановить"
        public void OnClickRestore()
        {
            Hlp.IAP.RestorePurchases();
        }

    }
}
