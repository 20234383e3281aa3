/*
 * Wraps one database table as a single editable record. It copies the field schema from the
 * TableData singleton and picks out the id field and the name field. It reads one row by id into
 * string values, and records which fields were assigned through the indexer. Add, Update and
 * Delete build SQL text by string concatenation. Each statement is run through DataSet.ExecuteSQL,
 * or, when IsTransaction is set, only stored in SQL without being run.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Globalization;

namespace SEC
{
    /// <summary>
    /// 操作数据库某张表
    /// </summary>
    public class Table
    {
        #region 变量声明
        /// <summary>
        /// Holds the record's values, keyed by lowercase field name. Init fills it with new
        /// FieldValue objects, so each Table instance edits its own copies rather than the schema
        /// cache.
        /// </summary>
        private Dictionary<string, FieldValue> dir_fieldValue = new Dictionary<string, FieldValue>();
        private string s_tableName = "";
        /// <summary>
        /// After Init this is the same object as the Autoincrement entry in dir_fieldValue, so
        /// setting its Value also changes the dictionary entry. If several fields are
        /// Autoincrement, the last one enumerated wins. If none is, it stays this fresh instance
        /// with no Name.
        /// </summary>
        private FieldValue fv_id = new FieldValue();
        /// <summary>
        /// Set to the last field of type ShowChar or ShowInt found by Init; otherwise it stays an
        /// empty FieldValue.
        /// </summary>
        private FieldValue fv_tname = new FieldValue();
        private bool _autoIncrement = false;
        private DataSet ds = DataSet.GetInstance();
        /// <summary>
        /// Set only by Read: true when the id query returned at least one row.
        /// </summary>
        private bool b_IfReadData = false;
        private bool _Transaction = false;
        private bool _AddRead = false;
        /// <summary>
        /// Acts as a set of the lowercase field names assigned through the indexer; the stored "1"
        /// is never read. Update writes only these fields, and nothing in this class removes
        /// entries.
        /// </summary>
        private Dictionary<string, string> dir_temp = new Dictionary<string, string>();
        /// <summary>
        /// Receives the generated statement only when IsTransaction is true. Update sets it to
        /// empty when no field was assigned.
        /// </summary>
        private string _Sql = "";
        #endregion

        #region 属性定义
        /// <summary>
        /// 是否自动产生主键ID
        /// </summary>
        public bool AutoIncrement
        {
            get { return _autoIncrement; }
            set { _autoIncrement = value; }
        }
        /// <summary>
        /// 是否事务
        /// </summary>
        public bool IsTransaction
        {
            get { return _Transaction; }
            set { _Transaction = value; }
        }
        /// <summary>
        /// 执行用SQL
        /// </summary>
        public string SQL
        {
            get { return _Sql; }
        }
        /// <summary>
        /// 新增后是否自动读取
        /// </summary>
        public bool AddRead
        {
            get { return _AddRead; }
            set { _AddRead = value; }
        }
        #endregion

        #region 相关方法
        /// <summary>
        /// 取回表中所有字段
        /// </summary>
        /// <returns></returns>
        public List<string> GetFields()
        {
            List<string> lst = new List<string>();
            foreach (KeyValuePair<string, FieldValue> item in dir_fieldValue)
            {
                lst.Add(item.Key);
            }
            return lst;
        }
        /// <summary>
        /// Lowercases the name so that it matches the keys of TableData, whose indexer throws for
        /// an unknown table. The field entries are copied into dir_fieldValue before the id and
        /// name fields are chosen from those copies.
        /// </summary>
        private void Init(string s_tName)
        {
            s_tName = s_tName.ToLower();
            this.s_tableName = s_tName;
            this.dir_fieldValue = new Dictionary<string, FieldValue>();
            foreach (KeyValuePair<string, FieldValue> item in TableData.GetInstance()[s_tName])
            {
                FieldValue nField = new FieldValue();
                nField.Name = item.Value.Name;
                nField.Type = item.Value.Type;
                nField.Value = "";
                dir_fieldValue.Add(nField.Name, nField);
            }
            foreach (KeyValuePair<string, FieldValue> item in this.dir_fieldValue)
            {
                switch (item.Value.Type)
                {
                    case FieldType.Autoincrement:
                        fv_id = item.Value;
                        break;
                    case FieldType.ShowChar:
                    case FieldType.ShowInt:
                        fv_tname = item.Value;
                        break;
                }
            }
        }
        public Table(string s_tableName)
        {
            Init(s_tableName);
        }

        /// <summary>
        /// Looks the table up by its numeric id; TableData throws if the id is unknown. Only the
        /// name is used, and loading then continues as for the name constructor.
        /// </summary>
        public Table(int i_tableid)
        {
            TableValue tv = TableData.GetInstance()[i_tableid];
            this.Init(tv.Name);
        }

        /// <summary>
        /// An empty or null id leaves every value empty and IsExist false. Otherwise the id is
        /// stored in the id field and that row is loaded.
        /// </summary>
        public Table(string s_tableName, string s_id)
            : this(s_tableName)
        {
            if (!string.IsNullOrEmpty(s_id))
            {
                fv_id.Value = s_id;
                this.Read();
            }
        }
        /// <summary>
        /// Replaces the id field with the caller's object, so its Name must be the id column,
        /// because GetIdCondition uses it. After this, Read fills dir_fieldValue but not the
        /// caller's object. If the value is empty, the object is ignored and the table's own id
        /// field is kept.
        /// </summary>
        public Table(string s_tableName, FieldValue fv_id)
            : this(s_tableName)
        {
            if (!string.IsNullOrEmpty(fv_id.Value))
            {
                this.fv_id = fv_id;
                this.Read();
            }
        }
        /// <summary>
        /// 编号字段
        /// </summary>
        public FieldValue IdField
        {
            get { return fv_id; }
        }
        /// <summary>
        /// 名称字段
        /// </summary>
        public FieldValue NameField
        {
            get { return fv_tname; }
        }
        /// <summary>
        /// 表名
        /// </summary>
        public string Name
        {
            get { return s_tableName; }
        }
        /// <summary>
        /// 取表中编号最大的的值
        /// </summary>
        /// <returns></returns>
        public string MaxId()
        {
            // Takes the largest id in the table, stores it as the current id, and loads that row.
            // On an empty table max returns NULL, which becomes an empty string through
            // DBNull.ToString().
            SQLiteDataReader sdr = DataSet.GetInstance().GetDataReader("select max(" + fv_id.Name + ") from " + s_tableName);
            if (sdr.Read())
            {
                fv_id.Value = sdr.GetValue(0).ToString();
            }
            sdr.Close();
            this.Read();
            return fv_id.Value;
        }
        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, so signs, a decimal point, an
        /// exponent and surrounding spaces pass. For example "1e3" and " -2.5" are numeric, but
        /// "1,000" is not.
        /// </summary>
        private static bool IsNumeric(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }
        /// <summary>
        /// Builds the WHERE clause for the current id. Numeric field types put a numeric value in
        /// bare, so "12" gives "id=12", while a non-numeric value such as "ab" is quoted after
        /// Function.GetSafeString. An empty value is left as is. All other types are always quoted.
        /// </summary>
        private string GetIdCondition()
        {
            string s = "";
            switch (fv_id.Type)
            {
                case FieldType.Autoincrement:
                case FieldType.Float:
                case FieldType.Int:
                case FieldType.ShowInt:
                    s = fv_id.Value;
                    if (!string.IsNullOrEmpty(s) && !IsNumeric(s))
                    {
                        s = "'" + Function.GetSafeString(s) + "'";
                    }
                    break;
                case FieldType.Char:
                case FieldType.Date:
                default:
                    s = "'" + Function.GetSafeString(fv_id.Value) + "'";
                    break;
            }
            return fv_id.Name + "=" + s;
        }
        private void Read()
        {
            // Lists every known field, comma-separated, in dictionary enumeration order.
            string fields = "";
            foreach (KeyValuePair<string, FieldValue> item in dir_fieldValue)
            {
                if (string.IsNullOrEmpty(fields))
                {
                    fields = item.Key;
                }
                else
                {
                    fields = fields + "," + item.Key;
                }
            }
            // Reset before the query, so a null reader or an empty result reports the record as
            // not existing.
            this.b_IfReadData = false;
            using (SQLiteDataReader sdr = ds.GetDataReader("select " + fields + " from " + s_tableName + " where " + this.GetIdCondition()))
            {
                if (sdr != null)
                {
                    this.b_IfReadData = sdr.HasRows;
                    if (sdr.HasRows)
                    {
                        if (sdr.Read())
                        {
                            for (int i = 0; i < sdr.FieldCount; i++)
                            {
                                // Column names are lowercased to match the dictionary keys. A
                                // column without a matching key throws inside the try, and the
                                // empty catch skips it.
                                string s_fieldName = sdr.GetName(i).ToLower();
                                try
                                {
                                    this.dir_fieldValue[s_fieldName].Value = sdr.GetValue(i).ToString();
                                }
                                catch (Exception)
                                { }
                            }

                        }
                    }
                    sdr.Close();
                }
            }
        }
        /// <summary>
        /// 是否字段
        /// </summary>
        /// <param name="s_fieldName"></param>
        /// <returns></returns>
        public bool isField(string s_fieldName)
        {
            // Matching ignores case, because all keys are stored lowercase.
            if (dir_fieldValue.ContainsKey(s_fieldName.ToLower()))
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// 取回或设置表中某字段值
        /// </summary>
        /// <param name="s_fieldName"></param>
        /// <returns></returns>
        public string this[string s_fieldName]
        {
            get
            {
                s_fieldName = s_fieldName.ToLower();
                if (dir_fieldValue.ContainsKey(s_fieldName))
                {
                    return dir_fieldValue[s_fieldName].Value;
                }
                else
                {
                    // Reading an unknown field throws, whereas assigning one is silently ignored
                    // by the setter below.
                    throw new Exception("字段在表“" + s_tableName + "”中不存在。");
                }
            }
            set
            {
                // Null is stored as an empty string, and the field is marked so that Update will
                // include it.
                s_fieldName = s_fieldName.ToLower();
                if (dir_fieldValue.ContainsKey(s_fieldName))
                {
                    dir_fieldValue[s_fieldName].Value = value ?? "";
                    if (!dir_temp.ContainsKey(s_fieldName))
                    {
                        dir_temp.Add(s_fieldName, "1");
                    }
                }
            }
        }
        #region Update And Add And Delete

        /// <summary>
        /// 判断记录有没有取回过
        /// </summary>
        /// <returns></returns>
        public bool IsExist()
        {
            return this.b_IfReadData;
        }
        /// <summary>
        /// 自动判断是添加还是修改
        /// </summary>
        public void AddOrUpdate()
        {
            // An id value that Function.GetNumber turns into 0 leads to an insert; any other value
            // leads to an update by id.
            if (Function.GetNumber(fv_id.Value) == 0)
            {
                Add();
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Formats a value for SQL after passing it through Function.GetSafeString. For numeric
        /// types an empty or non-numeric value becomes "0", so "abc" gives "0" and "3.5" stays.
        /// Dates are normalised to "yyyy-MM-dd HH:mm:ss", and an empty date becomes the current
        /// local time. Other types return the safe string unchanged.
        /// </summary>
        private string HandleValue(FieldValue fv)
        {
            string s = Function.GetSafeString(fv.Value);
            switch (fv.Type)
            {
                case FieldType.Autoincrement:
                case FieldType.Float:
                case FieldType.Int:
                case FieldType.ShowInt:
                    if (string.IsNullOrEmpty(s) || !IsNumeric(s))
                    {
                        s = "0";
                    }
                    break;
                case FieldType.Date:
                    if (string.IsNullOrEmpty(s))
                    {
                        s = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        s = Function.GetDateTime(s).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    break;
                case FieldType.Char:
                    break;
            }
            return s;
        }
        /// <summary>
        /// 增加操作
        /// </summary>
        public void Add()
        {
            // Builds comma-prefixed column and value lists, then strips the leading comma. For
            // example, a Char field name set to "a" and an Int field age set to "x" give "insert
            // into t(name,age) values ('a',0)". Column order follows dictionary enumeration.
            string sqlAdd = "";
            string fieldName = "";
            string fieldValue = "";
            foreach (KeyValuePair<string, FieldValue> item in dir_fieldValue)
            {
                switch (item.Value.Type)
                {
                    case FieldType.Autoincrement:
                    case FieldType.Guid:
                        // Autoincrement and Guid columns go into the insert only when
                        // AutoIncrement is true and their value is a number above 0, and that
                        // value is quoted. Otherwise they are left out.
                        if (_autoIncrement)
                        {
                            if (Function.GetNumber(item.Value.Value) > 0)
                            {
                                fieldName = fieldName + "," + item.Key;
                                string value = this.HandleValue(item.Value);
                                fieldValue = fieldValue + ",'" + value + "'";
                            }
                        }
                        break;
                    case FieldType.CompressBlob:
                        fieldName = fieldName + "," + item.Key;
                        // Blob columns get a named placeholder @fieldname instead of a literal
                        // value.
                        fieldValue = fieldValue + ",@" + item.Key;
                        break;
                    default:
                        fieldName = fieldName + "," + item.Key;
                        string s_fv = HandleValue(item.Value);
                        switch (item.Value.Type)
                        {
                            // Only Float and Int are written bare. ShowInt, dates and text fall to
                            // the quoted branch.
                            case FieldType.Float:
                            case FieldType.Int:
                                fieldValue = fieldValue + "," + s_fv;
                                break;
                            default:
                                fieldValue = fieldValue + ",'" + s_fv + "'";
                                break;
                        }
                        break;
                }
            }
            if (fieldName.Length > 2)
            {
                fieldName = fieldName.Substring(1);
                fieldValue = fieldValue.Substring(1);
            }
            sqlAdd = "insert into " + s_tableName + "(" + fieldName + ") values (" + fieldValue + ") ";
            if (_Transaction)
            {
                // In transaction mode the statement is only stored, so the id is not reloaded even
                // when AddRead is set.
                _Sql = sqlAdd;
            }
            else
            {
                ds.ExecuteSQL(sqlAdd);
                if (_AddRead)
                {
                    // Reloads the row with the highest id, which overwrites the current id and
                    // values with that row.
                    this.MaxId();
                }
            }
        }
        /// <summary>
        /// 删除当前记录
        /// </summary>
        public void Delete()
        {
            // Deletes by the current id; in transaction mode the statement is only stored.
            string s_Delete = "delete from " + s_tableName + " where " + this.GetIdCondition();
            if (_Transaction)
            {
                _Sql = s_Delete;
            }
            else
            {
                ds.ExecuteSQL(s_Delete);
            }
        }
        /// <summary>
        /// 修改当前记录
        /// </summary>
        public void Update()
        {
            string s_Update = "";
            string updateValue = "";
            // Only fields assigned through the indexer are written. Autoincrement and Guid fields
            // are skipped even when they were assigned. For example, setting age to "7" gives
            // "update t set age=7 where id=3".
            foreach (KeyValuePair<string, FieldValue> item in dir_fieldValue)
            {
                if (dir_temp.ContainsKey(item.Key))
                {

                    switch (item.Value.Type)
                    {
                        case FieldType.Autoincrement:
                        case FieldType.Guid:
                            break;
                        case FieldType.Char:
                        case FieldType.Memo:
                            updateValue = updateValue + "," + item.Key + "='" + this.HandleValue(item.Value) + "'";
                            break;
                        case FieldType.Float:
                        case FieldType.Int:
                            updateValue = updateValue + "," + item.Key + "=" + this.HandleValue(item.Value) + "";
                            break;
                        default:
                            updateValue = updateValue + "," + item.Key + "='" + this.HandleValue(item.Value) + "'";
                            break;
                    }
                }
            }
            if (updateValue.Length == 0)
            {
                // With nothing to write, SQL is cleared and no statement runs, whether or not
                // IsTransaction is set.
                _Sql = "";
                return;
            }
            if (updateValue.Length > 2)
            {
                updateValue = updateValue.Substring(1);
            }
            s_Update = "update " + s_tableName + " set " + updateValue + " where " + this.GetIdCondition();
            if (_Transaction)
            {
                _Sql = s_Update;
            }
            else
            {
                ds.ExecuteSQL(s_Update);
            }
        }
        #endregion
        #endregion




    }


}
