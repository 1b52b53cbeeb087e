/*
 * Real-money store over Unity IAP. Init registers every product (store id = the IAP_CODE name; character
 * packs are non-consumable, everything else consumable) and opens the store. ItemPurchase reports only how
 * the purchase ended; the caller (InventoryManager) grants the contents on SUCCESS. A non-consumable the
 * store already holds a receipt for answers PURCHASED without a new purchase. Restore lists the
 * non-consumables the store holds receipts for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using SelvaTec.Common;

namespace SelvaTec.IAP
{
    /// <summary>
    /// Unity IAP calls back into this listener: it sets the controller once the store opens and
    /// reports each purchase's result.
    /// </summary>
    public class CommonIAP : IStoreListener
    {
        public enum IAP_CODE
        {
            NONE,
            DIAMOND_1,
            DIAMOND_2,
            DIAMOND_3,
            DIAMOND_4,
            DIAMOND_5,
            SET_WEAPON_COIN1,
            SET_WEAPON_COIN2,
            SET_WEAPON_COIN3,
            SET_WEAPON_COIN4,
            SET_ENCHANT_STONE1,
            SET_ENCHANT_STONE2,
            SET_ENCHANT_STONE3,
            SET_ENCHANT_STONE4,
            SPECIAL_BEGGINER,
            SPECIAL_SUBSCRIBE,
            SPECIAL_OVERCOME,
            CHARACTER_KNIGHT,
            CHARACTER_ARCHER,
            CHARACTER_WIZARD,
            SPECIAL_PACK1,
            SPECIAL_PACK2,
            ENCHANT_PACK1,
            ENCHANT_PACK2,
            ENCHANT_PACK3
        }

        public enum PRICE_CODE
        {
            PRICE_1,
            PRICE_2,
            PRICE_3,
            PRICE_4,
            PRICE_5,
            PRICE_6,
            PRICE_7
        }

        public enum PRODUCT_TYPE
        {
            NONE,
            Consumable,
            NonConsumable
        }

        public enum PURCHASE_STATE
        {
            SUCCESS,
            FAIL,
            CANCEL,
            ERROR,
            PURCHASED
        }

        /// <summary>
        /// Created lazily by Init; the constructor is private so no other copy exists.
        /// </summary>
        private static CommonIAP _instance;

        /// <summary>
        /// Stays null until OnInitialized runs. While it is null, ItemPurchase answers ERROR and
        /// Restore calls its fail handler.
        /// </summary>
        private IStoreController controller;

        /// <summary>
        /// Result handler of the purchase under way; one purchase runs at a time.
        /// </summary>
        private Action<PURCHASE_STATE> purchaseCallback;

        private CommonIAP()
        {
        }

        public static CommonIAP Instance
        {
            get
            {
                // Every access goes through Init, so the first use of Instance opens the store.
                Init();
                return _instance;
            }
        }

        /// <summary>
        /// Opens the store once; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            if (_instance == null)
            {
                _instance = new CommonIAP();
                // The store opens asynchronously, so the controller is not ready when Init
                // returns.
                _instance.InitStore();
            }
        }

        private void InitStore()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Each value except NONE is registered under its own name. For example, DIAMOND_1 is
            // registered with id "DIAMOND_1".
            foreach (IAP_CODE c in Enum.GetValues(typeof(IAP_CODE)))
            {
                if (c != IAP_CODE.NONE)
                {
                    builder.AddProduct(ProductId(c), IsNonConsumable(c) ? ProductType.NonConsumable : ProductType.Consumable);
                }
            }
            UnityPurchasing.Initialize(this, builder);
        }

        private static string ProductId(IAP_CODE c)
        {
            return c.ToString();
        }

        private static bool IsNonConsumable(IAP_CODE c)
        {
            // Any type other than NonConsumable, including NONE, is registered as Consumable.
            return CommonData.IAPType(c) == PRODUCT_TYPE.NonConsumable;
        }

        public void ItemPurchase(IAP_CODE code, Action<PURCHASE_STATE> callback)
        {
            // Before the store opens, or for an id the store does not know, product is null and
            // the purchase ends in ERROR.
            Product product = controller == null ? null : controller.products.WithID(ProductId(code));
            if (product == null || !product.availableToPurchase)
            {
                Util.Log("결제 불가 : " + code);
                callback(PURCHASE_STATE.ERROR);
                return;
            }

            // The receipt check applies only to non-consumables; a consumable always goes to the
            // store for a new purchase.
            if (IsNonConsumable(code) && product.hasReceipt)
            {
                callback(PURCHASE_STATE.PURCHASED);
                return;
            }

            purchaseCallback = callback;
            controller.InitiatePurchase(product);
        }

        /// <summary>
        /// Without an open store the fail handler gets the reason.
        /// </summary>
        public void Restore(Action<List<IAP_CODE>> success, Action<string> fail)
        {
            if (controller == null)
            {
                fail("STORE_NOT_READY");
                return;
            }

            List<IAP_CODE> list = new List<IAP_CODE>();
            // Walks the same values as InitStore but keeps only non-consumables, so consumables
            // are never restored.
            foreach (IAP_CODE c in Enum.GetValues(typeof(IAP_CODE)))
            {
                if (c != IAP_CODE.NONE && IsNonConsumable(c))
                {
                    Product product = controller.products.WithID(ProductId(c));
                    if (product != null && product.hasReceipt)
                    {
                        list.Add(c);
                    }
                }
            }
            // With no receipts held, success still runs with an empty list.
            success(list);
        }

        private void PurchaseResult(PURCHASE_STATE s)
        {
            // The handler is cleared before it is called. A second store result therefore reaches
            // nobody, and a handler that starts a new purchase keeps its new callback instead of
            // having it wiped.
            Action<PURCHASE_STATE> callback = purchaseCallback;
            purchaseCallback = null;
            if (callback != null)
            {
                callback(s);
            }
        }

        #region IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // ItemPurchase and Restore can reach the store from this point on.
            this.controller = controller;
            Util.Log("스토어 초기화 완료");
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The failure is only logged. The controller stays null, so later purchases answer
            // ERROR.
            Util.Log("스토어 초기화 실패 : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Util.Log("결제 완료 : " + e.purchasedProduct.definition.id);
            // Any purchase the store processes is reported as SUCCESS to the waiting handler. A
            // purchase with no handler waiting, such as one not started by ItemPurchase, is
            // reported to no one.
            PurchaseResult(PURCHASE_STATE.SUCCESS);
            // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Util.Log("결제 실패 : " + i.definition.id + " " + p);
            // A user cancellation becomes CANCEL; every other failure reason becomes FAIL.
            PurchaseResult(p == PurchaseFailureReason.UserCancelled ? PURCHASE_STATE.CANCEL : PURCHASE_STATE.FAIL);
        }
        #endregion
    }
}
