/*
 * Command payload that Wing.RPC fills with sender, cmd and args and then serializes to JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Wing
{
    public class WingCommand
    {
        public string sender;
        public string cmd;
        public List<string> args;
        public object argObject;
        public string typeName;
    }
}
