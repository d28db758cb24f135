/*
 * Lighter command shape that has a sender and cmd but only one untyped argument object.
 */
using Newtonsoft.Json;

namespace Wing
{
    public class WingObject
    {
        public string sender;
        public string cmd;
        public object argObject;
    }
}
