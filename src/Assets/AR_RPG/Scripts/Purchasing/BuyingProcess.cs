/*
 * Connects the shop UI to the in-app purchase singleton. StartInitialize builds the product list
 * from GameResources.dictInAppProducts, starts store initialization and polls until it either
 * succeeds or fails, reporting the outcome through OnInitialize. While the component is enabled it
 * listens to Purchase's static events. On a successful purchase it turns the store receipt into
 * the form sent to the server (the inner Google JSON on Android, the payload on iOS) and sends it
 * with SendShopBuyProduct. The wait indicator is shown for each pending step and hidden by the
 * matching success or failure handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Shop;
using Assets.NetworkApi.Scripts.Api.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Assets.AR_RPG.Scripts.GameInformation;
using Purchase = Assets.AR_RPG.Scripts.Purchasing.Purchase;

namespace Assets.AR_RPG.Scripts.Purchasing
{
    public class BuyingProcess : MonoBehaviour
    {
        public WaitIndicator waitIndicator;
        public ModalQuestionWindow modalQuestionWindow;
        public NetworkCommands networkCommands;

        public LString textWindowBuyOkL;
        public LString textWindowBuyErrorL;
        public LString textWindowBuyErrorInitializationL;

        /// <summary>
        /// Receives true when the store is ready and false when initialization failed; it may be
        /// left null.
        /// </summary>
        public Action<bool> OnInitialize;

        /// <summary>
        /// The last requested product, used only in the success handler's log line.
        /// </summary>
        private string productId;

        public void StartInitialize()
        {
            // If the store is already ready, the result is reported at once without showing the
            // wait indicator or initializing again.
            if (Purchase.instance.IsInitialized())
            {
                if (OnInitialize != null) OnInitialize(!Purchase.instance.isFailed);
                return;
            }

            waitIndicator.Show();
            // Polling starts before products are registered; the loop ends on either IsInitialized
            // or isFailed.
            StartCoroutine(WaitInitialization());
            InitItems();
        }

        IEnumerator WaitInitialization()
        {
            Debug.Log("WaitInitialization");
            // Checks every 0.1 s instead of waiting on the initialized event, whose handler here
            // is empty.
            while (!Purchase.instance.IsInitialized() && !Purchase.instance.isFailed)
            {
                yield return new WaitForSeconds(0.1f);
            }

            Debug.Log("WaitInitialization Ok");
            waitIndicator.Hide();
            if (OnInitialize != null) OnInitialize(!Purchase.instance.isFailed);
        }

        /// <summary>
        /// Выставить продукты уже полученные.
        /// </summary>
        private void InitItems()
        {
            if (GameResources.dictInAppProducts == null)
            {
                Debug.LogError("GameResources.dictInAppProducts == null");
                return;
            }

            var list = new List<Purchase.PurchaseInfo>();
            foreach (var inAppProduct in GameResources.dictInAppProducts.Values)
            {
                // Every product uses the server productId as its Apple, Google and internal id and
                // is marked consumable.
                var item = new Purchase.PurchaseInfo()
                {
                    appleId = inAppProduct.productId,
                    googleId = inAppProduct.productId,
                    interId = inAppProduct.productId,
                    isConsumable = true
                };

                list.Add(item);
            }

            Purchase.instance.InitializePurchasing(list.ToArray());
        }

        /// <summary>
        /// Subscriptions follow the enabled state, so purchase events raised while this object is
        /// disabled are not handled here.
        /// </summary>
        private void OnEnable()
        {
            ConnectPurchaseEvents();
        }

        private void OnDisable()
        {
            DisconnectPurchaseEvents();
        }

        public void OnStartBuying(string productId)
        {
            // Calls made before the store is ready are ignored, with no indicator and no message.
            if (Purchase.instance.IsInitialized())
            {
                waitIndicator.Show();
                this.productId = productId;
                Purchase.instance.Buy(productId);
            }
        }

        public void ConnectPurchaseEvents()
        {
            Purchase.initializeFailed += PurchaseOnInitializeFailed;
            Purchase.purchaseFailed += PurchaseOnPurchaseFailed;
            Purchase.purchaseSucceeded += PurchaseOnPurchaseSucceeded;
            Purchase.restorePurchases += PurchaseOnRestorePurchases;
            Purchase.restorePurchasesFailed += PurchaseOnRestorePurchasesFailed;
            Purchase.initialized += PurchaseOnOk;
        }


        public void DisconnectPurchaseEvents()
        {
            Purchase.initializeFailed -= PurchaseOnInitializeFailed;
            Purchase.purchaseFailed -= PurchaseOnPurchaseFailed;
            Purchase.purchaseSucceeded -= PurchaseOnPurchaseSucceeded;
            Purchase.restorePurchases -= PurchaseOnRestorePurchases;
            Purchase.restorePurchasesFailed -= PurchaseOnRestorePurchasesFailed;
            Purchase.initialized -= PurchaseOnOk;
        }

        private void ShowErrorWindow(string text, Action OnClose = null)
        {
            // The close action runs the caller's callback first and then hides the window.
            modalQuestionWindow.ShowMessageWindow(text, () =>
            {
                if (OnClose != null) OnClose();
                modalQuestionWindow.Hide();
            });
        }

        private void PurchaseOnOk()
        {
        }

        private void PurchaseOnRestorePurchasesFailed()
        {
            waitIndicator.Hide();
        }

        private void PurchaseOnRestorePurchases(bool obj)
        {
            waitIndicator.Hide();
        }

        private void PurchaseOnPurchaseSucceeded(Product product, Purchase.PurchaseInfo purchaseInfo)
        {
            Debug.Log("PurchaseOnPurchaseSucceeded1 + " + productId);
            Debug.Log("PurchaseOnPurchaseSucceeded2 " + purchaseInfo.interId);
            string json = product.receipt;
            // Starts with the raw receipt and Google Play; only Android and iPhone builds replace
            // them.
            ShopBuyProduct.Store market = ShopBuyProduct.Store.google_play;

            if (Application.platform == RuntimePlatform.Android)
            {
                json = GooglePurchaseJsonHelper.CreateString(product.receipt);
                market = ShopBuyProduct.Store.google_play;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                json = GooglePurchaseJsonHelper.CreateStringIos(product.receipt);
                market = ShopBuyProduct.Store.itunes;
            }

            Debug.Log(json);
            waitIndicator.Hide();

            // Only consumable products are sent to the server, and every product registered by
            // InitItems is consumable.
            if (purchaseInfo.isConsumable) OnMarket(json, market);
        }

        private void OnMarket(string json, ShopBuyProduct.Store market)
        {
            // Only a reply code of 0 shows a message, which reuses the message window with the
            // success text.
            networkCommands.SendShopBuyProduct(json, market, (reply) =>
            {
                if (reply.code == 0) // Ошибок нет.
                {
                    // string.Format turns the localized text into the plain string that
                    // ShowErrorWindow takes.
                    string a = string.Format("{0}", textWindowBuyOkL);
                    ShowErrorWindow(a);
                }
            });
        }

        private void PurchaseOnPurchaseFailed(Product arg1, PurchaseFailureReason arg2)
        {
            waitIndicator.Hide();
            string a = string.Format("{0}", textWindowBuyErrorL);
            ShowErrorWindow(a);
        }

        private void PurchaseOnInitializeFailed(InitializationFailureReason obj)
        {
            Debug.Log("PurchaseOnInitializeFailed - " + obj);
            waitIndicator.Hide();
            ShowErrorWindow(textWindowBuyErrorInitializationL);
        }
    }


    public class GooglePurchaseJsonHelper
    {
        /// <summary>
        /// Unwraps the receipt in layers: first the Payload, then the json field inside it, which
        /// is returned. Any parse failure returns an empty string.
        /// </summary>
        public static string CreateString(string input)
        {
            try
            {
                Debug.Log(input);
                var wr = JsonUtility.FromJson<PurchaseJsonResponse>(input);
                var res = JsonUtility.FromJson<PurchaseJsonResponseInner>(wr.Payload);
                var finalRes = JsonUtility.FromJson<PurchaseJson>(res.json);
                Debug.Log(">> " + res.json);

                return res.json;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// On iOS the Payload field itself is returned; a parse failure returns an empty string.
        /// </summary>
        public static string CreateStringIos(string input)
        {
            try
            {
                Debug.Log(input);
                var wr = JsonUtility.FromJson<PurchaseJsonResponse>(input);
                Debug.Log("Send ios " + wr.Payload);
                return wr.Payload;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Field names must match the receipt's JSON keys, since JsonUtility maps public fields by
        /// name.
        /// </summary>
        private class PurchaseJsonResponse
        {
            public string TransactionID;
            public string Store;
            public string Payload;
        }

        private class PurchaseJsonResponseInner
        {
            public string json;
            public string signature;
            public string Store;
        }

        private class PurchaseJson
        {
            public string purchaseToken;
            public string signature;
        }
    }
}
