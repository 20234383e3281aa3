using System;

namespace SEC
{
    /// <summary>
    /// 字段类型
    /// </summary>
    public enum FieldType : int
    {
        /// <summary>
        /// 自动增量
        /// </summary>
        Autoincrement = 0,

        /// <summary>
        /// 字符型
        /// </summary>
        Char = 1,
        /// <summary>
        /// 日期型。
        /// </summary>
        Date = 2,
        /// <summary>
        /// 浮点型
        /// </summary>
        Float = 3,
        /// <summary>
        /// 整型
        /// </summary>
        Int = 4,
        /// <summary>
        /// 长文本类型，这种类型只能用于仅支持MSSQLdatabase
        /// </summary>
        Memo = 5,
        /// <summary>
        /// 显示型，show表内部使用
        /// </summary>
        ShowChar = 11,
        /// <summary>
        /// 显示型，show表内部使用
        /// </summary>
        ShowInt = 14,
        /// <summary>
        /// GUID型
        /// </summary>
        Guid = 20,

        /// <summary>
        /// 压缩类型，这种类型只能用于仅支持MSSQLdatabase
        /// </summary>
        CompressBlob = 50

    }
}
