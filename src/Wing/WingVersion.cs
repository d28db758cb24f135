/*
 * Version strings for the server, each content factory and the dialogue data, all starting as
 * empty strings.
 */
using Newtonsoft.Json;

namespace Wing
{
    public class WingVersion
    {
        public string serverVersion = string.Empty;
        public string cardFactoryVersion = string.Empty;
        public string storyFactoryVersion = string.Empty;
        public string formationFactoryVersion = string.Empty;
        public string statusFactoryVersion = string.Empty;
        public string skillFactoryVersion = string.Empty;
        public string dialogueVersion = string.Empty;
    }
}
