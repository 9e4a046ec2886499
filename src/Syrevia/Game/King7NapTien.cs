/*
 * Drives a top-up panel with three tabs (SMS, prepaid card and in-app purchase) that request rate
 * tables from a SmartFox server and build a button list for each. Show opens the panel, asks for
 * the MONEY_CHARGE config and selects the first enabled tab; BtnTab_OnClick sends
 * GET_TY_GIA_QUY_DOI only when that tab has nothing cached. Every server reply arrives through
 * ResponseReceived, which dispatches to BindSms, BindCard, BindInApp, BindConfig or the success
 * handlers. Card taps end in a server request and SMS taps end in an outgoing text; in-app taps go
 * through Unity IAP, whose ProcessPurchase forwards the receipt to the server. The shared state is
 * the cached lists, the selected network indexes and the purchase-in-progress flag.
 */
using UnityEngine;
using UnityEngine.Events;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System.Collections;
using System;
using System.Collections.Generic;
using Scripts.Network;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Networking;
using UnityEngine.Purchasing.Extension;

namespace Syrevia.Game
{
    /// <summary>
    /// Implements IStoreListener so that, after BindInApp starts initialization, Unity IAP calls
    /// back OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed on this
    /// component.
    /// </summary>
    public class King7NapTien : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// PanelHolder is the popup root; its first child is the content that Show and Hide scale,
        /// and Close_OnClick hit-tests a rect three levels below it.
        /// </summary>
        public GameObject PanelHolder, PanelContentHolder;
        #region object for tab
        public Button btnTabSms, btnTabCard, btnTabInApp;
        public GameObject PanelButtonInAppTypeHolder;
        public GameObject PanelSmsHolder, PanelCardHolder, PanelInAppHolder, PanelNoItem;
        public Text txtMessNoItem, txtTabInAppTitle;
        public RectTransform RecSmsContent, RecCardContent, RecInAppContent;
        public Button btnCardMB, btnCardVT, btnCardVN, btnCardBIT;
        public Image imgSelectedCardMB, imgSelectedCardVT, imgSelectedCardVN, imgSelectedCardBIT;
        public Button btnSmsMB, btnSmsVT, btnSmsVN;
        public Image imgSelectedSmsMB, imgSelectedSmsVT, imgSelectedSmsVN;
        #endregion

        /// <summary>
        /// Static, so every instance shares it. Awake sets it to "MS", and it is sent as phoneOS in
        /// the in-app rate request and as inappProvider with each purchase.
        /// </summary>
        public static string phoneOS = String.Empty;

        private SmartFox sfs;
        /// <summary>
        /// Set when in-app rates are bound and never reset in this class, so BtnTab_OnClick stops
        /// requesting the in-app table after the first bind.
        /// </summary>
        private bool initPurchase = false;
        /// <summary>
        /// btnSmsEntity is the row prefab for both the SMS list and the card list; btnInAppEntity
        /// is the prefab for in-app rows.
        /// </summary>
        public GameObject btnSmsEntity, btnCardEntity, btnInAppEntity;
        /// <summary>
        /// Card network charged on submit: 1 MB, 2 VT, 3 VN, 4 BIT. Any other value makes
        /// BtnSubmitNapThe_Click show a message instead of sending.
        /// </summary>
        public int selectedCardIndex = 1;
        /// <summary>
        /// Card network shown in the list, with the same 1 to 4 mapping. 0 means none chosen yet,
        /// which lets BindCard pick the first visible button as the default.
        /// </summary>
        public int seletedCardType = 0;
        /// <summary>
        /// Last index passed to BtnTab_OnClick (1 SMS, 2 card, 3 in-app). BindConfig uses it to
        /// refresh the no-item text only for the tab on screen.
        /// </summary>
        private int currentTabIdx;
        /// <summary>
        /// Format strings from the SMS_FORMAT config group, one per SMS network. BtnSmsSetNetwork
        /// copies one into smsFormat, and SendSms fills it with {0} code, {1} user id and {2}
        /// currency.
        /// </summary>
        public string strFormat_SMS_MO;
        public string strFormat_SMS_VI;
        public string strFormat_SMS_VT;
        /// <summary>
        /// Destination number, set by the SMS_NUMBER config key and handed to QuickSMS in SendSms.
        /// </summary>
        public string smsNumber;
        public string smsFormat;
        #region object for CardCharge
        public GameObject PanelNapTheHolder;
        public InputField txtSerial, txtCode;
        private ModalPanel modalPanel;
        public Text txtTitle;
        #endregion

        public bool isActiveCardCharge = false;
        public bool isActiveSmsCharge = false;
        public bool isActiveInAppButton = false;

        /// <summary>
        /// No-item messages come from the CARD_ACTIVE, SMS_ACTIVE and INAPP_ACTIVE config keys and
        /// stay null until BindConfig has seen them.
        /// </summary>
        private string noItemCardMess;
        private string noItemSmsMess;
        private string noItemInAppMess;
        /// <summary>
        /// Cached rate lists. Show empties them so each opening refetches SMS and card rates, and
        /// BtnTab_OnClick treats an empty list as not loaded.
        /// </summary>
        public List<SmsItem> lstSms;
        public List<TyGiaItem> lstCard;

