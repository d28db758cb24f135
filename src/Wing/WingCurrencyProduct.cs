/*
 * Shop entry for a currency product: the WingCurrency it costs, the one it yields, an optional
 * promotion bonus with its message, and display fields such as name, image, tag and hot or new
 * marks.
 */
using Newtonsoft.Json;

namespace Wing
{
    public class WingCurrencyProduct
    {
        public bool Enable = true;
        public int index = 0;
        public string productNameUnique = string.Empty;
        public string tag = string.Empty;
        public string displayName = string.Empty;
        public string imageURL = string.Empty;
        public bool markHot = false;
        public bool markNew = false;
        public WingCurrency requireCurrency = new WingCurrency();
        public WingCurrency resultCurrency = new WingCurrency();
        public bool isPromotion = false;
        public string promotionBonusMessage = string.Empty;
        public WingCurrency bonusCurrency = new WingCurrency();

        public WingCurrencyProduct()
        {

        }
    }
}
