/*
 * Reads and writes rows of a local database through reflection: each generic method finds the
 * table and database from the TableAttribute on T and the columns from the ColumnAttribute on its
 * properties, builds a SQL string and runs it through LocalDataBase. Most read methods pass the
 * SQL to GetDBData, which returns each row as a column-name-to-value dictionary.
 * ValueTool.PraseLocalToClass then turns one dictionary into T, or the array into T[]. Write
 * methods build insert, update or delete scripts from object properties and hand them to
 * BatchExecuteScript. Values set inside quotes go through EscapeSqlValue, except the computed ids
 * of the chapter range, while table and column names go in unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System;
using System.Data;
public static class LocalDataDAO
{

    #region 获取需要的数据

    // 根据ID获得数据
    public static T GetObjectInfoById<T>(object id)
    {
        // T must carry TableAttribute; without it tableInfo is null and reading tableName below
        // throws NullReferenceException.
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Gives {column name, property name} of the first property marked PrimaryKey; a type with
        // none returns default(T) here without querying.
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // The id is escaped and wrapped in single quotes. FirstOrDefault gives null when no row
        // matches, so the method falls through to default(T); when several rows match, only the
        // first is converted.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where {1} = '{2}'", tableInfo.tableName, primaryKey[0], EscapeSqlValue(id)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }

        return default(T);
    }

    // 根据字段获得数据
    public static T GetObjectInfoByFieldName<T>(object filedName, object filedValue)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // The key is only checked here: a type without a PrimaryKey column returns default(T) even
        // though the filter below uses filedName, not the key.
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // filedName is written into the SQL as given and only filedValue is escaped, so filedName
        // must be a plain column name, e.g. ("level", 3) gives where level = '3'.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where {1} = '{2}'", tableInfo.tableName, filedName, EscapeSqlValue(filedValue)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据

        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }

        return default(T);
    }

    // 根据字段获得数据
    public static T[] GetObjectInfosByFieldName<T>(object filedName, object filedValue)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // All matching rows are returned in database order; no rows gives an empty array, which is
        // still passed to the converter.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where {1} = '{2}'", tableInfo.tableName, filedName, EscapeSqlValue(filedValue)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 根据字段获得数据
    public static T[] GetObjectInfosByFieldNames<T>(object filedName1, object filedValue1, object filedName2, object filedValue2)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // Both pairs must match, joined with and; as above, only the two values are escaped.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where {1} = '{2}' and {3} = '{4}'", tableInfo.tableName, filedName1, EscapeSqlValue(filedValue1), filedName2, EscapeSqlValue(filedValue2)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    public static T[] GetStTalkingsByMapIds<T>(object from, object to)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // Selects an inclusive id range in ascending order, e.g. from 3 and to 5 returns rows 3, 4
        // and 5.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where id >= '{1}' and id <= '{2}' order by id asc", tableInfo.tableName, EscapeSqlValue(from), EscapeSqlValue(to)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得当前对应的角色形象
    public static T GetDyRoleByStId<T>(object stId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where st_id = '{1}'", tableInfo.tableName, EscapeSqlValue(stId)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得当前对应的关卡
    public static T[] GetDyMapsByChapterId<T>(object chapterId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Each chapter owns eight consecutive ids: chapter 2 gives 8*2-7 = 9 to 16, and chapter 1
        // gives 1 to 8. The (int) cast needs chapterId to hold a boxed int, else it throws
        // InvalidCastException; this reader does not look up a primary key.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where id >= '{1}' and id <= '{2}' order by id asc", tableInfo.tableName, 8 * (int)chapterId - 7, 8 * (int)chapterId), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得最后一个Map
    public static T GetLastDyMap<T>()
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // Sorting by id descending puts the highest id first, and FirstOrDefault keeps only that
        // row; an empty table yields default(T).
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} order by id desc", tableInfo.tableName), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得当前对应的章节ids
    public static T[] GetStChapterRewardsByChapterId<T>(object chapterId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Returns every row of the chapter in ascending id order; no primary key lookup is made
        // here.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where st_chapterid = '{1}' order by id asc", tableInfo.tableName, EscapeSqlValue(chapterId)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得该角色所有的枪
    public static T[] GetStGunsByRoleId<T>(object roleId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // The column name roleId is passed as a format argument, so the SQL filters on roleId and
        // sorts by ascending id.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where {1} = '{2}' order by id asc", tableInfo.tableName, "roleId", EscapeSqlValue(roleId)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得当前枪支静态Id对应的枪支动态数据
    public static T GetDyGunByStId<T>(object stId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // Matches the stgun_id column, not the primary key; the first matching row wins.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where stgun_id = '{1}'", tableInfo.tableName, EscapeSqlValue(stId)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得最后一把枪
    public static T GetLastDyGun<T>()
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // Same highest-id lookup as GetLastDyMap, run against T's own table.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} order by id desc", tableInfo.tableName), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得装备升级信息
    public static T GetStUpgrade<T>(object equipment, object level)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Looks up one row by both equipment and level, e.g. (5, 2) gives where equipment = '5'
        // and level = '2'; a missing row returns default(T).
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where {1} = '{2}' and {3} = '{4}'", tableInfo.tableName, "equipment", EscapeSqlValue(equipment), "level", EscapeSqlValue(level)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 根据难度获得无尽静态数据
    public static T GetStEndlessByDifficult<T>(object difficult)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // Filters on the difficult column; only the first matching row is converted.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where difficult = '{1}'", tableInfo.tableName, EscapeSqlValue(difficult)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得圣物静态Id对应的占领数据
    public static T GetDyMaterialByStId<T>(object stId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        // Matches st_id, the same query shape as GetDyRoleByStId.
        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where st_id = '{1}'", tableInfo.tableName, EscapeSqlValue(stId)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 获得所有武器的动态数据Id对应武器的动态数据
    public static T[] GetWeaponDyMaterials<T>()
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // The bound 90 is fixed in the SQL and unquoted, so every row with st_id up to and
        // including 90 is returned.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where st_id <= 90", tableInfo.tableName), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得部位静态对应的坐骑
    public static T[] GetStMaterialByPart<T>(object part)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // Returns all rows whose part equals the escaped value, in database order.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where part = '{1}'", tableInfo.tableName, EscapeSqlValue(part)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 获得任务动态ID对应的动态任务
    public static T GetDyMissionByStId<T>(object stId)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return default(T);
        }

        Dictionary<string, object> dic = GetDBData(
            string.Format("select * from {0} where st_id = '{1}'", tableInfo.tableName, EscapeSqlValue(stId)), tableInfo.database).FirstOrDefault();// 转成键值对，键是名字，值是具体数据
        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T>(dic);
        }
        return default(T);
    }

    // 根据类型获得内部商店
    public static T[] GetDyPurchasesByType<T>(object type)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Filters on the type column and sorts by ascending id.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0} where {1} = '{2}' order by id asc", tableInfo.tableName, "type", EscapeSqlValue(type)), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }

    // 根据ID列表获得数据
    public static T[] GetObjectsInfoByIds<T>(string[] ids)
    {
        // Returning early keeps an empty list from producing in (), and callers get null rather
        // than an empty array.
        if (ids == null || ids.Length == 0)
        {
            return null;
        }

        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // ArrayToString with needMark true escapes and quotes each id, e.g. {"1","O'x"} becomes
        // '1','O''x', so the filter reads in ('1','O''x').
        Dictionary<string, object>[] dic = GetDBData(
            string.Format("select * from {0} where {1} in ({2})", tableInfo.tableName, primaryKey[0], ArrayToString(ids, true)), tableInfo.database);

        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dic);
        }

        return null;
    }

    // 根据ID列表获得数据
    public static T[] GetObjectsInfoByFieldName<T>(string[] ids)
    {
        if (ids == null || ids.Length == 0)
        {
            return null;
        }

        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        // Builds the same primary key in-list query as GetObjectsInfoByIds.
        Dictionary<string, object>[] dic = GetDBData(
            string.Format("select * from {0} where {1} in ({2})", tableInfo.tableName, primaryKey[0], ArrayToString(ids, true)), tableInfo.database);

        if (dic != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dic);
        }

        return null;
    }

    // 获得ID列表的数据
    public static E[] GetObjectIds<T, E>()
    {
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return null;
        }

        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        // Selects only the primary key column; GetDBOneColumnValues casts each row's first value
        // to E, so E must match the stored value's type.
        return GetDBOneColumnValues<T, E>(
            string.Format("select {0} from {1}", primaryKey[0], tableInfo.tableName), tableInfo.database);
    }

    // 获得所有Id的信息
    public static T[] GetAllObjects<T>()
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;
        // Reads the whole table with no filter and no primary key requirement.
        Dictionary<string, object>[] dics = GetDBData(
            string.Format("select * from {0}", tableInfo.tableName), tableInfo.database);

        if (dics != null)
        {
            return ValueTool.PraseLocalToClass<T[]>(dics);
        }

        return null;
    }
    #endregion

    #region 更改数据库数据
    // 插入数据
    public static void InsertObjects<T>(T[] objs)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        LocalDataBase dataBase = LocalDataBase.GetDatabase(tableInfo.database);
        // All objects go into one multi-row insert statement, run as a single script.
        dataBase.BatchExecuteScript(GetObjectsInsertSQL<T>(objs));
    }

    // 删除数据
    public static void DeleteObjectsById<T>(T[] objs)
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        LocalDataBase dataBase = LocalDataBase.GetDatabase(tableInfo.database);
        // Rows are removed by primary key value; a type without a PrimaryKey column produces an
        // empty script.
        dataBase.BatchExecuteScript(GetObjectsDeleteSQL<T>(objs));
    }

    // 更改数据
    public static void UpdateObjectsById<T>(T[] objs)          // 根据Id 更改所有数据
    {
        TableAttribute tableInfo = typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute;

        LocalDataBase dataBase = LocalDataBase.GetDatabase(tableInfo.database);
        // One update statement per object, each matched on the primary key, is executed in one
        // batch.
        dataBase.BatchExecuteScript(GetObjectsUpdateSQL<T>(objs));
    }
    #endregion 返回SQL语句
    /// <summary>
    /// 返回对象执行插入的SQL语句
    /// insert into t_chapter (st_Id, name, sceneName, isFinished, isUnLocked) values ('1', '罗德岛阴谋', 'InstantiateScene_01', '1', '1');
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsInsertSQL<T>(T[] objs)
    {
        // Null or empty input gives an empty string, so the trim at the end always has at least
        // one row and comma to cut from.
        if (objs == null)
        {
            return string.Empty;
        }
        if (objs.Length < 1)
        {
            return string.Empty;
        }
        // tableName is a TableName value and is written into the SQL through its string form.
        TableName tableName = (typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute).tableName;
        // The column list leaves out the column named "id", as GetColumnValueForSQL does, e.g.
        // "(a,b)" for columns id, a and b.
        string columns = GetColumnListForSQL<T>();
        StringBuilder builder = new StringBuilder(string.Format("insert into {0}{1} values", tableName, columns));
        foreach (T obj in objs)
        {
            // Each object adds a quoted tuple plus a comma, e.g. two rows give
            // values('1','x'),('2','y'), before the final comma is replaced.
            builder.Append(string.Format("{0},", GetColumnValueForSQL(obj)));
        }
        // 去除最后多余的逗号 加上分号结尾
        return builder.ToString().Substring(0, builder.Length - 1) + ";";
    }

    /// <summary>
    /// 返回对象执行更新的SQL语句 根据Id修改当前Id对应的所有字段
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsUpdateSQL<T>(T[] objs)
    {
        if (objs == null)
        {
            return string.Empty;
        }
        if (objs.Length < 1)
        {
            return string.Empty;
        }
        TableName tableName = (typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute).tableName;
        StringBuilder builder = new StringBuilder();
        // Index 0 is the column used in the where clause; index 1 is the property whose value is
        // read from each object.
        string[] primaryKey = GetPrimaryKeyForSQL<T>();

        if (primaryKey == null)
        {
            return string.Empty;
        }

        foreach (T obj in objs)
        {
            // Each statement ends with its own semicolon so the batch runs them one after another,
            // e.g. update t set id='4',name='a' where id = '4';
            builder.Append(string.Format("update {0} set {1} where {2} = '{3}';",
            tableName, GetUpdateKV(obj), primaryKey[0], EscapeSqlValue(typeof(T).GetProperty(primaryKey[1]).GetValue(obj, null))));
        }
        return builder.ToString();
    }

    /// <summary>
    /// 返回对象执行删除的SQL语句
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static string GetObjectsDeleteSQL<T>(T[] objs)
    {
        if (objs == null)
        {
            return string.Empty;
        }
        if (objs.Length < 1)
        {
            return string.Empty;
        }
        TableName tableName = (typeof(T).GetCustomAttribute(typeof(TableAttribute)) as TableAttribute).tableName;
        string[] primaryKey = GetPrimaryKeyForSQL<T>();
        if (primaryKey == null)
        {
            return string.Empty;
        }
        // Each key value is escaped and quoted here, then joined without further marks, e.g. keys
        // 1 and 2 give delete from t where id in ('1','2');
        return string.Format("delete from {0} where {1} in ({2});", tableName, primaryKey[0],
            ArrayToString(objs.Select(obj => string.Format("'{0}'", EscapeSqlValue(typeof(T).GetProperty(primaryKey[1]).GetValue(obj, null)))).ToArray()));
    }

    #region 一些处理数据的方法
    /// <summary>
    /// 执行SQL语句并把结果转为数据实体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sql"></param>
    /// <returns></returns>
    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName)
    {
        // The query text is echoed to the console before it runs.
        Console.WriteLine(sql);
        // Takes the first entry of each row dictionary, which for a one-column select is that
        // column; the (E) cast throws InvalidCastException when the stored value is not of type E.
        return LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql).Rows.Select(row => (E)row.FirstOrDefault().Value).ToArray();
    }

    /// <summary>
    /// 附加导入数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sql"></param>
    /// <param name="dbName"></param>
    /// <param name="attchDb"></param>
    /// <param name="DbNickName"></param>
    /// <returns></returns>
    public static E[] GetDBOneColumnValues<T, E>(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        // Same as above, but ExecuteQuery also receives attchDb's database name and the alias
        // DbNickName; nothing is echoed here.
        return LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, LocalDataBase.GetDatabaseName(attchDb).ToString(), DbNickName).Rows.Select(row => (E)row.FirstOrDefault().Value).ToArray();
    }

    /// <summary>
    /// 执行同转为数组字典
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName)
    {
        // Each row already is a column-name-to-value dictionary; the Select copies the references
        // into an array, which is empty when no row matches.
        return LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql).Rows.Select(row => row).ToArray();
    }

    public static Dictionary<string, object>[] GetDBData(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        // Attach overload: passes attchDb's database name and DbNickName through to ExecuteQuery
        // along with the SQL.
        return LocalDataBase.GetDatabase(dbName).ExecuteQuery(sql, LocalDataBase.GetDatabaseName(attchDb).ToString(), DbNickName).Rows.Select(row => row).ToArray();
    }

    /// <summary>
    /// 执行SQL语句并把结果转为数据实体
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName)
    {
        Dictionary<string, object>[] result = GetDBData(sql, dbName);
        // An empty result gives null; otherwise only the first row is returned and the rest are
        // ignored.
        return result.Length == 0 ? null : result[0];
    }

    /// <summary>
    /// 执行SQL语句并把结果转为数据实体；附加导入其他数据库
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public static Dictionary<string, object> GetDBOneData(string sql, DataBaseName dbName, DataBaseName attchDb, string DbNickName)
    {
        Dictionary<string, object>[] result = GetDBData(sql, dbName, attchDb, DbNickName);
        return result.Length == 0 ? null : result[0];
    }

    /// <summary>
    /// 执行批量SQL语句，一般都是删除和修改语句
    /// </summary>
    /// <param name="sql"></param>
    public static void ExecuteScripts(string sql, DataBaseName dbName)
    {
        LocalDataBase db = LocalDataBase.GetDatabase(dbName);
        // The whole string, which may hold several semicolon-separated statements, goes to
        // BatchExecuteScript at once.
        db.BatchExecuteScript(sql);
    }

    /// <summary>
    /// 获得 insert中的所有列名
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private static string GetColumnListForSQL<T>()
    {
        // Column order follows GetProperties, the same order GetColumnValueForSQL uses, and "id"
        // is skipped as there, which keeps names and values aligned.
        string[] attrs = typeof(T).GetProperties().Select(prop => (ColumnAttribute)prop.GetCustomAttribute(typeof(ColumnAttribute), false)).Where(attr => attr != null && !attr.columnName.Equals("id")).
            Select(attr => attr.columnName).ToArray();
        return string.Format("({0})", ArrayToString(attrs, false));
    }

    // 获得主键属性的列名 SQL语句 根据类的数据定义来执行语句 0：表主键 1：类主键
    public static string[] GetPrimaryKeyForSQL<T>()
    {
        // Properties are scanned in GetProperties order, and the first one whose ColumnAttribute
        // has PrimaryKey set wins; later marked ones are ignored.
        PropertyInfo[] propertyInfos = typeof(T).GetProperties();
        ColumnAttribute attr = null;
        foreach (PropertyInfo prop in propertyInfos)
        {
            attr = (ColumnAttribute)prop.GetCustomAttribute(typeof(ColumnAttribute), false);
            if (attr != null && attr.PrimaryKey)
            {
                // Index 0 is the table column name used in SQL; index 1 is the C# property name
                // used for reflection reads.
                return new string[] { attr.columnName, prop.Name };
            }
        }

        // Null here makes each caller that checks it return null, default(T) or an empty script.
        return null;
    }

    /// <summary>
    /// 获得 insert中的所有列的值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private static string GetColumnValueForSQL<T>(T obj)
    {
        PropertyInfo[] propertyInfos = typeof(T).GetProperties();
        List<string> values = new List<string>();
        ColumnAttribute attr = null;
        foreach (PropertyInfo prop in propertyInfos)
        {
            attr = (ColumnAttribute)prop.GetCustomAttribute(typeof(ColumnAttribute), false);
            // Properties without ColumnAttribute are left out, and the column named id is skipped
            // to match GetColumnListForSQL; the comparison is exact and case-sensitive, so a
            // column named Id would be included.
            if (attr != null && !attr.columnName.Equals("id"))
            {
                // Each value is escaped and quoted, and a null property becomes '' because
                // EscapeSqlValue maps null to an empty string.
                values.Add(string.Format("'{0}'", EscapeSqlValue(prop.GetValue(obj, null))));
            }
        }
        // Yields a tuple such as ('x','1'); ArrayToString adds no quotes here, as the values are
        // already quoted.
        return string.Format("({0})", ArrayToString(values.ToArray(), false));
    }

    /// <summary>
    /// 获得 update中的所有列及对应的值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private static string GetUpdateKV<T>(T obj)
    {
        PropertyInfo[] propertyInfos = typeof(T).GetProperties();
        List<string> values = new List<string>();
        ColumnAttribute attr = null;
        foreach (PropertyInfo prop in propertyInfos)
        {
            attr = (ColumnAttribute)prop.GetCustomAttribute(typeof(ColumnAttribute), false);
            // Unlike insert, every ColumnAttribute property is listed, including id, so the key
            // column is also written with its current value.
            if (attr != null)
            {
                // Builds pairs like name='O''x', which are joined by commas into the set clause.
                values.Add(string.Format("{0}='{1}'", attr.columnName, EscapeSqlValue(prop.GetValue(obj, null))));
            }
        }
        return string.Format("{0}", ArrayToString(values.ToArray(), false));
    }


    /// <summary>
    /// 字符串数组转换为字符，用分割符
    /// </summary>
    /// <param name="arrs"></param>
    /// <param name="needMark">true,每个单元前后有单引号,false,没有单引号</param>
    /// <param name="splite"></param>
    /// <returns></returns>
    private static string ArrayToString(Array arrs, bool needMark = false, string splite = ",")
    {
        // Null or empty input gives an empty string; for ids this would yield in (), which callers
        // avoid by checking first.
        if (arrs == null)
        {
            return string.Empty;
        }
        if (arrs.Length < 1)
        {
            return string.Empty;
        }
        StringBuilder builder = new StringBuilder();
        foreach (object arr in arrs)
        {
            // Each element gets optional single quotes plus the separator, and quoting also
            // escapes, e.g. needMark true on {1,2} builds '1','2',.
            builder.Append(string.Format("{0}{1}{0}{2}", needMark ? "'" : string.Empty, needMark ? EscapeSqlValue(arr) : arr, splite));
        }
        // Drops the last character, which is the trailing separator when it is the default
        // one-character comma.
        return builder.ToString().Substring(0, builder.Length - 1);
    }

    // 单引号内的值转义
    private static string EscapeSqlValue(object value)
    {
        // Null becomes an empty string and each single quote is doubled, e.g. it's becomes it''s,
        // so a quote inside the value stays part of the quoted SQL string.
        return value == null ? string.Empty : value.ToString().Replace("'", "''");
    }
    #endregion
}
