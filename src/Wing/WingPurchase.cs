/*
 * Purchase record that is sent or stored as AES-encrypted JSON, using the same encryption call and
 * passphrase as WingKey.
 */
using System;
using OBNONO.Security;
using System.Collections.Generic;
using OBNONO.Utility;
using Newtonsoft.Json;

namespace Wing
{
    public class WingPurchase
    {
        public string currentDeviceId = string.Empty;
        public string sessionId = string.Empty;
        public string userId = string.Empty;
        public string purchaseValue;

        public DateTime dateTime = DateTime.UtcNow;
        /// <summary>
        /// dateTime and time come from separate UtcNow reads at construction, so they can differ
        /// slightly. time is the base-26 form of the binary DateTime value.
        /// </summary>
        public string time = BaseConverter.ToBase26(DateTime.UtcNow.ToBinary());
        public float price = 0;
        public string productId = string.Empty;

        public string platform = string.Empty;
        public string clientVersion = string.Empty;

        public string result;
        public string GenerateHashedMessage()
        {
            return Crypto.EncryptStringAES(JsonConvert.SerializeObject(this), typeof(List<int>).Namespace);
        }

        /// <summary>
        /// Only currentDeviceId, sessionId and dateTime are copied back. On any exception,
        /// including null from deserialization, nothing is changed and false is returned.
        /// </summary>
        public bool LoadHashedMessage(string keytext)
        {
            try
            {
                string json = Crypto.DecryptStringAES(keytext, typeof(List<int>).Namespace);
                WingPurchase purchase = JsonConvert.DeserializeObject<WingPurchase>(json);

                currentDeviceId = purchase.currentDeviceId;
                sessionId = purchase.sessionId;
                dateTime = purchase.dateTime;

                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
