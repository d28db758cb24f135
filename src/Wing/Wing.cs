/*
 * Static client facade for the network: Connect and Send forward to one shared Peer, and RPC wraps
 * a command name, the shared player's PlayerId and its arguments in a WingCommand, serializes it
 * to JSON and sends it as text prefixed with "RPC ". Send stamps lastSendDT before sending and
 * records the text after.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using OBNONO;
using OBNONO.Utility;
using OBNONO.Security;

namespace Wing
{
    public class Wing : MonoSingleton<Wing>
    {
        /// <summary>
        /// Static fields are set before any instance exists, so each instance starts pointing at
        /// the same WingPlayer object as the static player.
        /// </summary>
        public WingPlayer _player = player;

        public WingKey key = new WingKey();

        public static Peer peer = new Peer();

        public static WingPlayer player = new WingPlayer();

        public static DateTime lastSendDT = DateTime.UtcNow;

        static string lastSendMessage = string.Empty;

        public static void Connect(string address, int port)
        {
            peer.Connect(address, port);
        }

        public static void Send(string text)
        {
            lastSendDT = DateTime.UtcNow;
            UnityEngine.Debug.Log("SEND: " + text);
            peer.Send(text);
            lastSendMessage = text;
        }

        public static void RPC(string cmd, params string[] args)
        {
            WingCommand cmdObj = new WingCommand();
            cmdObj.cmd = cmd;
            cmdObj.sender = player.PlayerId;
            cmdObj.args = new List<string>(args);

            Send("RPC " + JsonConvert.SerializeObject(cmdObj));
        }

        public static void Update()
        {
        }
    }
}
