/*
 * Player identity with a free-form Data dictionary that the constructor creates empty. Login names
 * the player GUEST_ followed by the base-26 form of the device identifier's hash code. It uses the
 * device identifier itself as PlayerId, which Wing.RPC sends as the sender.
 */
using UnityEngine;
using OBNONO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using OBNONO.Utility;

namespace Wing
{
    [Serializable]
    public class WingPlayer
    {
        public string Name;
        public string PlayerId;

        public Dictionary<string,object> Data;

        public WingPlayer()
        {
            Data = new Dictionary<string,object>();
        }

        public void Login(string username,string password)
        {
            Name = "GUEST_" + BaseConverter.ToBase26(UnityEngine.SystemInfo.deviceUniqueIdentifier.GetHashCode());
            PlayerId = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
    }
}
