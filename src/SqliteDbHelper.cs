using Mono.Data.Sqlite;

/// <summary>
/// Opens a SQLite file by name, from the copy that Tools.ObtainLoadPath makes of the APK's asset.
/// </summary>
public class SqliteDbHelper
{
    protected SqliteConnection mConnection;

    public SqliteDbHelper(string dbName)
    {
        mConnection = new SqliteConnection("Data Source=" + Tools.ObtainLoadPath(dbName));
        mConnection.Open();
    }

    public SqliteDataReader ExecuteQuery(string sql)
    {
        var command = mConnection.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteReader();
    }
}
