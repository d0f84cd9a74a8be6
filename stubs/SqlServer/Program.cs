// SQL Server stand-in: SQL Server cannot be had on this machine, so this small TDS listener takes
// its place for System.Data.SqlClient. It answers the login and hands each stored-procedure call
// ([Schema].[Name] with @X parameters) on to the PostgreSQL function schema.name(p_x => value),
// sending the rows back as a SQL Server result. No SQL batches, transactions or TLS.
//
// Usage: SqlServer <port> <PostgreSQL connection string>
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var port = int.Parse(args[0]);
            using var postgres = NpgsqlDataSource.Create(args[1]);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => new Session(client, postgres).Run());
            }
        }
    }
}
