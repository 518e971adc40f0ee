using Npgsql;

// The database of the README (role and database obvezo), reached as the service reaches it.
static class Database
{
    // Runs the SQL and returns the first value of its result, if any.
    public static object Execute(string sql)
    {
        using (var connection = new NpgsqlConnection("Host=localhost;Username=obvezo;Password=YOUR_PASSWORD;Database=obvezo"))
        using (var command = new NpgsqlCommand(sql, connection))
        {
            connection.Open();
            return command.ExecuteScalar();
        }
    }
}
