using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

namespace Syrevia.Game
{
    /// <summary>
    /// A row of the in-app list: the game amount and the price of one store product.
    /// </summary>
    public class IAPProductUI : MonoBehaviour
    {
        public Text txtTienGame, txtTienThuc, statusText;
        public Button button;
        public double inappAmt;
        public double inappAmtCharge;
        public string inappChargeCC;
        private string productId;

        void Start()
        {
            // Any currency but "KMK", an unset one included, labels the amount as Siling.
            txtTienGame.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(inappAmt), (GameUserData.getSelectedCurrency() != "KMK" ? "Siling" : "Xu"));
            txtTienThuc.text = string.Format("{0} {1}", Commons.GetFriendlyNumber(inappAmtCharge), inappChargeCC);
        }

        public void setProductId(string id)
        {
            productId = id;
        }

        public string getProductId()
        {
            return productId;
        }

        /// <summary>
        /// Each call adds one more listener, so calling this twice fires onClick twice per press.
        /// The productId field is not set here.
        /// </summary>
        public void SetProduct(Product product, Action<string> onClick)
        {
            button.onClick.AddListener(() =>
            {
                onClick(product.definition.id);
            });
        }
    }
}
