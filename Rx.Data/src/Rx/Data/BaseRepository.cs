/*
 * Gives each repository one SQL Server connection built from the DefaultConnection string in
 * configuration; subclasses run queries on it and Dispose closes it.
 */
using System;
using System.Data;
using Microsoft.Extensions.Configuration;
namespace Rx.Data
{
    public class BaseRepository : IDisposable
    {
        private readonly IConfiguration configuration;
        protected IDbConnection con;
        public BaseRepository(IConfiguration config)
        {
            configuration = config;
            string defaltConnection = configuration.GetValue<string>("ConnectionStrings:DefaultConnection");
            // The connection is created closed and not opened here, so Dapper opens it per query.
            con = new System.Data.SqlClient.SqlConnection(defaltConnection);
        }

        public void Dispose()
        {
            this.con.Close();
        }
    }
}
