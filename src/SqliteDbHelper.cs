using System.Data;
using Mono.Data.Sqlite;

/// <summary>
/// Opens a SQLite file by name, from the copy that Tools.ObtainLoadPath makes of the APK's asset.
/// Closing a query's reader closes the connection too.
/// </summary>
public class SqliteDbHelper
{
    protected SqliteConnection mConnection;

    public SqliteDbHelper(string dbName)
    {
        // A missing copy fails here, so no empty file takes its place.
        mConnection = new SqliteConnection("Data Source=" + Tools.ObtainLoadPath(dbName) + ";FailIfMissing=True");
        mConnection.Open();
    }

    public SqliteDataReader ExecuteQuery(string sql)
    {
        var command = mConnection.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteReader(CommandBehavior.CloseConnection);
    }
}
