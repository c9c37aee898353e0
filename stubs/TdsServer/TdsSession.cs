// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: one client connection: PRELOGIN, LOGIN7, SQL batches, RPC (sp_executesql), transaction-manager requests,
// each on its own Npgsql connection. With MARS (SmpMux.cs) the requests of all the connection's sessions come here and
// share this state; one runs at a time (gate), and its reply is built in memory before it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace TdsServer
{
    public sealed class TdsSession
    {
        readonly TcpClient client;
        readonly int id;
        TdsStream io;
        NpgsqlConnection pg;
        string loginDatabase = "";
        bool mars;                                              // MARS agreed in PRELOGIN: SMP after the login
        readonly object gate = new object();                    // one request at a time over all MARS sessions
        List<byte[]> replies;                                   // the reply messages of the request being run

        // transaction state
        bool inTx;
        int tranCount;                                          // @@TRANCOUNT: nested BEGIN TRAN in a batch
        long txDescriptor;
        long txCount;
        bool stmtSavepoint;                                     // savepoint tds_stmt is set inside the transaction
        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bool tempTables;

        public TdsSession(TcpClient client, int id)
        {
            this.client = client;
            this.id = id;
        }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                io = new TdsStream(client.GetStream()) { Spid = (ushort)(50 + id % 30000) };
                while (io.ReadMessage(out byte type, out byte status, out byte[] payload))
                {
                    switch (type)
                    {
                        case Tds.PktPrelogin:
                            Prelogin(payload);
                            break;
                        case Tds.PktLogin7:
                            if (!Login(payload)) return;
                            if (mars)
                            {
                                // from here on every packet is an SMP packet
                                new SmpConnection(this, client.GetStream(), id, io.PacketSize, io.Spid).Run();
                                return;
                            }
                            break;
                        default:
                            if (!Handle(io, type, status, payload)) return;
                            break;
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Log.Write("#" + id + " session failed: " + e);
            }
            finally
            {
                lock (gate)
                {
                    try { pg?.Dispose(); } catch (Exception) { }
                }
                try { client.Dispose(); } catch (Exception) { }
            }
        }

        /// <summary>One request message from the connection (no MARS) or from one MARS session. False: close the connection.</summary>
        public bool Handle(ITdsChannel ch, byte type, byte status, byte[] payload)
        {
            switch (type)
            {
                case Tds.PktSqlBatch:
                case Tds.PktRpc:
                case Tds.PktTransMgr:
                    {
                        var outbox = new List<byte[]>();
                        lock (gate)
                        {
                            // the whole request runs here, its PostgreSQL results read to the end; the reply is sent
                            // after the gate is left, so that a session whose client does not read yet blocks no other
                            if (pg == null) return false;
                            replies = outbox;
                            try
                            {
                                Reset(status);
                                if (type == Tds.PktSqlBatch) Batch(payload);
                                else if (type == Tds.PktRpc) Rpc(payload);
                                else TransMgr(payload);
                            }
                            finally { replies = null; }
                        }
                        foreach (var r in outbox) ch.Send(Tds.PktReply, r);
                        return true;
                    }
                case Tds.PktAttention:
                    {
                        // requests run to their end before the next message is read: acknowledge the cancel
                        if (Program.Opt.LogSql) Log.Write("#" + id + " attention");
                        var o = new TdsOut();
                        o.Done(Tds.TokDone, Tds.DoneAttn, 0, 0);
                        ch.Send(Tds.PktReply, o.ToArray());
                        return true;
                    }
                case Tds.PktPrelogin:
                case Tds.PktLogin7:
                    Log.Write("#" + id + " PRELOGIN/LOGIN7 after the login; closing");
                    return false;
                default:
                    Log.Write("#" + id + " unsupported TDS packet type 0x" + type.ToString("X2") + "; closing");
                    return false;
            }
        }

        /// <summary>A reply message of the request being run (sent when the request is done).</summary>
        void Reply(TdsOut o) => replies.Add(o.ToArray());

        // ------------------------------------------------------------------ login

        void Prelogin(byte[] payload)
        {
            // the client's MARS option (token 4) is answered in kind: MARS on when it asks for it
            mars = false;
            for (int i = 0; i + 4 < payload.Length && payload[i] != 0xFF; i += 5)
            {
                int off = (payload[i + 1] << 8) | payload[i + 2], len = (payload[i + 3] << 8) | payload[i + 4];
                if (payload[i] == 0x04 && len >= 1 && off < payload.Length) mars = payload[off] == 1;
            }
            // options: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID (empty), MARS, terminator
            var opts = new (byte token, byte[] data)[]
            {
                (0x00, new byte[] { 0x0B, 0x00, 0x08, 0x34, 0x00, 0x00 }),
                (0x01, new byte[] { 0x02 }),
                (0x02, new byte[] { 0x00 }),
                (0x03, new byte[0]),
                (0x04, new byte[] { (byte)(mars ? 1 : 0) }),
            };
            var o = new TdsOut();
            int offset = opts.Length * 5 + 1;
            foreach (var (token, data) in opts)
            {
                o.Byte(token);
                o.UShortBE(offset);
                o.UShortBE(data.Length);
                offset += data.Length;
            }
            o.Byte(0xFF);
            foreach (var (_, data) in opts) o.Bytes(data);
            io.Send(Tds.PktReply, o.ToArray());
        }

        bool Login(byte[] payload)
        {
            int packetSize = BitConverter.ToInt32(payload, 8);
            string Field(int at)
            {
                int off = BitConverter.ToUInt16(payload, at), len = BitConverter.ToUInt16(payload, at + 2);
                return len == 0 || off + len * 2 > payload.Length ? "" : Encoding.Unicode.GetString(payload, off, len * 2);
            }
            string user = Field(40);
            string app = Field(48);
            loginDatabase = Field(68);
            string pgDb = Program.Opt.Database ?? (loginDatabase.Length > 0 ? loginDatabase.ToLowerInvariant() : "postgres");
            var o = new TdsOut();
            try
            {
                pg = Program.Source(pgDb).OpenConnection();
            }
            catch (Exception e)
            {
                Log.Write("#" + id + " login to PostgreSQL database " + pgDb + " failed: " + e.Message);
                o.Error(4060, "Cannot open database \"" + (loginDatabase.Length > 0 ? loginDatabase : pgDb) + "\" requested by the login. The login failed. (" + e.Message + ")", 11);
                o.Error(18456, "Login failed for user '" + user + "'.", 14);
                o.Done(Tds.TokDone, Tds.DoneError, 0, 0);
                io.Send(Tds.PktReply, o.ToArray());
                return false;
            }
            string dbName = loginDatabase.Length > 0 ? loginDatabase : pgDb;
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            o.EnvChangeStrings(1, dbName, "master");
            o.Info(5701, "Changed database context to '" + dbName + "'.");
            o.EnvChangeBytes(7, Tds.Collation, null);
            o.EnvChangeStrings(2, "us_english", "");
            o.LoginAck();
            o.EnvChangeStrings(4, packetSize.ToString(), "4096");
            o.Done(Tds.TokDone, Tds.DoneFinal, 0, 0);
            io.Send(Tds.PktReply, o.ToArray());
            io.PacketSize = packetSize;
            if (Program.Opt.LogSql) Log.Write("#" + id + " login " + user + " (" + app + ") database " + dbName + " → " + pgDb + (mars ? ", MARS" : ""));
            return true;
        }

        // ------------------------------------------------------------------ session state

        void Reset(byte status)
        {
            if ((status & Tds.StatusResetConnection) != 0)
            {
                if (inTx)
                {
                    Exec("ROLLBACK");
                    EndTx();
                }
                DropTemp();
            }
            else if ((status & Tds.StatusResetConnectionSkipTran) != 0)
            {
                if (!inTx) DropTemp();
            }
        }

        void DropTemp()
        {
            if (!tempTables) return;
            try { Exec("DISCARD TEMP"); } catch (Exception) { }
            tempTables = false;
        }

        void Exec(string sql)
        {
            using var cmd = new NpgsqlCommand(sql, pg);
            cmd.ExecuteNonQuery();
        }

        byte[] Descriptor() => BitConverter.GetBytes(txDescriptor);

        void BeginTx(TdsOut o, int isolation)
        {
            if (inTx)
            {
                // nested BEGIN TRAN: SQL Server only counts it (@@TRANCOUNT); no new transaction, no ENVCHANGE
                tranCount++;
                return;
            }
            Exec(isolation == 5 ? "BEGIN ISOLATION LEVEL REPEATABLE READ" : "BEGIN ISOLATION LEVEL READ COMMITTED");
            inTx = true;
            tranCount = 1;
            txDescriptor = ((long)id << 32) | (++txCount & 0xFFFFFFFF);
            stmtSavepoint = false;
            savepoints.Clear();
            o.EnvChangeBytes(8, Descriptor(), null);
        }

        void EndTx()
        {
            inTx = false;
            tranCount = 0;
            stmtSavepoint = false;
            savepoints.Clear();
        }

        void CommitTx(TdsOut o)
        {
            var old = Descriptor();
            Exec("COMMIT");
            EndTx();
            o.EnvChangeBytes(9, null, old);
        }

        void RollbackTx(TdsOut o)
        {
            var old = Descriptor();
            Exec("ROLLBACK");
            EndTx();
            o.EnvChangeBytes(10, null, old);
        }

        void Savepoint(string name)
        {
            if (stmtSavepoint)
            {
                Exec("RELEASE SAVEPOINT tds_stmt");
                stmtSavepoint = false;
            }
            Exec("SAVEPOINT " + SqlRewriter.QuoteIdent(name));
            savepoints.Add(name);
        }

        void RollbackToSavepoint(string name)
        {
            Exec("ROLLBACK TO SAVEPOINT " + SqlRewriter.QuoteIdent(name));
            stmtSavepoint = false;      // tds_stmt, set after the user's savepoint, is gone with it
        }

        // ------------------------------------------------------------------ transaction manager requests

        void TransMgr(byte[] payload)
        {
            var r = new TdsIn(payload);
            r.AllHeaders();
            int type = r.UShort();
            var o = new TdsOut();
            try
            {
                switch (type)
                {
                    case 5:     // TM_BEGIN_XACT
                        {
                            int iso = r.Byte();
                            r.BVarChar();
                            BeginTx(o, iso);
                            break;
                        }
                    case 7:     // TM_COMMIT_XACT
                    case 8:     // TM_ROLLBACK_XACT
                        {
                            string name = r.BVarChar();
                            int flags = r.Remaining > 0 ? r.Byte() : 0;
                            if (type == 8 && name.Length > 0 && savepoints.Contains(name))
                            {
                                RollbackToSavepoint(name);
                                break;
                            }
                            if (!inTx)
                            {
                                o.Error(type == 7 ? 3902 : 3903, type == 7
                                    ? "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."
                                    : "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                                o.Done(Tds.TokDone, Tds.DoneError, 0, 0);
                                Reply(o);
                                return;
                            }
                            if (type == 7) CommitTx(o); else RollbackTx(o);
                            if ((flags & 1) != 0)
                            {
                                int iso = r.Remaining > 0 ? r.Byte() : 2;
                                if (r.Remaining > 0) r.BVarChar();
                                BeginTx(o, iso);
                            }
                            break;
                        }
                    case 9:     // TM_SAVE_XACT
                        {
                            string name = r.BVarChar();
                            if (!inTx) throw new SqlRewriteException("Cannot use SAVE TRANSACTION within a transaction that does not exist.", 628);
                            Savepoint(name);
                            break;
                        }
                    default:    // GET_DTC_ADDRESS, PROPAGATE, PROMOTE
                        o.Error(8501, "MSDTC is not available: the SQL Server stand-in has no distributed transactions (request " + type + ").");
                        o.Done(Tds.TokDone, Tds.DoneError, 0, 0);
                        Reply(o);
                        return;
                }
                o.Done(Tds.TokDone, Tds.DoneFinal, 0, 0);
            }
            catch (Exception e)
            {
                o = new TdsOut();
                WriteError(o, e, null);
                o.Done(Tds.TokDone, Tds.DoneError, 0, 0);
            }
            Reply(o);
        }

        // ------------------------------------------------------------------ SQL batch

        void Batch(byte[] payload)
        {
            var r = new TdsIn(payload);
            r.AllHeaders();
            string sql = Encoding.Unicode.GetString(payload, r.Pos, payload.Length - r.Pos);
            var o = new TdsOut();
            RunStatements(o, sql, null, inProc: false);
            Reply(o);
        }

        // ------------------------------------------------------------------ RPC

        sealed class RpcCall
        {
            public int ProcId = -1;
            public string ProcName;
            public List<RpcParam> Params = new List<RpcParam>();
        }

        void Rpc(byte[] payload)
        {
            var o = new TdsOut();
            var calls = new List<RpcCall>();
            try
            {
                var r = new TdsIn(payload);
                r.AllHeaders();
                while (r.Remaining > 0)
                {
                    var call = new RpcCall();
                    int nameLen = r.UShort();
                    if (nameLen == 0xFFFF) call.ProcId = r.UShort();
                    else call.ProcName = r.Ucs2(nameLen);
                    r.UShort();     // option flags
                    while (r.Remaining > 0)
                    {
                        byte next = r.Buf[r.Pos];
                        if (next == 0x80 || next == 0xFF) { r.Pos++; break; }
                        call.Params.Add(TdsParams.Read(r));
                    }
                    calls.Add(call);
                }
            }
            catch (Exception e)
            {
                WriteError(o, e, null);
                o.Done(Tds.TokDone, Tds.DoneError, 0, 0);
                Reply(o);
                return;
            }

            for (int k = 0; k < calls.Count; k++)
            {
                var call = calls[k];
                bool more = k < calls.Count - 1;
                bool ok;
                string proc = call.ProcName == null ? null : call.ProcName.Trim().ToLowerInvariant();
                if (proc != null)
                {
                    proc = proc.Replace("[", "").Replace("]", "");
                    if (proc.StartsWith("sys.")) proc = proc.Substring(4);
                    if (proc.StartsWith("dbo.")) proc = proc.Substring(4);
                }
                if (call.ProcId == 10 || proc == "sp_executesql")
                {
                    if (call.Params.Count == 0 || !(call.Params[0].Value is string stmt))
                    {
                        o.Error(8144, "Procedure sp_executesql expects parameter '@statement'.");
                        ok = false;
                    }
                    else
                    {
                        var named = new Dictionary<string, RpcParam>();
                        var declared = call.Params.Count > 1 && call.Params[1].Value is string d ? DeclaredNames(d) : new List<string>();
                        for (int i = 2; i < call.Params.Count; i++)
                        {
                            var p = call.Params[i];
                            string name = p.Name.Length > 0 ? p.Name : (i - 2 < declared.Count ? declared[i - 2] : "@p" + (i - 2));
                            if (!name.StartsWith("@")) name = "@" + name;
                            named[name] = p;
                        }
                        ok = RunStatements(o, stmt, named, inProc: true);
                    }
                }
                else if (proc != null && !proc.StartsWith("sp_"))
                {
                    ok = CallProcedure(o, proc, call.Params);
                }
                else
                {
                    o.Error(2812, "Could not find stored procedure '" + (call.ProcName ?? "#" + call.ProcId) + "' (the SQL Server stand-in runs sp_executesql and PostgreSQL functions only).");
                    ok = false;
                }
                if (ok) o.ReturnStatus(0);
                o.Done(Tds.TokDoneProc, (ushort)((ok ? 0 : Tds.DoneError) | (more ? Tds.DoneMore : 0)), 0, 0);
            }
            Reply(o);
        }

        static List<string> DeclaredNames(string declaration)
        {
            var names = new List<string>();
            foreach (var part in SplitTopLevel(declaration))
            {
                var t = part.Trim();
                int sp = t.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                names.Add((sp > 0 ? t.Substring(0, sp) : t).ToLowerInvariant());
            }
            return names;
        }

        static IEnumerable<string> SplitTopLevel(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (s[i] == ',' && depth == 0) { yield return s.Substring(start, i - start); start = i + 1; }
            }
            if (start < s.Length) yield return s.Substring(start);
        }

        /// <summary>A stored procedure call: a PostgreSQL procedure (CALL) or function (SELECT * FROM f(...)).</summary>
        bool CallProcedure(TdsOut o, string proc, List<RpcParam> prms)
        {
            string name = proc.Contains('.') ? proc.Substring(proc.LastIndexOf('.') + 1) : proc;
            try
            {
                char kind = 'f';
                bool isVoid = false;
                using (var q = new NpgsqlCommand("SELECT p.prokind, p.prorettype = 'void'::regtype FROM pg_proc p " +
                                                 "JOIN pg_namespace n ON n.oid = p.pronamespace WHERE p.proname = $1 AND n.nspname = 'public' LIMIT 1", pg))
                {
                    q.Parameters.Add(new NpgsqlParameter { Value = name });
                    using var rd = q.ExecuteReader();
                    if (!rd.Read())
                    {
                        o.Error(2812, "Could not find stored procedure '" + proc + "'.");
                        o.Done(Tds.TokDoneInProc, Tds.DoneError, 0, 0);
                        return false;
                    }
                    kind = rd.GetChar(0);
                    isVoid = rd.GetBoolean(1);
                }
                var args = string.Join(", ", prms.Select((p, i) => "$" + (i + 1)));
                string sql = kind == 'p' ? "CALL " + SqlRewriter.QuoteIdent(name) + "(" + args + ")"
                           : isVoid ? "SELECT " + SqlRewriter.QuoteIdent(name) + "(" + args + ")"
                           : "SELECT * FROM " + SqlRewriter.QuoteIdent(name) + "(" + args + ")";
                var st = new Statement { Kind = StmtKind.Query, Sql = sql, CurCmd = 0xC1, Original = "EXEC " + proc };
                var named = new Dictionary<string, RpcParam>();
                for (int i = 0; i < prms.Count; i++)
                {
                    st.ParamOrder.Add("@" + i);
                    named["@" + i] = prms[i];
                }
                return Query(o, st, named, inProc: true, more: true, discardRows: kind == 'p' || isVoid);
            }
            catch (Exception e)
            {
                WriteError(o, e, null);
                o.Done(Tds.TokDoneInProc, Tds.DoneError, 0, 0);
                return false;
            }
        }

        // ------------------------------------------------------------------ statements

        /// <summary>Run the statements of a batch or of sp_executesql. False after an error (the rest is skipped).</summary>
        bool RunStatements(TdsOut o, string sql, Dictionary<string, RpcParam> prms, bool inProc)
        {
            byte doneTok = inProc ? Tds.TokDoneInProc : Tds.TokDone;
            List<List<Tok>> parts;
            try
            {
                parts = SqlRewriter.Split(SqlLexer.Tokenize(sql));
            }
            catch (Exception e)
            {
                WriteError(o, e, sql);
                o.Done(doneTok, Tds.DoneError, 0, 0);
                return false;
            }
            if (parts.Count == 0)
            {
                o.Done(doneTok, inProc ? Tds.DoneMore : Tds.DoneFinal, 0, 0);
                return true;
            }
            var ctx = new RewriteContext { DeclaredParams = prms != null ? new HashSet<string>(prms.Keys) : new HashSet<string>() };
            for (int k = 0; k < parts.Count; k++)
            {
                bool more = inProc || k < parts.Count - 1;
                ushort moreBit = more ? Tds.DoneMore : (ushort)0;
                Statement st = null;
                try
                {
                    ctx.InTransaction = inTx;
                    ctx.TranCount = tranCount;
                    if (parts[k].Count > 0 && parts[k][0].Is("if"))
                    {
                        // IF condition statement [ELSE statement]: decided here, then the chosen statements run
                        SqlRewriter.SplitIf(parts[k], out var condToks, out var whenTrue, out var whenFalse);
                        st = SqlRewriter.Rewrite(condToks, ctx);
                        var rows = new List<object[]>();
                        if (!Query(o, st, prms, inProc, more, discardRows: false, capture: rows)) return false;
                        bool holds = rows.Count > 0 && rows[0][0] is int v && v == 1;
                        parts.RemoveAt(k);
                        parts.InsertRange(k, holds ? whenTrue : whenFalse);
                        if (k >= parts.Count) o.Done(doneTok, inProc ? Tds.DoneMore : Tds.DoneFinal, 0, 0);
                        k--;
                        continue;
                    }
                    st = SqlRewriter.Rewrite(parts[k], ctx);
                    switch (st.Kind)
                    {
                        case StmtKind.Ignore:
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        case StmtKind.BeginTran:
                            BeginTx(o, 2);
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        case StmtKind.CommitTran:
                            if (!inTx) throw new SqlRewriteException("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
                            if (tranCount > 1) tranCount--;     // inner COMMIT of nested BEGIN TRANs
                            else CommitTx(o);
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        case StmtKind.RollbackTran:
                            if (st.Name != null && savepoints.Contains(st.Name))
                                RollbackToSavepoint(st.Name);
                            else
                            {
                                if (!inTx) throw new SqlRewriteException("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
                                RollbackTx(o);
                            }
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        case StmtKind.SaveTran:
                            if (!inTx) throw new SqlRewriteException("Cannot use SAVE TRANSACTION within a transaction that does not exist.", 628);
                            Savepoint(st.Name);
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        case StmtKind.IdentityInsert:
                            if (st.On)
                            {
                                o.Done(doneTok, moreBit, 0, 0);
                                break;
                            }
                            // OFF: move the identity sequence past the values inserted by hand
                            var reseed = new Statement { Kind = StmtKind.Query, Sql = "SELECT tsql_reseed_identity($1)", Original = st.Original };
                            reseed.ParamOrder.Add("@table");
                            var tableParam = new Dictionary<string, RpcParam>
                            {
                                ["@table"] = new RpcParam { Name = "@table", DbType = NpgsqlDbType.Text, Value = st.Name },
                            };
                            if (!Query(o, reseed, tableParam, inProc, more, discardRows: true)) return false;
                            break;
                        case StmtKind.Backup:
                        case StmtKind.Restore:
                            string file = st.Name ?? prms[st.ParamOrder[0]].Value as string;
                            if (st.Kind == StmtKind.Backup) Backup(file);
                            else Restore(file);
                            o.Done(doneTok, moreBit, 0, 0);
                            break;
                        default:
                            if (!Query(o, st, prms, inProc, more, discardRows: false)) return false;
                            break;
                    }
                }
                catch (Exception e)
                {
                    WriteError(o, e, st != null ? st.Original + "\n  → " + st.Sql : SqlRewriter.Emit(parts[k], raw: true));
                    o.Done(doneTok, (ushort)(Tds.DoneError | (inProc ? Tds.DoneMore : 0)), 0, 0);
                    return false;
                }
            }
            return true;
        }

        /// <summary>One rewritten statement on PostgreSQL; result rows as COLMETADATA/ROW, then DONE/DONEINPROC.</summary>
        bool Query(TdsOut o, Statement st, Dictionary<string, RpcParam> prms, bool inProc, bool more, bool discardRows,
                   List<object[]> capture = null)
        {
            byte doneTok = inProc ? Tds.TokDoneInProc : Tds.TokDone;
            ushort moreBit = more ? Tds.DoneMore : (ushort)0;
            if (Program.Opt.LogSql) Log.Write("#" + id + " " + st.Sql);
            if (st.Sql.StartsWith("CREATE TEMP", StringComparison.OrdinalIgnoreCase)) tempTables = true;

            bool typedStrings = false;
            for (int attempt = 0; ; attempt++)
            {
                if (inTx)
                {
                    Exec(stmtSavepoint ? "RELEASE SAVEPOINT tds_stmt; SAVEPOINT tds_stmt" : "SAVEPOINT tds_stmt");
                    stmtSavepoint = true;
                }
                try
                {
                    ResultColumn[] cols = null;
                    var rows = new List<object[]>();
                    long affected;
                    using (var cmd = new NpgsqlCommand(st.Sql, pg))
                    {
                        foreach (var name in st.ParamOrder)
                        {
                            var p = prms[name];
                            var np = new NpgsqlParameter();
                            np.NpgsqlDbType = p.IsString && typedStrings ? NpgsqlDbType.Text : p.DbType;
                            np.Value = p.Value ?? DBNull.Value;
                            cmd.Parameters.Add(np);
                        }
                        using var rd = cmd.ExecuteReader();
                        if (rd.FieldCount > 0)
                        {
                            cols = TdsResults.Columns(rd, st.Names);
                            while (rd.Read())
                            {
                                var row = new object[cols.Length];
                                for (int i = 0; i < cols.Length; i++) row[i] = TdsResults.ReadValue(rd, i, cols[i]);
                                rows.Add(row);
                            }
                        }
                        while (rd.NextResult()) { }
                        affected = rd.RecordsAffected;
                    }
                    if (capture != null)
                    {
                        capture.AddRange(rows);     // an IF condition: no tokens
                        return true;
                    }
                    long count;
                    if (cols != null && !discardRows)
                    {
                        TdsResults.Finish(cols, rows);
                        TdsResults.WriteMetadata(o, cols);
                        foreach (var row in rows) TdsResults.WriteRow(o, cols, row);
                        count = rows.Count;
                    }
                    else count = affected < 0 ? 0 : affected;
                    if (cols != null && st.CurCmd != 0xC1 && affected >= 0) count = affected;
                    bool hasCount = cols != null || affected >= 0;
                    o.Done(doneTok, (ushort)((hasCount ? Tds.DoneCount : 0) | moreBit), st.CurCmd, count);
                    return true;
                }
                catch (PostgresException e)
                {
                    if (inTx) Exec("ROLLBACK TO SAVEPOINT tds_stmt");
                    bool retry = attempt == 0 && !typedStrings &&
                                 (e.SqlState == "42P18" || e.SqlState == "42725" || e.SqlState == "42883" || e.SqlState == "42804") &&
                                 st.ParamOrder.Any(n => prms[n].IsString);
                    if (retry) { typedStrings = true; continue; }
                    WriteError(o, e, st.Original + "\n  → " + st.Sql);
                    o.Done(doneTok, (ushort)(Tds.DoneError | (inProc ? Tds.DoneMore : 0)), st.CurCmd, 0);
                    return false;
                }
            }
        }

        // ------------------------------------------------------------------ BACKUP / RESTORE DATABASE

        // The tables of the database: every table of schema public, with its columns in order.
        List<(string table, string columns)> PublicTables()
        {
            var list = new List<(string, string)>();
            using var cmd = new NpgsqlCommand("SELECT format('%I', c.relname), " +
                "(SELECT string_agg(format('%I', a.attname), ', ' ORDER BY a.attnum) FROM pg_attribute a WHERE a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped) " +
                "FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'public' AND c.relkind = 'r' ORDER BY c.relname", pg);
            using var rd = cmd.ExecuteReader();
            while (rd.Read()) list.Add((rd.GetString(0), rd.GetString(1)));
            return list;
        }

        /// <summary>BACKUP DATABASE … TO DISK = path: the rows of every table, as COPY text, into one file (overwritten).
        /// The schema is not in it: it is the application's (Zero.DatabaseProvider/sql).</summary>
        void Backup(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new SqlRewriteException("BACKUP DATABASE: no file name.", 3201);
            var tables = PublicTables();
            using var w = new StreamWriter(path, false, new UTF8Encoding(false)) { NewLine = "\n" };
            w.WriteLine("-- QuadaVan SQL Server stand-in backup: for each table a line 'table name (columns)', its rows as COPY text, '\\.'");
            foreach (var (table, columns) in tables)
            {
                w.WriteLine("table " + table + " (" + columns + ")");
                using (var r = pg.BeginTextExport("COPY " + table + " (" + columns + ") TO STDOUT"))
                {
                    string line;
                    while ((line = r.ReadLine()) != null) w.WriteLine(line);
                }
                w.WriteLine("\\.");
            }
            Log.Write("#" + id + " BACKUP DATABASE to " + path + ": " + tables.Count + " tables");
        }

        /// <summary>RESTORE DATABASE … FROM DISK = path: every table emptied, the file's rows loaded, the identities moved
        /// past them; all or nothing (in the client's transaction under a savepoint, else in a transaction of its own).</summary>
        void Restore(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) throw new SqlRewriteException("RESTORE DATABASE: cannot open backup device '" + path + "'.", 3201);
            Exec(inTx ? "SAVEPOINT tds_restore" : "BEGIN");
            try
            {
                if (!inTx) Exec("SET LOCAL lock_timeout = '30s'");
                var tables = PublicTables();
                if (tables.Count > 0) Exec("TRUNCATE " + string.Join(", ", tables.Select(t => t.table)) + " RESTART IDENTITY");
                int loaded = 0;
                using (var r = new StreamReader(path, new UTF8Encoding(false)))
                {
                    string line;
                    while ((line = r.ReadLine()) != null)
                    {
                        if (!line.StartsWith("table ", StringComparison.Ordinal)) continue;
                        using (var w = pg.BeginTextImport("COPY " + line.Substring(6) + " FROM STDIN"))
                        {
                            while ((line = r.ReadLine()) != null && line != "\\.") w.Write(line + "\n");
                        }
                        loaded++;
                    }
                }
                Exec("SELECT tsql_reseed_all_identities()");
                Exec(inTx ? "RELEASE SAVEPOINT tds_restore" : "COMMIT");
                Log.Write("#" + id + " RESTORE DATABASE from " + path + ": " + loaded + " tables");
            }
            catch (Exception)
            {
                Exec(inTx ? "ROLLBACK TO SAVEPOINT tds_restore" : "ROLLBACK");
                throw;
            }
        }

        // ------------------------------------------------------------------ errors

        void WriteError(TdsOut o, Exception e, string sql)
        {
            int number = 50000;
            string text = e.Message;
            byte cls = 16;
            switch (e)
            {
                case PostgresException pe:
                    text = pe.MessageText + (string.IsNullOrEmpty(pe.Detail) ? "" : " " + pe.Detail);
                    number = pe.SqlState switch
                    {
                        "23505" => 2627,   // unique violation
                        "23503" => 547,    // foreign key
                        "23514" => 547,    // check
                        "23502" => 515,    // not null
                        "22001" => 8152,   // string or binary data would be truncated
                        "22003" => 8115,   // arithmetic overflow
                        "22012" => 8134,   // divide by zero
                        "22007" or "22008" => 241,  // conversion failed (date/time)
                        "22P02" => 245,    // conversion failed
                        "40001" or "40P01" => 1205, // deadlock / serialization
                        "42P01" => 208,    // invalid object name
                        "42703" => 207,    // invalid column name
                        "42601" => 102,    // syntax
                        "42883" => 195,    // not a recognized function
                        "57014" => 3980,   // cancelled
                        _ => 50000,
                    };
                    text += " [PostgreSQL " + pe.SqlState + "]";
                    break;
                case SqlRewriteException re:
                    number = re.Number;
                    break;
                case NotSupportedException:
                    number = 40000;
                    break;
                case NpgsqlException ne:
                    number = 50000;
                    cls = 20;
                    text = "PostgreSQL connection: " + ne.Message;
                    break;
            }
            o.Error(number, text, cls);
            Log.Write("#" + id + " error " + number + ": " + text + (sql != null ? "\n  " + sql : ""));
        }
    }
}
