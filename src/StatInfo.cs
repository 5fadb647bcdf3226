/*
 * One finished day's figures, archived by Setting.doResetStat into allStatInfo.
 */
using System;

namespace com.pelnedor.util
{
    [Serializable()]
    class StatInfo
    {
        public int howmanyTimeRunToday;

        public int lastStatTime;
    }
}
