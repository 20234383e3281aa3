using System;

namespace SEC
{
    /// <summary>
    /// 按时间排序的数据项，由KeyDataSorted比较
    /// </summary>
    public class KeyData
    {
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime d_time;
    }
}