        /// <summary>
        /// Without an initialized connection it loads the Login scene and returns before
        /// subscribing, which leaves sfs null; this is why OnDestroy checks it.
        /// </summary>
        void Awake()
        {
            if (ConnectionManager.IsInitialized)
            {
                sfs = ConnectionManager.Connection;
            }
            else
            {
                AutoFade.LoadLevel("Login");
                return;
            }

            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
            isActiveCardCharge = false;
            isActiveSmsCharge = false;

            phoneOS = "MS";
        }

        /// <summary>
        /// Removes the same handler so a destroyed panel no longer receives extension responses.
        /// </summary>
        void OnDestroy()
        {
            if (sfs != null)
                sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, ResponseReceived);
        }

        // Use this for initialization
        void Start()
        {

        }

        #region Receive response from server
        /// <summary>
        /// Handles every extension response. When status is false, the waiting indicator stops for
        /// any command, but only NAP_INAPP_PURCHASE and NAP_TIEN_THE_CAO show the server message,
        /// and only the card case also closes the card entry panel. On success each known command
        /// stops the indicator and goes to its binder. GET_TY_GIA_QUY_DOI is split by tyGiaType,
        /// and commands not listed are ignored.
        /// </summary>
        void ResponseReceived(BaseEvent evt)
        {
            string cmd = (string)evt.Params["cmd"];
            SFSObject pms = (SFSObject)evt.Params["params"];
            if (!pms.GetBool("status"))
            {
                Waiting.Stop();
                if (cmd == "NAP_INAPP_PURCHASE")
                {
                    string mess = pms.GetUtfString("message");
                    if (mess != String.Empty)
                        modalPanel.Show(mess);
                }
                else if (cmd == "NAP_TIEN_THE_CAO")
                {
                    string mess = pms.GetUtfString("message");
                    if (mess != String.Empty)
                        modalPanel.Show(mess);

                    HideNapTheHolder();
                }

                return;
            }

            switch (cmd)
            {
                case "NAP_TIEN_THE_CAO":
                    Waiting.Stop();
                    NapTheSuccess(pms);
                    break;
                case "NAP_INAPP_PURCHASE":
                    Waiting.Stop();
                    InAppSuccess(pms);
                    break;
                case "GET_CONFIG":
                    Waiting.Stop();
                    BindConfig(pms);
                    break;
                case "GET_TY_GIA_QUY_DOI":
                    Waiting.Stop();
                    string quyDoiType = pms.GetUtfString("tyGiaType");
                    if (quyDoiType == "IN-APP-PURCHASE")
                    {
                        BindInApp(pms);
                    }
                    else if (quyDoiType == "PP-CARD")
                    {
                        // The enabled state is checked again when the reply arrives, so a channel
                        // turned off after the request shows its no-item text instead of its
                        // table.
                        if (GameUserData.IsActiveNapTienCard())
                        {
                            BindCard(pms);
                            PanelNoItem.SetActive(false);
                        }
                        else
                        {
                            txtMessNoItem.text = noItemCardMess;
                            PanelNoItem.SetActive(true);
                        }
                    }
                    else if (quyDoiType == "SMS")
                    {
                        if (GameUserData.IsActiveNapTienSms())
                        {
                            BindSms(pms);
                            PanelNoItem.SetActive(false);
                        }
                        else
                        {
                            txtMessNoItem.text = noItemSmsMess;
                            PanelNoItem.SetActive(true);
                        }
                    }

                    break;
            }
        }
        #endregion

        #region IAP
        /// <summary>
        /// Rebuilds the in-app buttons from parallel arrays read at the same index, so
        /// arrMenhGiaThe, arrDonViTien and arrItemId must be at least as long as arrTyGia. arrKM
        /// may be absent or shorter, and any item without a positive entry gets no bonus text. Each
        /// item id is registered as a consumable, and the store is initialized last so
        /// OnInitialized finds the buttons already created.
        /// </summary>
        public void BindInApp(ISFSObject pms)
        {
            initPurchase = true;
            // Old buttons are destroyed before the empty check, so an empty reply leaves no old
            // buttons on screen.
            for (int i = 0; i < btnPurchases.Count; i++)
            {
                Destroy(btnPurchases[i]);
            }
            double[] lstTyGia = pms.GetDoubleArray("arrTyGia");
            double[] lstKM = new double[0];
            if (pms.ContainsKey("arrKM"))
            {
                lstKM = pms.GetDoubleArray("arrKM");
            }
            double[] lstMenhGia = pms.GetDoubleArray("arrMenhGiaThe");
            string[] lstDonViTien = pms.GetUtfStringArray("arrDonViTien");
            string[] lstItemId = pms.GetUtfStringArray("arrItemId");


            Debug.Log("BindInApp: " + lstTyGia.Length);
            if (lstTyGia.Length == 0)
            {
                PanelNoItem.SetActive(true);
                return;
            }


            var module = StandardPurchasingModule.Instance();
            // StandardUser sets how the Unity IAP fake store, used when no real store is present,
            // prompts during a purchase.
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            var builder = ConfigurationBuilder.Instance(module);

            btnPurchases.Clear();

            for (int i = 0; i < lstTyGia.Length; i++)
            {
                builder.AddProduct(lstItemId[i], ProductType.Consumable);
                GameObject gBtn = Instantiate(btnInAppEntity);

                IAPProductUI cp = gBtn.GetComponent<IAPProductUI>();
                cp.setProductId(lstItemId[i]);

                cp.inappAmt = lstTyGia[i];
                cp.inappAmtCharge = lstMenhGia[i];
                cp.inappChargeCC = lstDonViTien[i];
                // With arrKM = [0, 5000], the first button keeps its status text and the second
                // gets the bonus line with 5000 passed through Commons.GetFriendlyNumber. The unit
                // is "Xu" only when the selected currency is "KMK", otherwise "Siling".
                if (lstKM.Length > i && lstKM[i] > 0)
                {
                    cp.statusText.text = string.Format("Tặng {0} {1}", Commons.GetFriendlyNumber(lstKM[i]), ((GameUserData.getSelectedCurrency() != "KMK" ? "Siling" : "Xu")));
                }

                // Each button is parented under the first child of the in-app holder, then its
                // scale and local position are reset after reparenting.
                gBtn.transform.SetParent(PanelInAppHolder.transform.GetChild(0).transform);
                gBtn.transform.localScale = new Vector3(1, 1, 1);
                gBtn.transform.localPosition = new Vector3(0, 0, 0);
                btnPurchases.Add(gBtn);
            }

            UnityPurchasing.Initialize(this, builder);

        }
        /// <summary>
        /// Called by Unity IAP once products are fetched. It keeps the controller for
        /// PurchaseButtonClick and, for each purchasable product, hands it to the button with the
        /// matching product id, with PurchaseButtonClick as the click handler.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_Controller = controller;
            Debug.Log("Available items:");
            foreach (Product item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    Debug.Log(string.Join(" - ",
                        new[]
                        {
                            item.metadata.localizedTitle,
                            item.metadata.localizedDescription,
                            item.metadata.isoCurrencyCode,
                            item.metadata.localizedPrice.ToString(),
                            item.metadata.localizedPriceString,
                            item.transactionID,
                            item.receipt,
                        }
                        ));
                    foreach (GameObject btn in btnPurchases)
                    {
                        IAPProductUI cp = btn.GetComponent<IAPProductUI>();
                        if (cp.getProductId().Equals(item.definition.id))
                        {
                            cp.SetProduct(item, PurchaseButtonClick);

                            break;
                        }
                    }
                }
            }
        }
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
        private IStoreController m_Controller;
        /// <summary>
        /// Blocks a second InitiatePurchase until ProcessPurchase or OnPurchaseFailed clears it.
        /// </summary>
        private bool m_PurchaseInProgress = false;

        /// <summary>
        /// When true, Close_OnClick compares raw screen coordinates; otherwise it converts the
        /// pointer through the main camera.
        /// </summary>
        public bool isCanvasOverlay = false;
        /// <summary>
        /// Buttons created by BindInApp, in creation order. OnInitialized and ProcessPurchase
        /// search this list by product id.
        /// </summary>
        public List<GameObject> btnPurchases;

        /// <summary>
        /// Ignores the tap while a purchase is pending, before OnInitialized has stored a
        /// controller, or for an id the controller does not know. Only after these checks does it
        /// set the pending flag and ask the store to buy.
        /// </summary>
        public void PurchaseButtonClick(string productID)
        {
            if (m_PurchaseInProgress == true)
            {
                Debug.Log("Please wait, purchase in progress");
                return;
            }
            if (m_Controller == null)
            {
                Debug.LogError("Purchasing is not initialized");
                return;
            }
            if (m_Controller.products.WithID(productID) == null)
            {
                Debug.LogError("No product has id " + productID);
                return;
            }
            m_PurchaseInProgress = true;
            m_Controller.InitiatePurchase(productID);
        }

        /// <summary>
        /// Shows a dialog for three failure reasons; any other reason is only logged. Uses
        /// modalPanel, which Show assigns.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Billing failed to initialize!");
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    modalPanel.Show("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    modalPanel.Show("Billing disabled!");

                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    modalPanel.Show("No products available for purchase!");

                    break;
            }
        }

        /// <summary>
        /// Clears the pending flag and finds the button for the bought product. It then sends that
        /// button's amounts, the item id and the store receipt to the server as NAP_INAPP_PURCHASE,
        /// with currency fixed to "KMK". The reply lands in InAppSuccess or in the failure branch
        /// of ResponseReceived. If no button matches, nothing is sent.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            m_PurchaseInProgress = false;
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);
            Debug.Log("localizedTitle: " + e.purchasedProduct.metadata.localizedTitle);
            Debug.Log("localizedPrice: " + e.purchasedProduct.metadata.localizedPrice);
            Debug.Log("localizedPriceString: " + e.purchasedProduct.metadata.localizedPriceString);
            Debug.Log("localizedDescription: " + e.purchasedProduct.metadata.localizedDescription);
            int index = -1;

            for (int i = 0; i < btnPurchases.Count; i++)
            {
                if (btnPurchases[i].GetComponent<IAPProductUI>().getProductId().Equals(e.purchasedProduct.definition.id))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0 && index < btnPurchases.Count)
            {
                IAPProductUI product = btnPurchases[index].GetComponent<IAPProductUI>();

                ISFSObject parms = SFSObject.NewInstance();
                parms.PutUtfString("inappProvider", phoneOS);
                parms.PutDouble("inappAmt", product.inappAmt);
                parms.PutDouble("inappAmtCharge", product.inappAmtCharge);
                parms.PutUtfString("inappChargeCC", product.inappChargeCC);
                parms.PutUtfString("itemId", e.purchasedProduct.definition.id);
                parms.PutUtfString("currencyCode", "KMK");
                parms.PutUtfString("receipt", e.purchasedProduct.receipt);
                parms.PutUtfString("partnerId", "WinMe");
                ConnectionManager.SendRequest("NAP_INAPP_PURCHASE", parms);
            }

            // Returning Complete lets Unity IAP finish the transaction at once rather than hold it
            // pending for the server reply.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// A failed or cancelled purchase is only logged, and clearing the flag lets the next tap
        /// go through.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            Debug.Log("Purchase failed: " + item.definition.id);
            Debug.Log(r);
            m_PurchaseInProgress = false;
        }

        /// <summary>
        /// Runs for a NAP_INAPP_PURCHASE reply whose status ResponseReceived already found true. It
        /// closes the card entry panel, shows the server message and clears the card code and
        /// serial fields.
        /// </summary>
        public void InAppSuccess(ISFSObject pms)
        {
            HideNapTheHolder();
            Waiting.Stop();
            string mess = pms.GetUtfString("message");

            if (pms.GetBool("status"))
            {
                modalPanel.Show(mess);
                txtCode.text = string.Empty;
                txtSerial.text = string.Empty;
            }
        }
        #endregion

        #region SMS with Tab nganluong
        /// <summary>
        /// Switches among tabs 1 SMS, 2 card and 3 in-app. Each panel is visible only when its tab
        /// is selected and its channel is enabled, and the tab sprites swap to their active
        /// variants. A disabled channel shows the no-item panel with its config message and returns
        /// without a request. Otherwise GET_TY_GIA_QUY_DOI goes out only when the tab has nothing
        /// cached, and the SMS tab also requests the SMS_FORMAT config every time.
        /// </summary>
        public void BtnTab_OnClick(int index)
        {
            currentTabIdx = index;
            Debug.Log("BtnTab_OnClick " + index + " " + GameUserData.IsActiveNapTienInApp());
            PanelSmsHolder.SetActive(index == 1 && GameUserData.IsActiveNapTienSms());
            PanelCardHolder.SetActive(index == 2 && GameUserData.IsActiveNapTienCard());
            PanelInAppHolder.SetActive(index == 3 && GameUserData.IsActiveNapTienInApp());
            PanelNoItem.SetActive(false);

            btnTabSms.GetComponentInChildren<Image>().sprite = index == 1 ? Resources.Load<Sprite>("Sprites/Game/ppu-tab3-L-active") : Resources.Load<Sprite>("Sprites/Game/ppu-tab3-L");
            btnTabCard.GetComponentInChildren<Image>().sprite = index == 2 ? Resources.Load<Sprite>("Sprites/Game/ppu-tab3-C-active") : Resources.Load<Sprite>("Sprites/Game/ppu-tab3-C");
            btnTabInApp.GetComponentInChildren<Image>().sprite = index == 3 ? Resources.Load<Sprite>("Sprites/Game/ppu-tab3-R-active") : Resources.Load<Sprite>("Sprites/Game/ppu-tab3-R");

            // && binds tighter than ||, so each index is paired with its own enabled check.
            if (index == 2 && !GameUserData.IsActiveNapTienCard() || index == 1 && !GameUserData.IsActiveNapTienSms() || index == 3 && !GameUserData.IsActiveNapTienInApp())
            {
                PanelNoItem.SetActive(true);
                if (index == 2) txtMessNoItem.text = noItemCardMess;
                else if (index == 1) txtMessNoItem.text = noItemSmsMess;
                else if (index == 3) txtMessNoItem.text = noItemInAppMess;
                return;
            }

            ISFSObject parm = SFSObject.NewInstance();
            string type = string.Empty;
            if (index == 1) type = "SMS";
            else if (index == 2) type = "PP-CARD";
            else if (index == 3)
            {
                // Only the in-app request carries phoneOS, which Awake sets to "MS".
                parm.PutUtfString("phoneOS", phoneOS);
                type = "IN-APP-PURCHASE";
            }
            parm.PutUtfString("tyGiaType", type);
            parm.PutUtfString("currencyCode", GameUserData.getSelectedCurrency());
            parm.PutUtfString("PartnerId", "WinMe");
            parm.PutUtfString("Version", "v1.1");
            // Example: opening the card tab a second time after lstCard was filled skips the
            // request and keeps the existing buttons; after Show clears the list, the tab asks
            // again.
            if (((lstSms.Count == 0 && index == 1) || (!initPurchase && index == 3) || (lstCard.Count == 0 && index == 2)))
            {
                Waiting.Start();
                ConnectionManager.SendRequest("GET_TY_GIA_QUY_DOI", parm);
            }

            if (index == 1)
            {
                GetGroupConfig();
            }
        }

        /// <summary>
        /// Builds SmsItem records from parallel arrays read at the same index, so every array must
        /// be at least as long as arrTyGia. The old buttons and the list are cleared first, so a
        /// second reply replaces the rows rather than adding to them. A second loop then creates
        /// one button per item and sets its onClick to the event built in the first loop.
        /// </summary>
        public void BindSms(ISFSObject pms)
        {
            foreach (Transform child in RecSmsContent.transform)
            {
                Destroy(child.gameObject);
            }
            lstSms.Clear();

            double[] lstTyGia = pms.GetDoubleArray("arrTyGia");
            double[] lstMenhGia = pms.GetDoubleArray("arrMenhGiaThe");
            string[] lstDonViTien = pms.GetUtfStringArray("arrDonViTien");
            string[] lstDonViTienGame = pms.GetUtfStringArray("arrDonViTienGame");
            string[] lstCodeVT = pms.GetUtfStringArray("arrMaCodeVT");
            string[] lstCodeVI = pms.GetUtfStringArray("arrMaCodeVI");
            string[] lstCodeMO = pms.GetUtfStringArray("arrMaCodeMO");
            string[] lstAipayMO = pms.GetUtfStringArray("arrItemAipay");

            if (lstTyGia.Length == 0)
            {
                PanelNoItem.SetActive(true);
                return;
            }

            for (int i = 0; i < lstTyGia.Length; i++)
            {
                SmsItem item = new SmsItem();
                item.index = i;
                item.menhGia = lstMenhGia[i];
                item.quydoi = lstTyGia[i];
                item.donViGame = lstDonViTienGame[i];
                item.donViTien = lstDonViTien[i];
                item.codeVT = lstCodeVT[i];
                item.codeVI = lstCodeVI[i];
                item.codeMO = lstCodeMO[i];
                item.aipayMO = lstAipayMO[i];
                // Each item gets its own event, and the lambda captures this iteration's item, so
                // a tap sends that row's codes to SendSms.
                item.smsClick = new Button.ButtonClickedEvent();
                item.smsClick.AddListener(() =>
                {
                    SendSms(item.codeVT, item.codeVI, item.codeMO, item.donViGame, item.aipayMO);
                });
                lstSms.Add(item);
            }
            foreach (SmsItem item in lstSms)
            {
                GameObject gBtn = Instantiate(btnSmsEntity);
                NapTienEntity cp = gBtn.GetComponent<NapTienEntity>();
                cp.txtTienGame.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(item.quydoi), (GameUserData.getSelectedCurrency() != "KMK" ? "Siling" : "Xu"));
                cp.txtTienThuc.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(item.menhGia), item.donViTien);

                cp.button.onClick = item.smsClick;
                // Icons follow the row index, capped at five: index 0 gets k1, index 4 gets k5,
                // and index 7 also gets k5.
                cp.imgIcon.sprite = item.index + 1 <= 5 ? Resources.Load<Sprite>(string.Format("Sprites/Effect/gameplay-xdia-k{0}", item.index + 1)) : Resources.Load<Sprite>("Sprites/Effect/gameplay-xdia-k5");

                gBtn.transform.SetParent(RecSmsContent);
                // After reparenting into the scroll content, the z scale and local z are set to
                // zero.
                gBtn.transform.localScale = new Vector3(1, 1, 0);
                Vector3 localPos = gBtn.transform.localPosition;
                localPos.z = 0;
                gBtn.transform.localPosition = localPos;
            }
        }

        /// <summary>
        /// Shows the card network buttons for enabled networks, rebuilds lstCard from parallel
        /// arrays and counts cards per loaiThe. Cards of any other loaiThe are stored but never
        /// listed, because GetCardItem matches only the four types. It ends by drawing the list for
        /// seletedCardType when one is set.
        /// </summary>
        public void BindCard(ISFSObject pms)
        {
            btnCardMB.gameObject.SetActive(GameUserData.IsActiveNapTienCardMobi());
            btnCardVT.gameObject.SetActive(GameUserData.IsActiveNapTienCardVietTel());
            btnCardVN.gameObject.SetActive(GameUserData.IsActiveNapTienCardVina());
            btnCardBIT.gameObject.SetActive(GameUserData.IsActiveNapTienCardBit());

            foreach (Transform child in RecCardContent.transform)
            {
                Destroy(child.gameObject);
            }
            lstCard.Clear();

            string[] lstLoaiThe = pms.GetUtfStringArray("arrLoaiThe");
            double[] lstTyGia = pms.GetDoubleArray("arrTyGia");
            double[] lstMenhGia = pms.GetDoubleArray("arrMenhGiaThe");
            string[] lstDonViTien = pms.GetUtfStringArray("arrDonViTien");

            if (lstTyGia.Length == 0)
            {
                PanelNoItem.SetActive(true);
                return;
            }


            int countCardMB = 0, countCardVT = 0, countCardVN = 0, countCardBIT = 0;
            for (int i = 0; i < lstTyGia.Length; i++)
            {
                TyGiaItem item = new TyGiaItem();
                item.loaiThe = lstLoaiThe[i];
                item.tyGia = lstTyGia[i];
                item.menhGia = lstMenhGia[i];
                item.donViTien = lstDonViTien[i];

                item.btnClick = new Button.ButtonClickedEvent();
                // Every card row opens the same entry panel. The network charged comes from
                // selectedCardIndex, not from the row.
                item.btnClick.AddListener(() =>
                {
                    ShowNapTheHolder();
                });
                lstCard.Add(item);

                if (item.loaiThe == "MB") countCardMB++;
                else if (item.loaiThe == "VT") countCardVT++;
                else if (item.loaiThe == "VN") countCardVN++;
                else if (item.loaiThe == "BIT") countCardBIT++;
            }

            // Only an active button with no cards is hidden, and only a button still shown can
            // become the default selection.
            if (btnCardMB.gameObject.activeSelf && countCardMB == 0)
            {
                btnCardMB.gameObject.SetActive(false);
            }
            else if (btnCardMB.gameObject.activeSelf && seletedCardType == 0)
            {
                // Example: MB is enabled with 0 cards, VT is enabled with 3, and nothing is
                // selected. MB is hidden, VT sets seletedCardType to 2, and later networks leave
                // it unchanged because it is no longer 0.
                seletedCardType = 1;
            }

            if (btnCardVT.gameObject.activeSelf && countCardVT == 0)
            {
                btnCardVT.gameObject.SetActive(false);
            }
            else if (btnCardVT.gameObject.activeSelf && seletedCardType == 0)
            {
                seletedCardType = 2;
            }

            if (btnCardVN.gameObject.activeSelf && countCardVN == 0)
            {
                btnCardVN.gameObject.SetActive(false);
            }
            else if (btnCardVN.gameObject.activeSelf && seletedCardType == 0)
            {
                seletedCardType = 3;
            }

            if (btnCardBIT.gameObject.activeSelf && countCardBIT == 0)
            {
                btnCardBIT.gameObject.SetActive(false);
            }
            else if (btnCardBIT.gameObject.activeSelf && seletedCardType == 0)
            {
                seletedCardType = 4;
            }

            // A nonzero selection from an earlier bind is kept, so the list is redrawn for the
            // same network.
            if (seletedCardType != 0)
            {
                GetCardItem(seletedCardType);
            }
        }

        /// <summary>
        /// Shows only the cards of the chosen network. The counter i counts the cards shown, so the
        /// icons run k1 to k5 down the rows, as in the SMS list.
        /// </summary>
        public void GetCardItem(int index)
        {
            // selectedCardIndex is set to the same value below, so the network picked here is the
            // one BtnSubmitNapThe_Click charges.
            seletedCardType = index;
            imgSelectedCardMB.gameObject.SetActive(index == 1);
            imgSelectedCardVT.gameObject.SetActive(index == 2);
            imgSelectedCardVN.gameObject.SetActive(index == 3);
            imgSelectedCardBIT.gameObject.SetActive(index == 4);
            selectedCardIndex = index;
            foreach (Transform child in RecCardContent.transform)
            {
                Destroy(child.gameObject);
            }
            int i = 0;
            foreach (TyGiaItem item in lstCard)
            {
                if ((index == 1 && item.loaiThe == "MB") || (index == 2 && item.loaiThe == "VT") || (index == 3 && item.loaiThe == "VN") || (index == 4 && item.loaiThe == "BIT"))
                {

                    // Card rows use the SMS row prefab and fill the same NapTienEntity texts and
                    // icon.
                    GameObject gBtn = Instantiate(btnSmsEntity);
                    NapTienEntity cp = gBtn.GetComponent<NapTienEntity>();
                    cp.txtTienGame.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(item.tyGia), (GameUserData.getSelectedCurrency() != "KMK" ? "Siling" : "Xu"));
                    cp.txtTienThuc.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(item.menhGia), item.donViTien);
                    cp.imgIcon.sprite = i + 1 <= 5 ? Resources.Load<Sprite>(string.Format("Sprites/Effect/gameplay-xdia-k{0}", i + 1)) : Resources.Load<Sprite>("Sprites/Effect/gameplay-xdia-k5");
                    cp.button.onClick = item.btnClick;
                    gBtn.transform.SetParent(RecCardContent);
                    gBtn.transform.localScale = new Vector3(1, 1, 0);
                    Vector3 localPos = gBtn.transform.localPosition;
                    localPos.z = 0;
                    gBtn.transform.localPosition = localPos;
                    i++;
                }

            }
        }

        private void GetInfo()
        {
            Waiting.Start();
        }

        /// <summary>
        /// Requests the SMS_FORMAT group; the reply reaches BindConfig through the GET_CONFIG case.
        /// </summary>
        public void GetGroupConfig()
        {
            ISFSObject pms = SFSObject.NewInstance();
            pms.PutUtfString("configGroupKey", "SMS_FORMAT");
            ConnectionManager.SendRequest("GET_CONFIG", pms);
        }

        /// <summary>
        /// Reads paired key and value arrays at the same index. The four SMS keys fill the formats
        /// and number and mark data as present. The three *_ACTIVE keys only store no-item messages
        /// and refresh the one on screen. Both GET_CONFIG groups end up here, and the network
        /// preselection runs only when at least one SMS key arrived.
        /// </summary>
        public void BindConfig(ISFSObject pms)
        {
            string[] lstKey = pms.GetUtfStringArray("arrConfigKey");
            string[] lstValue = pms.GetUtfStringArray("arrConfigValue");
            bool isDataExist = false;
            for (int i = 0; i < lstKey.Length; i++)
            {
                if (lstKey[i] == "SMS_MO")
                {
                    strFormat_SMS_MO = lstValue[i];
                    isDataExist = true;
                }
                else if (lstKey[i] == "SMS_VI")
                {
                    strFormat_SMS_VI = lstValue[i];
                    isDataExist = true;
                }
                else if (lstKey[i] == "SMS_VT")
                {
                    strFormat_SMS_VT = lstValue[i];
                    isDataExist = true;
                }
                else if (lstKey[i] == "SMS_NUMBER")
                {
                    smsNumber = lstValue[i];
                    isDataExist = true;
                }
                else if (lstKey[i] == "CARD_ACTIVE")
                {
                    noItemCardMess = lstValue[i];
                    if (currentTabIdx == 2) txtMessNoItem.text = noItemCardMess;
                }
                else if (lstKey[i] == "SMS_ACTIVE")
                {
                    noItemSmsMess = lstValue[i];
                    if (currentTabIdx == 1) txtMessNoItem.text = noItemSmsMess;
                }
                else if (lstKey[i] == "INAPP_ACTIVE")
                {
                    noItemInAppMess = lstValue[i];
                    if (currentTabIdx == 3) txtMessNoItem.text = noItemInAppMess;
                }
            }

            if (isDataExist)
            {
                // Picks the SMS network by a case-insensitive substring match on the device
                // carrier name; any name that matches none of the three falls back to network 1.
                if (Commons.getCarrierName().ToLower().Contains("viettel"))
                {
                    BtnSmsSetNetwork(2);
                }
                else if (Commons.getCarrierName().ToLower().Contains("vina"))
                {
                    BtnSmsSetNetwork(3);
                }
                else if (Commons.getCarrierName().ToLower().Contains("mobi"))
                {
                    BtnSmsSetNetwork(1);
                }
                else
                {
                    BtnSmsSetNetwork(1);
                }
            }
        }

        /// <summary>
        /// Saves the choice in GameUserData, lights its marker and copies the matching format: 1
        /// MO, 2 VT, 3 VI. An index outside 1 to 3 turns off all markers and keeps the previous
        /// format.
        /// </summary>
        public void BtnSmsSetNetwork(int index)
        {
            GameUserData.setSmsNetwork(index);
            imgSelectedSmsMB.gameObject.SetActive(index == 1);
            imgSelectedSmsVT.gameObject.SetActive(index == 2);
            imgSelectedSmsVN.gameObject.SetActive(index == 3);
            if (index == 1)
                smsFormat = strFormat_SMS_MO;
            else if (index == 2)
                smsFormat = strFormat_SMS_VT;
            else if (index == 3)
                smsFormat = strFormat_SMS_VI;
        }

        /// <summary>
        /// Builds the message and sends it through QuickSMS to smsNumber. A non-empty aipayMO takes
        /// priority: the text is that code, a space and the user id. Otherwise the code for the
        /// saved network fills smsFormat. Example: with smsFormat "{0} {1} {2}", network 2, codeVT
        /// "A", user id 42 and currency "B", the text is "A 42 B". If no network matches, the code
        /// stays empty.
        /// </summary>
        public void SendSms(string codeVT, string codeVI, string codeMO, string currency, string aipayMO)
        {
            string content = string.Empty;
            if (!string.IsNullOrEmpty(aipayMO))
            {
                content = aipayMO + " " + GameUserData.getUserID();
            }
            else
            {
                string code = string.Empty;
                if (GameUserData.getSmsNetwork() == 1)
                    code = codeMO;
                else
                if (GameUserData.getSmsNetwork() == 2)
                    code = codeVT;
                else if (GameUserData.getSmsNetwork() == 3)
                    code = codeVI;

                content = string.Format(smsFormat, code, GameUserData.getUserID(), currency);
            }
            QuickSMS.number = smsNumber;
            QuickSMS.content = content;
            QuickSMS.Send();
        }

        #endregion

        #region Napthe

        public void ShowNapTheHolder()
        {
            PanelNapTheHolder.SetActive(true);
        }
        public void HideNapTheHolder()
        {
            PanelNapTheHolder.SetActive(false);
        }

        /// <summary>
        /// Checks the code, then the serial; an empty field shows a message and returns before any
        /// request. It then maps selectedCardIndex 1 to 4 to MB, VT, VN and BIT and sends the code,
        /// serial, network and selected currency as NAP_TIEN_THE_CAO. The reply reaches
        /// NapTheSuccess or the failure branch of ResponseReceived.
        /// </summary>
        public void BtnSubmitNapThe_Click()
        {
            modalPanel.Opacity = 0.2f;

            string cardCode = txtCode.text;
            if (string.IsNullOrEmpty(cardCode))
            {
                modalPanel.Show("Bạn chưa nhập mã thẻ");
                return;
            }
            string cardPin = txtSerial.text;
            if (string.IsNullOrEmpty(cardPin))
            {
                modalPanel.Show("Bạn chưa nhập serial của thẻ");
                return;
            }
            Waiting.Start();
            string cardProvider = string.Empty;
            if (selectedCardIndex == 1)
            {

                cardProvider = "MB";
            }
            else if (selectedCardIndex == 2)
            {

                cardProvider = "VT";
            }
            else if (selectedCardIndex == 3)
            {

                cardProvider = "VN";
            }
            else if (selectedCardIndex == 4)
            {

                cardProvider = "BIT";
            }
            else
            {
                modalPanel.Show("Bạn chưa chọn loại thẻ");
                return;
            }
            ISFSObject parm = SFSObject.NewInstance();
            parm.PutUtfString("maTheCao", cardCode);
            parm.PutUtfString("serialTheCao", cardPin);
            parm.PutUtfString("nhaMang", cardProvider);
            parm.PutUtfString("currencyCode", GameUserData.getSelectedCurrency());
            ConnectionManager.SendRequest("NAP_TIEN_THE_CAO", parm);
        }

        /// <summary>
        /// Handles card replies the same way InAppSuccess handles in-app ones: it closes the entry
        /// panel, stops waiting and, when status is true, shows the message and clears both fields.
        /// </summary>
        public void NapTheSuccess(ISFSObject pms)
        {
            HideNapTheHolder();
            Waiting.Stop();
            string mess = pms.GetUtfString("message");

            if (pms.GetBool("status"))
            {
                modalPanel.Show(mess);
                txtCode.text = string.Empty;
                txtSerial.text = string.Empty;
            }
        }

        #endregion

        #region Animation
        /// <summary>
        /// The close button always animates the panel away, unlike Close_OnClick, which checks the
        /// pointer first.
        /// </summary>
        public void CloseButtonClick()
        {
            StartCoroutine(Hide());
        }
        /// <summary>
        /// Closes only when the pointer is outside the inner content rect, so taps on the backdrop
        /// dismiss the panel and taps inside do nothing. GetWorldCorners fills the bottom-left
        /// corner first and the top-right corner third, so corners[0] and corners[2] give the
        /// bounds.
        /// </summary>
        public void Close_OnClick()
        {
            RectTransform currentRec = PanelHolder.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>();
            // An overlay canvas works in screen pixels; other canvas modes need the pointer in
            // world space to compare with the world corners.
            Vector2 localCursor = isCanvasOverlay ? Input.mousePosition : Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3[] corners = new Vector3[4];
            currentRec.GetWorldCorners(corners);
            if (localCursor.x < corners[0].x || localCursor.x > corners[2].x || localCursor.y < corners[0].y || localCursor.y > corners[2].y)
            {
                StartCoroutine(Hide());
            }
        }


        /// <summary>
        /// Opens the panel for a currency. It stores the currency, clears the cached lists, sets
        /// the title, scales the content from zero to one over 0.3 s and moves this object last
        /// among its siblings so it draws on top. It then asks for the MONEY_CHARGE config and
        /// opens the first enabled tab in the order SMS, card, in-app while counting the enabled
        /// tabs. modalPanel is assigned here, so dialogs elsewhere expect Show to have run.
        /// </summary>
        public void Show(string moneyCurrency)
        {
            Waiting.Start();
            modalPanel = ModalPanel.Instance();
            GameUserData.setSelectedCurrency(moneyCurrency);
            PanelHolder.SetActive(true);
            lstSms.Clear();
            lstCard.Clear();
            txtTitle.text = (moneyCurrency != "KMK" ? "NẠP SILING" : "NẠP XU");
            GameObject _panelContent = PanelHolder.transform.GetChild(0).gameObject;
            _panelContent.transform.localScale = Vector3.zero;
            this.transform.SetAsLastSibling();
            StartCoroutine(Commons.MoveObjectToPos(_panelContent, _panelContent.transform.position, Vector3.one, 0.3f));
            GetConfig();
            int countActiveTab = 0;
            if (GameUserData.IsActiveNapTienSms())
            {
                countActiveTab++;
                BtnTab_OnClick(1);
            }
            if (GameUserData.IsActiveNapTienCard())
            {
                if (countActiveTab == 0) BtnTab_OnClick(2);
                countActiveTab++;
            }
            if (GameUserData.IsActiveNapTienInApp())
            {
                if (countActiveTab == 0) BtnTab_OnClick(3);
                countActiveTab++;
            }

            // Example: with only the card channel enabled the count is 1, so the tab strip is
            // hidden and the panels get fixed offsets instead.
            PanelButtonInAppTypeHolder.gameObject.SetActive(countActiveTab > 1);
            if (countActiveTab == 1)
            {
                Vector2 offsetMin = new Vector2(30, 25);
                Vector2 offsetMax = new Vector2(-30, -70);
                PanelCardHolder.gameObject.GetComponent<RectTransform>().offsetMin = offsetMin;
                PanelCardHolder.gameObject.GetComponent<RectTransform>().offsetMax = offsetMax;
                PanelSmsHolder.gameObject.GetComponent<RectTransform>().offsetMin = offsetMin;
                PanelSmsHolder.gameObject.GetComponent<RectTransform>().offsetMax = offsetMax;
                PanelInAppHolder.gameObject.GetComponent<RectTransform>().offsetMin = offsetMin;
                PanelInAppHolder.gameObject.GetComponent<RectTransform>().offsetMax = offsetMax;
                PanelNoItem.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(30, 75);
                PanelNoItem.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(-30, -90);
            }
        }
        /// <summary>
        /// Closes the card entry panel and shrinks the content to zero over 0.3 s. The 0.4 s wait
        /// lets the shrink finish before the holder is deactivated.
        /// </summary>
        public IEnumerator Hide()
        {
            HideNapTheHolder();
            GameObject _panelContent = PanelHolder.transform.GetChild(0).gameObject;
            _panelContent.transform.localScale = Vector3.one;
            StartCoroutine(Commons.MoveObjectToPos(_panelContent, _panelContent.transform.position, Vector3.zero, 0.3f));
            yield return new WaitForSeconds(0.4f);
            PanelHolder.SetActive(false);
        }

        #endregion

        #region Config
        /// <summary>
        /// Requests the MONEY_CHARGE group; BindConfig reads the reply, including the *_ACTIVE
        /// no-item messages.
        /// </summary>
        public void GetConfig()
        {
            ISFSObject pms = SFSObject.NewInstance();
            pms.PutUtfString("configGroupKey", "MONEY_CHARGE");
            ConnectionManager.SendRequest("GET_CONFIG", pms);
        }
        #endregion
    }
}
