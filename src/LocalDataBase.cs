/*
 * Wraps one SQLite database file per DataBaseName. GetDatabase builds the file's path and, when no
 * file exists yet, runs the matching script to create it. Each query or script call opens its own
 * unpooled connection through Open and disposes it before returning, so no connection is kept
 * between calls. ExecuteQuery reads every result row into a dictionary keyed by column name, and
 * can first attach a second database file under a chosen schema name.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// One local SQLite database in persistentDataPath, made on first use from the SQL text of the same
/// name in StreamingAssets.
/// </summary>
public class LocalDataBase
{
    public class DataTable
    {
        public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
    }

    private string path;

    public static LocalDataBase GetDatabase(DataBaseName dataBaseName)
    {
        LocalDataBase dataBase = new LocalDataBase();
        dataBase.path = GetDatabaseName(dataBaseName);
        if (!File.Exists(dataBase.path))
        {
            // Opening the connection creates the empty file, so the script builds the schema into
            // it; later calls find the file and skip this step.
            dataBase.BatchExecuteScript(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, dataBaseName + ".sql")));
        }
        return dataBase;
    }

    // The full path of the database file, which is also what attach takes.
    public static string GetDatabaseName(DataBaseName dataBaseName)
    {
        return Path.Combine(Application.persistentDataPath, dataBaseName + ".db");
    }

    public DataTable ExecuteQuery(string sql)
    {
        return ExecuteQuery(sql, null, null);
    }

    public DataTable ExecuteQuery(string sql, string attachDb, string nickName)
    {
        DataTable table = new DataTable();
        using (SqliteConnection connection = Open())
        {
            if (attachDb != null)
            {
                using (SqliteCommand attach = connection.CreateCommand())
                {
                    // The file path can be a parameter but a schema name cannot, so nickName is
                    // quoted with its inner quotes doubled, e.g. my"db becomes "my""db"; nickName
                    // must not be null whenever attachDb is given.
                    attach.CommandText = "attach database $file as \"" + nickName.Replace("\"", "\"\"") + "\"";
                    attach.Parameters.AddWithValue("$file", attachDb);
                    attach.ExecuteNonQuery();
                }
            }
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // SQL NULL is stored as a C# null rather than DBNull; if two columns
                            // share a name, the later one's value wins.
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        table.Rows.Add(row);
                    }
                }
            }
        }
        return table;
    }

    // The whole script runs in one transaction.
    public void BatchExecuteScript(string script)
    {
        if (string.IsNullOrEmpty(script))
        {
            return;
        }
        using (SqliteConnection connection = Open())
        using (SqliteTransaction transaction = connection.BeginTransaction())
        using (SqliteCommand command = connection.CreateCommand())
        {
            command.Transaction = transaction;
            command.CommandText = script;
            command.ExecuteNonQuery();
            transaction.Commit();
        }
    }

    private SqliteConnection Open()
    {
        // With pooling off, disposing the connection closes the file handle itself.
        SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        connection.Open();
        return connection;
    }
}
