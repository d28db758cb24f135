/*
 * Gold, diamond and money amounts, serialized under the short JSON keys g, d and m.
 */
using Newtonsoft.Json;


namespace Wing
{
    public class WingCurrency
    {
        [JsonProperty("g")]
        public int gold = 0;

        [JsonProperty("d")]
        public int diamond = 0;

        [JsonProperty("m")]
        public double money = 0;

        /// <summary>
        /// Both operators build a new object component by component, leave the operands unchanged
        /// and do not clamp, so subtraction can go negative.
        /// </summary>
        public static WingCurrency operator +(WingCurrency w1, WingCurrency w2)
        {
            return new WingCurrency() { gold = w1.gold + w2.gold, diamond = w1.diamond + w2.diamond, money = w1.money + w2.money };
        }

        public static WingCurrency operator -(WingCurrency w1, WingCurrency w2)
        {
            return new WingCurrency() { gold = w1.gold - w2.gold, diamond = w1.diamond - w2.diamond, money = w1.money - w2.money };
        }
    }
}
