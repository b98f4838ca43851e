// Replacement for the outside SQLite wrapper class the scripts call (SqliteDatabase, used by DataAccess.cs), handing
// the work to Microsoft.Data.Sqlite. The database is kept as SQL text in Assets/StreamingAssets/<name>.sql, found from
// the working directory upwards. The first open of a name builds it into an in-memory SQLite database that stays open
// for the rest of the process. ExecuteQuery returns DataAccess's DataTable, with columns named as the query returns
// them and values boxed as the callers unbox them: INTEGER as Int32, REAL as double, TEXT as string, NULL as null.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
    static readonly Dictionary<string, SqliteConnection> _databases = new Dictionary<string, SqliteConnection>();

    private SqliteConnection _connection;

    public SqliteDatabase(string dbName)
    {
        lock (_databases)
        {
            if (!_databases.TryGetValue(dbName, out _connection))
            {
                SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(FindSqlFile(dbName));
                    command.ExecuteNonQuery();
                }
                _databases.Add(dbName, connection);
                _connection = connection;
            }
        }
    }

    public DataTable ExecuteQuery(string query)
    {
        DataTable dataTable = new DataTable();
        // One connection is shared by every instance of a name, and a connection is not thread-safe.
        lock (_connection)
        {
            using (SqliteCommand command = _connection.CreateCommand())
            {
                command.CommandText = query;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        dataTable.Columns.Add(reader.GetName(i));

                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // GetValue gives each value by its storage class: long, double, string, byte[] or DBNull.
                            object value = reader.GetValue(i);
                            if (value is long)
                                value = Convert.ToInt32((long)value);
                            else if (value is DBNull)
                                value = null;
                            values[i] = value;
                        }
                        dataTable.AddRow(values);
                    }
                }
            }
        }
        return dataTable;
    }

    private static string FindSqlFile(string dbName)
    {
        for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
        {
            string path = Path.Combine(dir.FullName, "Assets", "StreamingAssets", dbName + ".sql");
            if (File.Exists(path))
                return path;
        }
        throw new FileNotFoundException("Assets/StreamingAssets/" + dbName + ".sql not found from " + Directory.GetCurrentDirectory() + " upwards");
    }
}
