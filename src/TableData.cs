/*
 * Loads table and field metadata from Sys_Table joined to Sys_Field into two caches. One maps a
 * lowercase table name to its fields keyed by lowercase field name. The other maps a table id to a
 * TableValue whose fields are keyed by field id. A single instance is created when the type is
 * first used, and Initialize clears both caches and reloads them.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;

namespace SEC
{
    /// <summary>
    /// 取回表相关信息
    /// </summary>
    public class TableData
    {
        /// <summary>
        /// Schema by lowercase table name, then lowercase field name; every Value here is empty.
        /// </summary>
        private Dictionary<string, Dictionary<string, FieldValue>> dirTableField = new Dictionary<string, Dictionary<string, FieldValue>>();
        /// <summary>
        /// Schema by numeric table id; field entries are keyed by field id.
        /// </summary>
        private Dictionary<int, TableValue> dir_TableInt = new Dictionary<int, TableValue>();

        /// <summary>
        /// Private, so the only instance is the one created by the static field, which runs the
        /// metadata query on first use of the class.
        /// </summary>
        private TableData()
        {
            this.Initialize();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            dirTableField.Clear();
            dir_TableInt.Clear();
            // Reads one row per field. The columns are: 0 table name, 1 field name, 2 type code
            // cast to FieldType, 3 field id, and 4 table id.
            SQLiteDataReader sdr = DataSet.GetInstance().GetDataReader("SELECT T_Name,F_Name,F_Type,F_ID,T_ID FROM Sys_Table, Sys_Field where t_id=f_tid  ");
            while (sdr.Read())
            {
                string s_tableName = sdr.GetString(0).ToLower();
                string s_fieldName = sdr.GetString(1).ToLower();
                Dictionary<string, FieldValue> dir;
                if (dirTableField.ContainsKey(s_tableName))
                {
                    dir = dirTableField[s_tableName];
                }
                else
                {
                    dir = new Dictionary<string, FieldValue>();
                    dirTableField.Add(s_tableName, dir);
                }
                // If a field name repeats within a table, the first row's type is kept.
                if (!dir.ContainsKey(s_fieldName))
                {
                    FieldValue fv = new FieldValue();
                    fv.Type = (FieldType)sdr.GetInt32(2);
                    fv.Value = "";
                    fv.Name = s_fieldName;
                    dir.Add(s_fieldName, fv);
                }
                int i_t_id = sdr.GetInt32(4);
                int i_f_id = sdr.GetInt32(3);
                TableValue tValue;
                if (dir_TableInt.ContainsKey(i_t_id))
                {
                    tValue = dir_TableInt[i_t_id];
                }
                else
                {
                    tValue = new TableValue();
                    // A TableValue takes its name from the first row seen with that table id.
                    tValue.Name = s_tableName;
                    dir_TableInt.Add(i_t_id, tValue);
                }
                if (!tValue.Field.ContainsKey(i_f_id))
                {
                    FieldValue fv = new FieldValue();
                    fv.Type = (FieldType)sdr.GetInt32(2);
                    fv.Value = "";
                    fv.Name = s_fieldName;
                    tValue.Field.Add(i_f_id, fv);
                }
            }
            sdr.Close();
        }

        /// <summary>
        /// The static initializer builds the instance, so the database must be reachable before
        /// TableData is first used.
        /// </summary>
        private static TableData tda = new TableData();
        /// <summary>
        /// 取表数据的单一实例
        /// </summary>
        /// <returns></returns>
        public static TableData GetInstance()
        {
            return tda;
        }
        /// <summary>
        /// 根据表名取回该表信息的副本，字段值为空
        /// </summary>
        /// <param name="s_tableName">表名</param>
        /// <returns></returns>
        public Dictionary<string, FieldValue> this[string s_tableName]
        {
            get
            {
                // Returns a new dictionary with new FieldValue objects and empty values, so
                // callers can change them without touching the cache. An unknown name throws.
                s_tableName = s_tableName.ToLower();
                if (dirTableField.ContainsKey(s_tableName))
                {
                    Dictionary<string, FieldValue> dir = new Dictionary<string, FieldValue>();
                    foreach (KeyValuePair<string, FieldValue> item in dirTableField[s_tableName])
                    {
                        FieldValue fv = new FieldValue();
                        fv.Type = item.Value.Type;
                        fv.Value = "";
                        fv.Name = item.Value.Name;
                        dir.Add(item.Key, fv);
                    }
                    return dir;
                }
                else
                {
                    throw new Exception("数据库中不存在名称为“" + s_tableName + "”的表。");
                }
            }
        }
        /// <summary>
        /// 根据表编号取回该表信息的引用
        /// </summary>
        /// <param name="i_tableid">表编号</param>
        /// <returns></returns>
        public TableValue this[int i_tableid]
        {
            get
            {
                // Returns the cached TableValue itself, not a copy, so any change to it is seen by
                // every later lookup. An unknown id throws.
                if (dir_TableInt.ContainsKey(i_tableid))
                {
                    return dir_TableInt[i_tableid];
                }
                else
                {
                    throw new Exception("数据库中不存在ID为“" + i_tableid + "”的表。");
                }
            }
        }
    }
    /// <summary>
    /// 用于存储表中某字段信息
    /// </summary>
    public class FieldValue
    {
        /// <summary>
        /// Every value is kept as a string whatever its type; Type decides how Table quotes it in
        /// SQL.
        /// </summary>
        public string Value;
        public string Name;
        public FieldType Type;
    }
    /// <summary>
    /// 用于存储表信息
    /// </summary>
    public class TableValue
    {
        public string Name;
        /// <summary>
        /// Fields keyed by their numeric field id from Sys_Field.
        /// </summary>
        public Dictionary<int, FieldValue> Field = new Dictionary<int, FieldValue>();
    }

}
