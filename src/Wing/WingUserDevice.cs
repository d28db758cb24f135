/*
 * Registration record that links a user to one device's platform, id and token, stamped with the
 * UTC time of creation.
 */
using System;
using Newtonsoft.Json;

namespace Wing
{
    public class WingUserDevice
    {
        public string devicePlatform;
        public string deviceId;
        public string deviceToken;
        public bool enable;
        public string userId;
        public DateTime registerDateTime = DateTime.UtcNow;
    }
}
