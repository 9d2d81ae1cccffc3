/*
 * Builds a SQL Server connection string from the ClVariable server, database, user and password
 * settings. It then opens a connection and keeps it in the connection property, where callers use
 * it and later close it.
 */
using System;
using System.Data.SqlClient;

namespace ElectroNotify.Global
{
    class clsConn
    {

        private SqlConnection _connection;
        public SqlConnection connection
        {
            set
            {
                _connection = value;
            }
            get
            {
                return _connection;
            }
        }

        public void OpenConnection()
        {
            // Multiple active result sets are enabled and the connect timeout is 90 seconds. Any
            // failure to open propagates to the caller.
            string connectionString = "Data Source=" + ClVariable.RemoteDBServer + "; Initial Catalog=" + ClVariable.RemoteDBName + "; user id=" + ClVariable.RemoteDBuser + ";password=" + ClVariable.RemoteDBPass + "; MultipleActiveResultSets=True;Connection Timeout=90";

            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// OpenConnection must have run first, since connection stays null until then.
        /// </summary>
        public void CloseConnection()
        {
            connection.Close();
        }
    }
}
