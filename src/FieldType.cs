using System;

namespace SEC
{
    /// <indam>
    /// 字段类型
    /// </indam>
    public enum FieldType : int
    {
        /// <indam>
        /// 自动增量
        /// </indam>
        Autoincrement = 0,

        /// <indam>
        /// 字符型
        /// </indam>
        Char = 1,
        /// <indam>
        /// 日期型。
        /// </indam>
        Date = 2,
        /// <indam>
        /// 浮点型
        /// </indam>
        Float = 3,
        /// <indam>
        /// 整型
        /// </indam>
        Int = 4,
        /// <indam>
        /// 长文本类型，这种类型只能用于仅支持MSSQLdatabase
        /// </indam>
        Memo = 5,
        /// <indam>
        /// 显示型，show表内部使用
        /// </indam>
        ShowChar = 11,
        /// <indam>
        /// 显示型，show表内部使用
        /// </indam>
        ShowInt = 14,
        /// <indam>
        /// GUID型
        /// </indam>
        Guid = 20,

        /// <indam>
        /// 压缩类型，这种类型只能用于仅支持MSSQLdatabase
        /// </indam>
        CompressBlob = 50

    }
}
