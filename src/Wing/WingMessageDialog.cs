/*
 * Message dialog data: a subject, the text, an image URL, the sender and recipient user ids, and
 * an enabled flag.
 */
using Newtonsoft.Json;

namespace Wing
{
    public class WingMessageDialog
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public string ImageURL { get; set; }
        public string ToUserId { get; set; }
        public string FromUserId { get; set; }
        public bool Enable { get; set; }
    }
}
