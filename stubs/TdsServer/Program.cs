// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: options, the listener (one thread per client connection) and the PostgreSQL data sources.
//
//   dotnet TdsServer.dll [--port 14330] [--pg-host 127.0.0.1] [--pg-port 54320] [--pg-user postgres]
//                        [--pg-password x] [--database quadavan] [--log-sql]
//   dotnet TdsServer.dll --rewrite < batch.sql     prints the PostgreSQL statements a T-SQL batch becomes
// Environment variables TDS_PORT, TDS_PG_HOST, TDS_PG_PORT, TDS_PG_USER, TDS_PG_PASSWORD, TDS_DATABASE and
// TDS_LOG_SQL=1 do the same. Without --database the database named by the client's login (Initial Catalog,
// lower-cased) is used.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Npgsql;

namespace TdsServer
{
    public sealed class Options
    {
        public int Port = 14330;
        public string PgHost = "127.0.0.1";
        public int PgPort = 54320;
        public string PgUser = "postgres";
        public string PgPassword = "";
        public string Database;     // null: the login's database
        public bool LogSql;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            string Env(string n) => Environment.GetEnvironmentVariable(n);
            if (int.TryParse(Env("TDS_PORT"), out int p)) o.Port = p;
            if (!string.IsNullOrEmpty(Env("TDS_PG_HOST"))) o.PgHost = Env("TDS_PG_HOST");
            if (int.TryParse(Env("TDS_PG_PORT"), out int pp)) o.PgPort = pp;
            if (!string.IsNullOrEmpty(Env("TDS_PG_USER"))) o.PgUser = Env("TDS_PG_USER");
            if (Env("TDS_PG_PASSWORD") != null) o.PgPassword = Env("TDS_PG_PASSWORD");
            if (!string.IsNullOrEmpty(Env("TDS_DATABASE"))) o.Database = Env("TDS_DATABASE");
            o.LogSql = Env("TDS_LOG_SQL") == "1";
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--port": o.Port = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--pg-host": o.PgHost = Next(); break;
                    case "--pg-port": o.PgPort = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--pg-user": o.PgUser = Next(); break;
                    case "--pg-password": o.PgPassword = Next(); break;
                    case "--database": o.Database = Next(); break;
                    case "--log-sql": o.LogSql = true; break;
                    default:
                        if (int.TryParse(args[i], out int port)) o.Port = port;
                        else throw new ArgumentException("unknown argument " + args[i]);
                        break;
                }
            }
            return o;
        }
    }

    public static class Log
    {
        static readonly object Gate = new object();

        public static void Write(string text)
        {
            lock (Gate)
            {
                Console.Out.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + text);
                Console.Out.Flush();
            }
        }
    }

    public static class Program
    {
        static readonly ConcurrentDictionary<string, NpgsqlDataSource> Sources = new ConcurrentDictionary<string, NpgsqlDataSource>();
        public static Options Opt;

        /// <summary>One data source per database (it keeps the type information); connections are not pooled.</summary>
        public static NpgsqlDataSource Source(string database) => Sources.GetOrAdd(database, db =>
        {
            var csb = new NpgsqlConnectionStringBuilder
            {
                Host = Opt.PgHost,
                Port = Opt.PgPort,
                Username = Opt.PgUser,
                Password = string.IsNullOrEmpty(Opt.PgPassword) ? null : Opt.PgPassword,
                Database = db,
                Pooling = false,
                Timeout = 15,
                CommandTimeout = 0,
                SslMode = SslMode.Disable,
                ApplicationName = "tds-standin",
                IncludeErrorDetail = true,
                Enlist = false,
            };
            var b = new NpgsqlDataSourceBuilder(csb.ConnectionString);
            return b.Build();
        });

        /// <summary>--rewrite: T-SQL on stdin, one rewritten PostgreSQL statement per line on stdout.</summary>
        static int RewriteOnly()
        {
            string sql = Console.In.ReadToEnd();
            try
            {
                var toks = SqlLexer.Tokenize(sql);
                var ctx = new RewriteContext { DeclaredParams = new HashSet<string>() };
                foreach (var t in toks)
                    if (t.Kind == TokKind.Param) ctx.DeclaredParams.Add(t.Text.ToLowerInvariant());
                foreach (var part in SqlRewriter.Split(toks))
                {
                    var st = SqlRewriter.Rewrite(part, ctx);
                    Console.WriteLine(st.Kind == StmtKind.Query ? st.Sql : "-- " + st.Kind + (st.Name != null ? " " + st.Name : ""));
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "--rewrite") return RewriteOnly();
            try { Opt = Options.Parse(args); }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, Opt.Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start(256);
            Log.Write("SQL Server stand-in listening on 127.0.0.1:" + Opt.Port + ", PostgreSQL " + Opt.PgHost + ":" + Opt.PgPort +
                      (Opt.Database != null ? ", database " + Opt.Database : ", database from the login"));
            int next = 0;
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException e)
                {
                    Log.Write("accept failed: " + e.Message);
                    Thread.Sleep(100);
                    continue;
                }
                int id = Interlocked.Increment(ref next);
                var t = new Thread(() => new TdsSession(client, id).Run()) { IsBackground = true, Name = "tds-" + id };
                t.Start();
            }
        }
    }
}
