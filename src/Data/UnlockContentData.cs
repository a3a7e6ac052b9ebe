/*
 * Immutable pair of a resource ID string and a message text, both fixed at construction.
 */
using Project.Common;

namespace Project.Data
{
    public sealed class UnlockContentData
    {
        public string RID
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        public UnlockContentData(string rid, string message)
        {
            RID = rid;
            Message = message;
        }
    }
}
