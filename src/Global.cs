/*
 * The program's shared tables; allQQFriendInfo holds each account's friends, keyed by the qq string.
 */
using System.Collections;

namespace QQ农牧神偷
{
    class Global
    {
        public static Hashtable allQQFriendInfo = new Hashtable();
    }
}
