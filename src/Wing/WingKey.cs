/*
 * Session key that is saved as AES-encrypted JSON of all its fields and restored from that text.
 * GenerateStringForRegister stamps the current UTC time and device id before encrypting. LoadKey
 * reverses GenerateKeyForSave, so both must keep the same passphrase, taken here from the
 * namespace name of List<int>.
 */
using System.Collections.Generic;
using OBNONO.Security;
using OBNONO.Utility;
using System;
using Newtonsoft.Json;

namespace Wing
{
    public class WingKey
    {
        public DateTime dateTime;
        public string createDeviceId = string.Empty;
        public string currentDeviceId = string.Empty;
        public string email = string.Empty;
        public string pwd = string.Empty;
        public string sessionId = string.Empty;
        public string userId = string.Empty;
        public string platform = string.Empty;
        public string clientVersion = string.Empty;

        public string GenerateKeyForSave()
        {
            return Crypto.EncryptStringAES(JsonConvert.SerializeObject(this), typeof(List<int>).Namespace);
        }

        public string GenerateStringForRegister(string deviceId)
        {
            dateTime = DateTime.UtcNow;
            currentDeviceId = deviceId;

            return GenerateKeyForSave();
        }

        /// <summary>
        /// Returns false on any exception, including bad cipher text or JSON that deserializes to
        /// null. No field changes then, because copying starts only after both steps succeed. On
        /// success pwd and platform keep their current values.
        /// </summary>
        public bool LoadKey(string keytext)
        {
            try
            {
                string json = Crypto.DecryptStringAES(keytext, typeof(List<int>).Namespace);
                WingKey  key = JsonConvert.DeserializeObject<WingKey>(json);
                createDeviceId = key.createDeviceId;
                currentDeviceId = key.currentDeviceId;
                sessionId = key.sessionId;
                dateTime = key.dateTime;
                userId = key.userId;
                email = key.email;
                clientVersion = key.clientVersion;

                return true;
            }
            catch
            {

            }


            return false;
        }
    }
}
