// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: splitting a T-SQL batch into statements and rewriting each one into PostgreSQL, on the token stream of
// SqlLexer. The functions, operators and aggregates that the rewritten SQL calls (tsql_*) are in pg-support.sql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TdsServer
{
    public enum StmtKind
    {
        Query,          // run Sql on PostgreSQL
        Ignore,         // accepted and ignored (SET options, USE, PRINT, empty)
        BeginTran,
        CommitTran,
        RollbackTran,   // Name set: rollback to that savepoint when it is one
        SaveTran,
        IdentityInsert, // SET IDENTITY_INSERT t ON|OFF: Name = table, On
        Backup,         // BACKUP DATABASE d TO DISK = path: Name = the path literal, or ParamOrder[0] = its @parameter
        Restore,        // RESTORE DATABASE d FROM DISK = path: the same
    }

    public sealed class Statement
    {
        public StmtKind Kind;
        public string Sql;                       // PostgreSQL text ($1..$n)
        public List<string> ParamOrder = new List<string>();  // lower-case @names for $1..$n
        public Dictionary<string, string> Names = new Dictionary<string, string>(); // lower → spelling in the statement
        public byte CurCmd;                      // TDS DONE CurCmd: 0xC1 select, 0xC3 insert, 0xC4 delete, 0xC5 update
        public string Name;
        public bool On;
        public string Original;
    }

    public sealed class RewriteContext
    {
        public bool InTransaction;
        public int TranCount;
        public ISet<string> DeclaredParams;      // lower-case "@name" of an RPC's parameters, or empty for a batch
    }

    public static class SqlRewriter
    {
        // ---------------------------------------------------------------- splitting

        static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "insert", "update", "delete", "set", "declare", "begin", "commit", "rollback", "save",
            "create", "drop", "alter", "truncate", "exec", "execute", "print", "use", "merge", "if", "while",
            "return", "grant", "revoke", "with",
        };

        /// <summary>Split a batch on top-level ';' and on statement keywords where T-SQL needs no ';'.</summary>
        public static List<List<Tok>> Split(List<Tok> ts)
        {
            var result = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            var st = new SplitState();
            for (int i = 0; i < ts.Count; i++)
            {
                var t = ts[i];
                if (t.Kind == TokKind.LParen) depth++;
                else if (t.Kind == TokKind.RParen) depth = Math.Max(0, depth - 1);
                else if (t.Kind == TokKind.Semi && depth == 0)
                {
                    if (cur.Count > 0) result.Add(cur);
                    cur = new List<Tok>();
                    st = new SplitState();
                    continue;
                }
                if (depth == 0 && t.Kind == TokKind.Word && cur.Count > 0 && StatementWords.Contains(t.Text) &&
                    StartsStatement(ts, i, cur, st))
                {
                    result.Add(cur);
                    cur = new List<Tok>();
                    st = new SplitState();
                }
                if (depth == 0 && t.Kind == TokKind.Word)
                {
                    if (cur.Count == 0) st.First = t.Text.ToLowerInvariant();
                    else if (t.IsAny("values", "select", "default")) st.SeenValues = true;
                    if (t.Is("set")) st.SeenSet = true;
                    if (st.First == "with" && cur.Count > 0 && t.IsAny("select", "insert", "update", "delete") &&
                        cur[cur.Count - 1].Kind == TokKind.RParen)
                        st.MainSeen = true;
                }
                if (t.Kind == TokKind.LParen && depth == 1 && cur.Count > 0 && cur[cur.Count - 1].Is("values"))
                    st.SeenValues = true;
                cur.Add(t);
            }
            if (cur.Count > 0) result.Add(cur);
            return result;
        }

        sealed class SplitState
        {
            public string First;
            public bool SeenValues, SeenSet, MainSeen;
        }

        static bool StartsStatement(List<Tok> ts, int i, List<Tok> cur, SplitState st)
        {
            var t = ts[i];
            var prev = cur[cur.Count - 1];
            string first = st.First ?? "";
            if (first == "merge" || first == "if" || first == "while") return false;   // not split (and not supported)
            if (t.Is("with"))
            {
                // a CTE starts a statement: WITH name AS ( / WITH name (cols) AS (
                if (i + 2 >= ts.Count || !ts[i + 1].IsIdent) return false;
                return ts[i + 2].Is("as") || ts[i + 2].Kind == TokKind.LParen;
            }
            if (t.IsAny("select", "insert", "update", "delete"))
            {
                if (first == "with" && !st.MainSeen) return false;               // the statement of the CTE
                if (first == "create" && prev.Is("as")) return false;             // CREATE VIEW … AS SELECT
                if (prev.IsAny("union", "all", "except", "intersect")) return false;
                if ((first == "create" || first == "alter" || first == "grant" || first == "revoke" || first == "declare") &&
                    (prev.IsAny("for", "on", "of", "instead", "after", "grant", "revoke") || prev.Kind == TokKind.Comma))
                    return false;   // ON DELETE CASCADE, AFTER INSERT, UPDATE (triggers), GRANT SELECT, INSERT, FOR UPDATE
                if (t.Is("select"))
                {
                    if (first == "insert") return st.SeenValues && !RowcountSelectFollows(ts, i);   // INSERT … SELECT
                    if (first == "update") return !RowcountSelectFollows(ts, i);
                }
                return true;
            }
            if (t.Is("set"))
            {
                if (first == "update" && !st.SeenSet) return false;
                if (first == "alter" || ((first == "create") && prev.IsAny("delete", "update"))) return false;   // ALTER … SET, ON DELETE SET NULL
                return true;
            }
            if (t.Is("drop")) return first != "alter";                 // ALTER TABLE … DROP COLUMN
            if (t.Is("if")) return first != "drop" && first != "create" && first != "alter";   // DROP TABLE IF EXISTS
            if (t.IsAny("exec", "execute")) return first != "insert";   // INSERT … EXEC
            return true;
        }

        static readonly HashSet<string> BodyWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "insert", "update", "delete", "set", "exec", "execute", "print", "return", "declare", "drop",
            "create", "truncate", "commit", "rollback", "save", "begin", "if", "with", "alter", "merge",
        };

        /// <summary>
        /// IF &lt;condition&gt; &lt;statement&gt; [ELSE &lt;statement&gt;] followed by more statements: the condition as
        /// "SELECT CASE WHEN condition THEN 1 ELSE 0 END", the statements to run when it holds and when it does not.
        /// Branches are single statements (BEGIN … END blocks are not supported).
        /// </summary>
        public static void SplitIf(List<Tok> part, out List<Tok> condQuery, out List<List<Tok>> whenTrue, out List<List<Tok>> whenFalse)
        {
            int depth = 0, body = -1;
            for (int j = 1; j < part.Count; j++)
            {
                var t = part[j];
                if (t.Kind == TokKind.LParen) depth++;
                else if (t.Kind == TokKind.RParen) depth--;
                else if (depth == 0 && t.Kind == TokKind.Word && BodyWords.Contains(t.Text) && j > 1) { body = j; break; }
            }
            if (body < 0) throw new SqlRewriteException("Incorrect syntax near 'IF': no statement after the condition.");
            if (part[body].Is("begin") && !(body + 1 < part.Count && part[body + 1].IsAny("tran", "transaction")))
                throw new SqlRewriteException("IF … BEGIN … END blocks are not supported by the SQL Server stand-in; send the statements separately.", 156);
            condQuery = new List<Tok> { new Tok(TokKind.Word, "select"), new Tok(TokKind.Word, "case"), new Tok(TokKind.Word, "when") };
            condQuery.AddRange(part.GetRange(1, body - 1));
            condQuery.AddRange(new[] { new Tok(TokKind.Word, "then"), new Tok(TokKind.Num, "1"), new Tok(TokKind.Word, "else"),
                                       new Tok(TokKind.Num, "0"), new Tok(TokKind.Word, "end") });
            var rest = part.GetRange(body, part.Count - body);
            int els = FindDepth0(rest, 0, t => t.Is("else"));
            // CASE … ELSE … END inside the branch is at depth 0 too: only an ELSE after the first statement counts
            var thenToks = els >= 0 ? rest.GetRange(0, els) : rest;
            var thenStmts = Split(thenToks);
            if (els >= 0 && thenStmts.Count == 1 && !CaseOpen(thenToks))
            {
                var elseStmts = Split(rest.GetRange(els + 1, rest.Count - els - 1));
                var after = elseStmts.Skip(1).ToList();
                whenTrue = new List<List<Tok>> { thenStmts[0] };
                whenTrue.AddRange(after);
                whenFalse = new List<List<Tok>>();
                if (elseStmts.Count > 0) whenFalse.Add(elseStmts[0]);
                whenFalse.AddRange(after);
                return;
            }
            var all = Split(rest);
            whenTrue = all;
            whenFalse = all.Skip(1).ToList();
        }

        static bool CaseOpen(List<Tok> ts)
        {
            int open = 0;
            foreach (var t in ts)
            {
                if (t.Is("case")) open++;
                else if (t.Is("end")) open--;
            }
            return open > 0;
        }

        /// <summary>EF's "SELECT [Id] FROM t WHERE @@ROWCOUNT > 0 AND ..." after its INSERT/UPDATE.</summary>
        static bool RowcountSelectFollows(List<Tok> ts, int i)
        {
            int depth = 0;
            for (int j = i + 1; j < ts.Count; j++)
            {
                var t = ts[j];
                if (t.Kind == TokKind.LParen) depth++;
                else if (t.Kind == TokKind.RParen) depth--;
                else if (depth == 0 && t.Kind == TokKind.Semi) return false;
                else if (t.Kind == TokKind.Var && t.Text.Equals("@@rowcount", StringComparison.OrdinalIgnoreCase)) return true;
                else if (depth == 0 && t.Kind == TokKind.Word && StatementWords.Contains(t.Text) && !t.Is("select")) return false;
            }
            return false;
        }

        // ---------------------------------------------------------------- one statement

        public static Statement Rewrite(List<Tok> input, RewriteContext ctx)
        {
            var ts = new List<Tok>(input);
            var st = new Statement { Original = Emit(input, raw: true) };
            if (ts.Count == 0) { st.Kind = StmtKind.Ignore; return st; }

            var special = Control(ts, st);
            if (special) return st;

            st.Kind = StmtKind.Query;
            var first = ts[0];
            st.CurCmd = first.IsAny("select", "with") ? (byte)0xC1
                : first.Is("insert") ? (byte)0xC3
                : first.Is("delete") ? (byte)0xC4
                : first.Is("update") ? (byte)0xC5
                : (byte)0;

            RemoveSchemaDbo(ts);
            RemoveTableHints(ts);
            RecordNames(ts, st.Names);
            RestructureDml(ts, st);
            MapParams(ts, st, ctx);
            Variables(ts, ctx);
            TypeContexts(ts);
            Functions(ts, ddl: first.IsAny("create", "alter"));
            Words(ts);
            Apply(ts);
            Top(ts);
            st.Sql = Emit(ts, raw: false);
            return st;
        }

        /// <summary>Transaction statements and statements that are accepted and ignored.</summary>
        static bool Control(List<Tok> ts, Statement st)
        {
            var w0 = ts[0];
            Tok w1 = ts.Count > 1 ? ts[1] : null;
            Tok w2 = ts.Count > 2 ? ts[2] : null;
            if (w0.Is("begin") && w1 != null && w1.IsAny("tran", "transaction"))
            {
                st.Kind = StmtKind.BeginTran;
                st.Name = w2 != null ? w2.Text : null;
                return true;
            }
            if (w0.Is("begin") && w1 != null && w1.Is("distributed"))
                throw new SqlRewriteException("Distributed transactions are not supported by this server.", 8501);
            if (w0.IsAny("commit", "rollback"))
            {
                st.Kind = w0.Is("commit") ? StmtKind.CommitTran : StmtKind.RollbackTran;
                int k = 1;
                if (w1 != null && w1.IsAny("tran", "transaction", "work")) k = 2;
                st.Name = k < ts.Count && ts[k].IsIdent ? ts[k].Text : null;
                return true;
            }
            if (w0.Is("save") && w1 != null && w1.IsAny("tran", "transaction"))
            {
                st.Kind = StmtKind.SaveTran;
                st.Name = w2 != null ? w2.Text : "sp";
                return true;
            }
            if (w0.Is("set") && w1 != null && w1.Kind == TokKind.Word)
            {
                if (w1.Is("identity_insert"))
                {
                    // SET IDENTITY_INSERT [dbo].[t] ON|OFF
                    var last = ts[ts.Count - 1];
                    var nameToks = ts.Skip(2).Take(ts.Count - 3).Where(t => t.IsIdent).ToList();
                    st.Kind = StmtKind.IdentityInsert;
                    st.Name = nameToks.Count > 0 ? nameToks[nameToks.Count - 1].Text.ToLowerInvariant() : "";
                    st.On = last.Is("on");
                    return true;
                }
                st.Kind = StmtKind.Ignore;   // SET NOCOUNT ON, SET ANSI_NULLS ON, SET TRANSACTION ISOLATION LEVEL …
                return true;
            }
            if (w0.IsAny("use", "print"))
            {
                st.Kind = StmtKind.Ignore;
                return true;
            }
            if (w0.IsAny("backup", "restore") && w1 != null && w1.Is("database"))
            {
                // BACKUP DATABASE [d] TO DISK = 'path' | @path [WITH …], RESTORE DATABASE [d] FROM DISK = … [WITH …]
                int k = ts.FindIndex(t => t.Is("disk"));
                Tok path = k > 0 && k + 2 < ts.Count && ts[k + 1].Kind == TokKind.Op && ts[k + 1].Text == "=" ? ts[k + 2] : null;
                if (path == null || (path.Kind != TokKind.Str && path.Kind != TokKind.Param))
                    throw new SqlRewriteException("Incorrect syntax near '" + w0.Text + "': only " + w0.Text.ToUpperInvariant() + " DATABASE … DISK = path is supported.", 102);
                st.Kind = w0.Is("backup") ? StmtKind.Backup : StmtKind.Restore;
                if (path.Kind == TokKind.Str) st.Name = path.Text;
                else st.ParamOrder.Add(path.Lower);
                return true;
            }
            return false;
        }

        // ---------------------------------------------------------------- helpers

        static int Close(List<Tok> ts, int lp)
        {
            int depth = 0;
            for (int j = lp; j < ts.Count; j++)
            {
                if (ts[j].Kind == TokKind.LParen) depth++;
                else if (ts[j].Kind == TokKind.RParen) { depth--; if (depth == 0) return j; }
            }
            throw new SqlRewriteException("Incorrect syntax: missing ')'.");
        }

        /// <summary>Top-level comma separated argument ranges [start, end) between lp and rp.</summary>
        static List<(int s, int e)> Args(List<Tok> ts, int lp, int rp)
        {
            var res = new List<(int, int)>();
            int depth = 0, s = lp + 1;
            for (int j = lp + 1; j < rp; j++)
            {
                var k = ts[j].Kind;
                if (k == TokKind.LParen) depth++;
                else if (k == TokKind.RParen) depth--;
                else if (k == TokKind.Comma && depth == 0) { res.Add((s, j)); s = j + 1; }
            }
            if (rp > lp + 1) res.Add((s, rp));
            return res;
        }

        static List<Tok> Slice(List<Tok> ts, (int s, int e) r) => ts.GetRange(r.s, r.e - r.s);

        static int FindDepth0(List<Tok> ts, int from, Func<Tok, bool> pred)
        {
            int depth = 0;
            for (int j = from; j < ts.Count; j++)
            {
                var t = ts[j];
                if (t.Kind == TokKind.LParen) depth++;
                else if (t.Kind == TokKind.RParen) depth--;
                else if (depth == 0 && pred(t)) return j;
            }
            return -1;
        }

        static List<Tok> Wrap(string before, List<Tok> inner, string after)
        {
            var l = new List<Tok>();
            if (before != null) l.Add(Tok.Raw(before));
            l.AddRange(inner);
            if (after != null) l.Add(Tok.Raw(after));
            return l;
        }

        static void ReplaceRange(List<Tok> ts, int s, int eInclusive, List<Tok> with)
        {
            ts.RemoveRange(s, eInclusive - s + 1);
            ts.InsertRange(s, with);
        }

        // ---------------------------------------------------------------- passes

        /// <summary>[dbo].[t] → t (PostgreSQL tables live in schema public).</summary>
        static void RemoveSchemaDbo(List<Tok> ts)
        {
            for (int i = 0; i + 2 < ts.Count; i++)
            {
                if (ts[i].IsIdent && ts[i].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) &&
                    ts[i + 1].Kind == TokKind.Dot && ts[i + 2].IsIdent &&
                    (i == 0 || ts[i - 1].Kind != TokKind.Dot))
                {
                    ts.RemoveRange(i, 2);
                }
                else if (ts[i].IsIdent && ts[i + 1].Kind == TokKind.Dot && ts[i + 2].Kind == TokKind.Dot)
                {
                    ts.RemoveRange(i, 3);   // database..table
                    i--;
                }
            }
        }

        static readonly HashSet<string> HintWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "nolock", "readuncommitted", "readcommitted", "repeatableread", "serializable", "updlock", "rowlock",
            "holdlock", "readpast", "tablock", "tablockx", "paglock", "xlock", "nowait", "forceseek", "readcommittedlock",
        };

        /// <summary>WITH (NOLOCK), (NOLOCK) after a table: removed.</summary>
        static void RemoveTableHints(List<Tok> ts)
        {
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i].Kind != TokKind.LParen || i == 0) continue;
                int rp;
                try { rp = Close(ts, i); } catch (SqlRewriteException) { return; }
                bool allHints = rp > i + 1;
                for (int j = i + 1; j < rp && allHints; j++)
                    allHints = ts[j].Kind == TokKind.Comma || (ts[j].Kind == TokKind.Word && HintWords.Contains(ts[j].Text));
                if (!allHints) continue;
                if (ts[i - 1].Is("with")) { ts.RemoveRange(i - 1, rp - i + 2); i -= 2; }
                else if (ts[i - 1].IsIdent) { ts.RemoveRange(i, rp - i + 1); i--; }
            }
        }

        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "from", "where", "and", "or", "not", "as", "on", "join", "inner", "left", "right", "outer", "full",
            "cross", "apply", "group", "by", "order", "having", "asc", "desc", "distinct", "top", "union", "all", "in",
            "is", "null", "like", "between", "exists", "case", "when", "then", "else", "end", "insert", "into", "values",
            "update", "set", "delete", "escape", "over", "partition", "with", "cast", "convert", "count", "sum", "avg",
            "min", "max", "percent", "ties", "output", "default", "true", "false", "any", "some", "except", "intersect",
        };

        /// <summary>Lower-case → spelling map for the COLMETADATA names; "AS alias" spellings win.</summary>
        static void RecordNames(List<Tok> ts, Dictionary<string, string> names)
        {
            for (int i = 0; i < ts.Count; i++)
            {
                var t = ts[i];
                bool ident = t.Kind == TokKind.QuotedId ||
                             (t.Kind == TokKind.Word && !Keywords.Contains(t.Text) &&
                              !(i + 1 < ts.Count && ts[i + 1].Kind == TokKind.LParen));
                if (!ident) continue;
                string key = t.Text.ToLowerInvariant();
                bool alias = i > 0 && ts[i - 1].Is("as");
                if (alias || !names.ContainsKey(key)) names[key] = t.Text;
            }
        }

        /// <summary>INSERT INTO / DELETE FROM, EF's "SELECT … WHERE @@ROWCOUNT > 0 …" → RETURNING, SELECT … INTO.</summary>
        static void RestructureDml(List<Tok> ts, Statement st)
        {
            var first = ts[0];
            if (first.Is("insert") || first.Is("update"))
            {
                if (first.Is("insert") && ts.Count > 1 && !ts[1].Is("into"))
                    ts.Insert(1, new Tok(TokKind.Word, "into"));
                int sel = FindDepth0(ts, 1, t => t.Is("select"));
                if (first.Is("insert"))
                {
                    // INSERT … VALUES (…) SELECT …: only the SELECT that follows VALUES / DEFAULT VALUES
                    int values = FindDepth0(ts, 1, t => t.Is("values"));
                    if (values < 0 || sel < values) sel = -1;
                }
                if (sel > 0 && ts.Skip(sel).Any(t => t.Kind == TokKind.Var && t.Text.Equals("@@rowcount", StringComparison.OrdinalIgnoreCase)))
                {
                    int from = FindDepth0(ts, sel + 1, t => t.Is("from"));
                    if (from < 0) from = ts.Count;
                    var cols = ts.GetRange(sel + 1, from - sel - 1);
                    // RETURNING names the target's own columns: drop "alias." qualifiers
                    var plain = new List<Tok>();
                    for (int j = 0; j < cols.Count; j++)
                    {
                        if (cols[j].IsIdent && j + 1 < cols.Count && cols[j + 1].Kind == TokKind.Dot) { j++; continue; }
                        plain.Add(cols[j]);
                    }
                    ts.RemoveRange(sel, ts.Count - sel);
                    ts.Add(Tok.Raw("RETURNING"));
                    ts.AddRange(plain);
                }
                return;
            }
            if (first.Is("delete"))
            {
                if (ts.Count > 1 && !ts[1].Is("from") && ts[1].IsIdent)
                {
                    // DELETE t WHERE … → DELETE FROM t WHERE …; DELETE a FROM t a JOIN … is not supported
                    int from = FindDepth0(ts, 2, t => t.Is("from"));
                    if (from > 0)
                        throw new SqlRewriteException("DELETE … FROM … JOIN is not supported by the SQL Server stand-in; use DELETE … WHERE … IN (SELECT …).", 156);
                    ts.Insert(1, new Tok(TokKind.Word, "from"));
                }
                return;
            }
            if (first.Is("select"))
            {
                int into = FindDepth0(ts, 1, t => t.Is("into"));
                if (into > 0 && into + 1 < ts.Count && ts[into + 1].IsIdent)
                {
                    int end = into + 2;
                    while (end + 1 < ts.Count && ts[end].Kind == TokKind.Dot && ts[end + 1].IsIdent) end += 2;
                    var target = ts.GetRange(into + 1, end - into - 1);
                    bool temp = target[target.Count - 1].Text.StartsWith("#");
                    ts.RemoveRange(into, end - into);
                    var head = new List<Tok> { Tok.Raw(temp ? "CREATE TEMP TABLE" : "CREATE TABLE") };
                    head.AddRange(target);
                    head.Add(Tok.Raw("AS"));
                    ts.InsertRange(0, head);
                    st.CurCmd = 0xC3;
                }
            }
            if (first.Is("create") && ts.Count > 2 && ts[1].Is("table") && ts[2].Kind == TokKind.Word && ts[2].Text.StartsWith("#"))
                ts[0] = Tok.Raw("CREATE TEMP");
        }

        /// <summary>@name → $n in order of first appearance.</summary>
        static void MapParams(List<Tok> ts, Statement st, RewriteContext ctx)
        {
            var index = new Dictionary<string, int>();
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i].Kind != TokKind.Param) continue;
                string name = ts[i].Text.ToLowerInvariant();
                if (ctx.DeclaredParams == null || !ctx.DeclaredParams.Contains(name))
                    throw new SqlRewriteException("Must declare the scalar variable \"" + ts[i].Text + "\".", 137);
                if (!index.TryGetValue(name, out int k))
                {
                    st.ParamOrder.Add(name);
                    k = st.ParamOrder.Count;
                    index[name] = k;
                }
                ts[i] = Tok.Raw("$" + k.ToString(CultureInfo.InvariantCulture));
            }
        }

        static void Variables(List<Tok> ts, RewriteContext ctx)
        {
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i].Kind != TokKind.Var) continue;
                switch (ts[i].Text.ToLowerInvariant())
                {
                    case "@@identity": ts[i] = Tok.Raw("CAST(tsql_scope_identity() AS numeric(38,0))"); break;
                    case "@@trancount": ts[i] = Tok.Raw(ctx.TranCount.ToString(CultureInfo.InvariantCulture)); break;
                    case "@@spid": ts[i] = Tok.Raw("pg_backend_pid()"); break;
                    case "@@error": ts[i] = Tok.Raw("0"); break;
                    case "@@datefirst": ts[i] = Tok.Raw("7"); break;
                    case "@@servername": ts[i] = Tok.Raw("'localhost'"); break;
                    case "@@version": ts[i] = Tok.Raw("'Microsoft SQL Server 2012 - 11.0.2100.60 (stand-in on ' || version() || ')'"); break;
                    default:
                        throw new SqlRewriteException("The SQL Server stand-in does not support " + ts[i].Text + ".", 137);
                }
            }
        }

        // ---------------------------------------------------------------- types

        /// <summary>The type of CAST(x AS type) and of CONVERT(type, …): replaced by one Raw token with the PostgreSQL type.</summary>
        static void TypeContexts(List<Tok> ts)
        {
            for (int i = 0; i + 1 < ts.Count; i++)
            {
                if (ts[i + 1].Kind != TokKind.LParen || !ts[i].IsAny("cast", "try_cast", "convert", "try_convert")) continue;
                int lp = i + 1, rp = Close(ts, lp);
                if (ts[i].IsAny("cast", "try_cast"))
                {
                    int depth = 0, asAt = -1;
                    for (int j = lp + 1; j < rp; j++)
                    {
                        if (ts[j].Kind == TokKind.LParen) depth++;
                        else if (ts[j].Kind == TokKind.RParen) depth--;
                        else if (depth == 0 && ts[j].Is("as")) asAt = j;
                    }
                    if (asAt < 0) continue;
                    string pg = MapType(ts.GetRange(asAt + 1, rp - asAt - 1));
                    ReplaceRange(ts, asAt + 1, rp - 1, new List<Tok> { Tok.Raw(pg) });
                }
                else
                {
                    var args = Args(ts, lp, rp);
                    if (args.Count < 2) continue;
                    string pg = MapType(Slice(ts, args[0]));
                    ReplaceRange(ts, args[0].s, args[0].e - 1, new List<Tok> { Tok.Raw(pg) });
                }
            }
        }

        static string MapType(List<Tok> typeToks)
        {
            var words = new List<string>();
            var nums = new List<string>();
            bool inArgs = false;
            foreach (var t in typeToks)
            {
                if (t.Kind == TokKind.LParen) inArgs = true;
                else if (t.Kind == TokKind.RParen) inArgs = false;
                else if (inArgs && (t.Kind == TokKind.Num || t.Is("max"))) nums.Add(t.Text.ToLowerInvariant());
                else if (!inArgs && (t.Kind == TokKind.Word || t.Kind == TokKind.QuotedId)) words.Add(t.Text.ToLowerInvariant());
            }
            string name = string.Join(" ", words);
            string a0 = nums.Count > 0 ? nums[0] : null;
            switch (name)
            {
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    return "timestamp";
                case "datetimeoffset": return "timestamptz";
                case "date": return "date";
                case "time": return "time";
                case "bit": return "boolean";
                case "tinyint": return "smallint";
                case "smallint": return "smallint";
                case "int":
                case "integer": return "integer";
                case "bigint": return "bigint";
                case "decimal":
                case "numeric":
                case "dec":
                    return nums.Count == 0 ? "numeric(18,0)" : "numeric(" + string.Join(",", nums) + ")";
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                case "float":
                    return a0 != null && int.TryParse(a0, out int fp) && fp <= 24 ? "real" : "double precision";
                case "real": return "real";
                case "double precision": return "double precision";
                case "nvarchar":
                case "varchar":
                case "national character varying":
                case "character varying":
                case "sysname":
                    return a0 == null ? (name == "sysname" ? "varchar(128)" : "varchar(30)") : a0 == "max" ? "text" : "varchar(" + a0 + ")";
                case "nchar":
                case "char":
                case "character":
                case "national character":
                    return a0 == null ? "char(30)" : "char(" + a0 + ")";
                case "text":
                case "ntext":
                case "xml":
                case "sql_variant":
                    return "text";
                case "uniqueidentifier": return "uuid";
                case "varbinary":
                case "binary":
                case "image":
                case "rowversion":
                case "timestamp":
                    return "bytea";
                default:
                    return name + (nums.Count > 0 ? "(" + string.Join(",", nums) + ")" : "");
            }
        }

        static bool IsDateType(string pg) => pg.StartsWith("timestamp") || pg == "date";
        static bool IsCharType(string pg) => pg.StartsWith("varchar") || pg.StartsWith("char") || pg == "text";

        // CONVERT styles: date ↔ string formats (to_char / to_date)
        static readonly Dictionary<int, string> StyleFormats = new Dictionary<int, string>
        {
            { 1, "MM/DD/YY" }, { 101, "MM/DD/YYYY" }, { 2, "YY.MM.DD" }, { 102, "YYYY.MM.DD" },
            { 3, "DD/MM/YY" }, { 103, "DD/MM/YYYY" }, { 4, "DD.MM.YY" }, { 104, "DD.MM.YYYY" },
            { 5, "DD-MM-YY" }, { 105, "DD-MM-YYYY" }, { 6, "DD Mon YY" }, { 106, "DD Mon YYYY" },
            { 7, "Mon DD, YY" }, { 107, "Mon DD, YYYY" }, { 8, "HH24:MI:SS" }, { 108, "HH24:MI:SS" },
            { 10, "MM-DD-YY" }, { 110, "MM-DD-YYYY" }, { 11, "YY/MM/DD" }, { 111, "YYYY/MM/DD" },
            { 12, "YYMMDD" }, { 112, "YYYYMMDD" }, { 14, "HH24:MI:SS:MS" }, { 114, "HH24:MI:SS:MS" },
            { 20, "YYYY-MM-DD HH24:MI:SS" }, { 120, "YYYY-MM-DD HH24:MI:SS" },
            { 21, "YYYY-MM-DD HH24:MI:SS.MS" }, { 121, "YYYY-MM-DD HH24:MI:SS.MS" }, { 25, "YYYY-MM-DD HH24:MI:SS.MS" },
            { 23, "YYYY-MM-DD" }, { 126, "YYYY-MM-DD\"T\"HH24:MI:SS.MS" }, { 127, "YYYY-MM-DD\"T\"HH24:MI:SS.MS" },
            { 100, "Mon DD YYYY HH12:MIAM" }, { 0, "Mon DD YYYY HH12:MIAM" },
        };

        // styles whose text PostgreSQL reads by itself (ISO forms); the others are read with to_date
        static readonly HashSet<int> IsoStyles = new HashSet<int> { 20, 120, 21, 121, 25, 23, 126, 127, 0, 100, 101, 1 };

        // ---------------------------------------------------------------- functions

        static readonly Dictionary<string, string> DateUnits = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "year", "year" }, { "yy", "year" }, { "yyyy", "year" },
            { "quarter", "quarter" }, { "qq", "quarter" }, { "q", "quarter" },
            { "month", "month" }, { "mm", "month" }, { "m", "month" },
            { "dayofyear", "dayofyear" }, { "dy", "dayofyear" }, { "y", "dayofyear" },
            { "day", "day" }, { "dd", "day" }, { "d", "day" },
            { "week", "week" }, { "wk", "week" }, { "ww", "week" },
            { "weekday", "weekday" }, { "dw", "weekday" }, { "w", "weekday" },
            { "hour", "hour" }, { "hh", "hour" },
            { "minute", "minute" }, { "mi", "minute" }, { "n", "minute" },
            { "second", "second" }, { "ss", "second" }, { "s", "second" },
            { "millisecond", "millisecond" }, { "ms", "millisecond" },
            { "microsecond", "microsecond" }, { "mcs", "microsecond" },
            { "iso_week", "isoweek" }, { "isowk", "isoweek" }, { "isoww", "isoweek" },
        };

        static string Unit(List<Tok> toks)
        {
            if (toks.Count == 1 && (toks[0].Kind == TokKind.Word || toks[0].Kind == TokKind.Str || toks[0].Kind == TokKind.QuotedId) &&
                DateUnits.TryGetValue(toks[0].Text, out var u))
                return u;
            throw new SqlRewriteException("'" + string.Join(" ", toks.Select(t => t.Text)) + "' is not a recognized datepart option.", 155);
        }

        static List<Tok> DatePart(string unit, List<Tok> x)
        {
            var ts = Wrap("CAST((", x, ") AS timestamp)");
            switch (unit)
            {
                case "year":
                case "quarter":
                case "month":
                case "day":
                case "hour":
                case "minute":
                case "second":
                    return Wrap("CAST(floor(date_part('" + unit + "', ", ts, ")) AS int)");
                case "dayofyear": return Wrap("CAST(date_part('doy', ", ts, ") AS int)");
                case "isoweek": return Wrap("CAST(date_part('week', ", ts, ") AS int)");
                case "weekday": return Wrap("(CAST(date_part('dow', ", ts, ") AS int) + 1)");
                case "millisecond": return Wrap("(CAST(floor(date_part('milliseconds', ", ts, ")) AS int) % 1000)");
                case "microsecond": return Wrap("(CAST(floor(date_part('microseconds', ", ts, ")) AS int) % 1000000)");
                default: return Wrap("tsql_datepart('" + unit + "', ", x, ")");
            }
        }

        /// <summary>Function calls, right to left so that arguments are rewritten before the call around them.</summary>
        static void Functions(List<Tok> ts, bool ddl)
        {
            for (int i = ts.Count - 2; i >= 0; i--)
            {
                var t = ts[i];
                if (t.Kind != TokKind.Word || ts[i + 1].Kind != TokKind.LParen) continue;
                if (i > 0 && ts[i - 1].Kind == TokKind.Dot) continue;   // schema.function: left alone
                int lp = i + 1, rp = Close(ts, lp);
                var args = Args(ts, lp, rp);
                string name = t.Text.ToLowerInvariant();
                List<Tok> with = null;
                int end = rp;
                switch (name)
                {
                    case "getdate":
                    case "sysdatetime":
                        with = new List<Tok> { Tok.Raw("LOCALTIMESTAMP") };
                        break;
                    case "getutcdate":
                    case "sysutcdatetime":
                        with = new List<Tok> { Tok.Raw("(now() AT TIME ZONE 'utc')") };
                        break;
                    case "sysdatetimeoffset":
                        with = new List<Tok> { Tok.Raw("now()") };
                        break;
                    case "newid":
                        with = new List<Tok> { Tok.Raw("gen_random_uuid()") };
                        break;
                    case "scope_identity":
                        with = new List<Tok> { Tok.Raw("CAST(tsql_scope_identity() AS numeric(38,0))") };
                        break;
                    case "db_name":
                        with = new List<Tok> { Tok.Raw("current_database()") };
                        break;
                    case "suser_sname":
                    case "user_name":
                    case "suser_name":
                        with = new List<Tok> { Tok.Raw("current_user") };
                        break;
                    case "isnull":
                        ts[i] = Tok.Raw("coalesce");
                        break;
                    case "len":
                        if (args.Count == 1) with = Wrap("length(rtrim(CAST((", Slice(ts, args[0]), ") AS text)))");
                        break;
                    case "datalength":
                        ts[i] = Tok.Raw("octet_length");
                        break;
                    case "charindex":
                        ts[i] = Tok.Raw("tsql_charindex");
                        break;
                    case "patindex":
                        ts[i] = Tok.Raw("tsql_patindex");
                        break;
                    case "count":
                    case "count_big":
                        {
                            end = rp;
                            if (rp + 2 < ts.Count && ts[rp + 1].Is("over") && ts[rp + 2].Kind == TokKind.LParen) end = Close(ts, rp + 2);
                            var inner = ts.GetRange(i + 1, end - i);
                            with = new List<Tok> { Tok.Raw("count") };
                            with.AddRange(inner);
                            if (name == "count") with = Wrap("CAST(", with, " AS int)");
                            break;
                        }
                    case "sum":
                        ts[i] = Tok.Raw("tsql_sum");
                        break;
                    case "avg":
                        ts[i] = Tok.Raw("tsql_avg");
                        break;
                    case "datepart":
                        if (args.Count == 2) with = DatePart(Unit(Slice(ts, args[0])), Slice(ts, args[1]));
                        break;
                    case "year":
                    case "month":
                    case "day":
                        if (args.Count == 1) with = DatePart(name, Slice(ts, args[0]));
                        break;
                    case "datename":
                        if (args.Count == 2)
                        {
                            string u = Unit(Slice(ts, args[0]));
                            var x = Wrap("CAST((", Slice(ts, args[1]), ") AS timestamp)");
                            with = u == "month" ? Wrap("to_char(", x, ", 'FMMonth')")
                                 : u == "weekday" ? Wrap("to_char(", x, ", 'FMDay')")
                                 : Wrap("CAST(", DatePart(u, Slice(ts, args[1])), " AS text)");
                        }
                        break;
                    case "datediff":
                    case "datediff_big":
                    case "dateadd":
                        if (args.Count == 3)
                        {
                            string u = Unit(Slice(ts, args[0]));
                            with = new List<Tok> { Tok.Raw((name == "dateadd" ? "tsql_dateadd" : "tsql_datediff") + "('" + u + "',") };
                            with.AddRange(ts.GetRange(args[1].s, rp - args[1].s));
                            with.Add(Tok.Raw(")"));
                            if (name == "datediff_big") with = Wrap("CAST(", with, " AS bigint)");
                        }
                        break;
                    case "cast":
                    case "try_cast":
                        {
                            // cast(1 as bit) / cast(0 as bit) → true / false (the type is already mapped)
                            if (rp - lp == 4 && ts[lp + 1].Kind == TokKind.Num && ts[lp + 2].Is("as") &&
                                ts[lp + 3].Kind == TokKind.Raw && ts[lp + 3].Text == "boolean")
                                with = new List<Tok> { Tok.Raw(ts[lp + 1].Text == "0" ? "false" : "true") };
                            else if (name == "try_cast")
                                ts[i] = new Tok(TokKind.Word, "cast");
                            break;
                        }
                    case "convert":
                    case "try_convert":
                        if (args.Count >= 2 && ts[args[0].s].Kind == TokKind.Raw)
                            with = Convert(ts[args[0].s].Text, Slice(ts, args[1]), args.Count > 2 ? Slice(ts, args[2]) : null);
                        break;
                    case "iif":
                        if (args.Count == 3)
                        {
                            with = Wrap("(CASE WHEN", Slice(ts, args[0]), "THEN");
                            with.AddRange(Slice(ts, args[1]));
                            with.Add(Tok.Raw("ELSE"));
                            with.AddRange(Slice(ts, args[2]));
                            with.Add(Tok.Raw("END)"));
                        }
                        break;
                    case "replicate":
                        ts[i] = Tok.Raw("repeat");
                        break;
                    case "space":
                        if (args.Count == 1) with = Wrap("repeat(' ', ", Slice(ts, args[0]), ")");
                        break;
                    case "char":
                    case "nchar":
                        if (args.Count == 1 && !ddl) ts[i] = Tok.Raw("chr");   // CHAR(10) the function, not the type
                        break;
                    case "unicode":
                        ts[i] = Tok.Raw("ascii");
                        break;
                    case "log":
                        if (args.Count == 1) ts[i] = Tok.Raw("ln");
                        break;
                    case "log10":
                        ts[i] = Tok.Raw("log");
                        break;
                    case "rand":
                        with = new List<Tok> { Tok.Raw("random()") };
                        break;
                    case "round":
                        if (args.Count == 3) ts[i] = Tok.Raw("tsql_round");
                        break;
                    case "object_id":
                        ts[i] = Tok.Raw("to_regclass");
                        break;
                }
                if (with != null) ReplaceRange(ts, i, end, with);
            }
        }

        static List<Tok> Convert(string pgType, List<Tok> expr, List<Tok> styleToks)
        {
            int style = -1;
            if (styleToks != null && styleToks.Count == 1 && styleToks[0].Kind == TokKind.Num)
                int.TryParse(styleToks[0].Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out style);
            if (pgType == "boolean" && expr.Count == 1 && expr[0].Kind == TokKind.Num)
                return new List<Tok> { Tok.Raw(expr[0].Text == "0" ? "false" : "true") };
            if (style >= 0 && StyleFormats.TryGetValue(style, out var fmt))
            {
                if (IsDateType(pgType) && !IsoStyles.Contains(style))
                    return Wrap("CAST(to_date(CAST((", expr, ") AS text), '" + fmt + "') AS " + pgType + ")");
                if (IsCharType(pgType))
                    return Wrap("CAST(to_char(CAST((", expr, ") AS timestamp), '" + fmt.Replace("'", "''") + "') AS " + pgType + ")");
            }
            return Wrap("CAST((", expr, ") AS " + pgType + ")");
        }

        /// <summary>Bare words: LIKE → ILIKE (case-insensitive like SQL_Latin1_General_CP1_CI_AS), CURRENT_TIMESTAMP, float literals.</summary>
        static void Words(List<Tok> ts)
        {
            for (int i = 0; i < ts.Count; i++)
            {
                var t = ts[i];
                if (t.Is("like")) ts[i] = Tok.Raw("ILIKE");
                else if (t.Is("current_timestamp")) ts[i] = Tok.Raw("LOCALTIMESTAMP");
                else if (t.Kind == TokKind.Num && (t.Text.Contains('e') || t.Text.Contains('E')))
                    ts[i] = Tok.Raw("CAST(" + t.Text + " AS double precision)");   // 1E0 is a float in T-SQL
            }
        }

        static readonly HashSet<string> NotAlias = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "where", "on", "left", "right", "inner", "outer", "cross", "full", "join", "order", "group", "union",
            "having", "except", "intersect", "for", "option",
        };

        /// <summary>OUTER APPLY → LEFT JOIN LATERAL … ON true, CROSS APPLY → CROSS JOIN LATERAL.</summary>
        static void Apply(List<Tok> ts)
        {
            for (int i = 0; i + 1 < ts.Count; i++)
            {
                if (!ts[i + 1].Is("apply")) continue;
                if (ts[i].Is("cross"))
                {
                    ReplaceRange(ts, i, i + 1, new List<Tok> { Tok.Raw("CROSS JOIN LATERAL") });
                    continue;
                }
                if (!ts[i].Is("outer")) continue;
                ReplaceRange(ts, i, i + 1, new List<Tok> { Tok.Raw("LEFT JOIN LATERAL") });
                int j = i + 1;
                if (j < ts.Count && ts[j].Kind == TokKind.LParen) j = Close(ts, j) + 1;
                else
                {
                    while (j + 1 < ts.Count && ts[j].IsIdent && ts[j + 1].Kind == TokKind.Dot) j += 2;
                    if (j < ts.Count && ts[j].IsIdent) j++;
                    if (j < ts.Count && ts[j].Kind == TokKind.LParen) j = Close(ts, j) + 1;
                }
                if (j < ts.Count && ts[j].Is("as")) j++;
                if (j < ts.Count && ts[j].IsIdent && !NotAlias.Contains(ts[j].Text)) j++;
                if (j < ts.Count && ts[j].Kind == TokKind.LParen) j = Close(ts, j) + 1;  // column alias list
                ts.Insert(j, Tok.Raw("ON true"));
            }
        }

        /// <summary>SELECT [DISTINCT] TOP (n) … → SELECT [DISTINCT] … LIMIT n at the end of that SELECT's scope.</summary>
        static void Top(List<Tok> ts)
        {
            for (int i = ts.Count - 1; i > 0; i--)
            {
                if (!ts[i].Is("top")) continue;
                int sel = i - 1;
                if (ts[sel].IsAny("distinct", "all")) sel--;
                if (sel < 0 || !ts[sel].Is("select")) continue;
                List<Tok> count;
                int after;
                if (i + 1 < ts.Count && ts[i + 1].Kind == TokKind.LParen)
                {
                    int rp = Close(ts, i + 1);
                    count = ts.GetRange(i + 1, rp - i);
                    after = rp + 1;
                }
                else if (i + 1 < ts.Count && (ts[i + 1].Kind == TokKind.Num || ts[i + 1].Kind == TokKind.Raw))
                {
                    count = new List<Tok> { ts[i + 1] };
                    after = i + 2;
                }
                else throw new SqlRewriteException("Incorrect syntax near 'TOP'.");
                bool percent = after < ts.Count && ts[after].Is("percent");
                if (percent) after++;
                bool ties = after + 1 < ts.Count && ts[after].Is("with") && ts[after + 1].Is("ties");
                if (ties) after += 2;
                ts.RemoveRange(i, after - i);
                if (percent) continue;   // TOP 100 PERCENT: everything

                int depth = 0, j = i;
                bool wrap = false;
                for (; j < ts.Count; j++)
                {
                    var t = ts[j];
                    if (t.Kind == TokKind.LParen) depth++;
                    else if (t.Kind == TokKind.RParen) { if (depth == 0) break; depth--; }
                    else if (depth == 0 && t.IsAny("union", "except", "intersect")) { wrap = true; break; }
                    else if (depth == 0 && t.Kind == TokKind.Semi) break;
                }
                var limit = new List<Tok>();
                if (ties)
                {
                    limit.Add(Tok.Raw("FETCH FIRST"));
                    limit.AddRange(count);
                    limit.Add(Tok.Raw("ROWS WITH TIES"));
                }
                else
                {
                    limit.Add(Tok.Raw("LIMIT"));
                    limit.AddRange(count);
                }
                if (sel > 0 && ts[sel - 1].IsAny("union", "all", "except", "intersect")) wrap = true;
                if (wrap) limit.Add(Tok.Raw(")"));
                ts.InsertRange(j, limit);
                if (wrap) ts.Insert(sel, Tok.Raw("("));
            }
        }

        // ---------------------------------------------------------------- text

        public static string Emit(List<Tok> ts, bool raw)
        {
            var sb = new StringBuilder();
            Tok prev = null;
            foreach (var t in ts)
            {
                string s;
                switch (t.Kind)
                {
                    case TokKind.Word:
                        if (raw) s = t.Text;
                        else if (t.Text.StartsWith("#")) s = QuoteIdent(t.Text);
                        else s = t.Text.ToLowerInvariant();
                        break;
                    case TokKind.QuotedId: s = raw ? "[" + t.Text + "]" : QuoteIdent(t.Text); break;
                    case TokKind.Str: s = "'" + t.Text.Replace("'", "''") + "'"; break;
                    case TokKind.Binary: s = raw ? "0x" + t.Text : "'\\x" + t.Text.ToLowerInvariant() + "'::bytea"; break;
                    case TokKind.Op: s = !raw && t.Text == "!=" ? "<>" : !raw && t.Text == "!<" ? ">=" : !raw && t.Text == "!>" ? "<=" : t.Text; break;
                    default: s = t.Text; break;
                }
                bool space = prev != null &&
                             prev.Kind != TokKind.LParen && prev.Kind != TokKind.Dot &&
                             t.Kind != TokKind.RParen && t.Kind != TokKind.Comma && t.Kind != TokKind.Dot && t.Kind != TokKind.Semi &&
                             !(t.Kind == TokKind.LParen && (prev.Kind == TokKind.Word || prev.Kind == TokKind.QuotedId) && !IsSpacedWord(prev));
                if (space) sb.Append(' ');
                sb.Append(s);
                prev = t;
            }
            return sb.ToString();
        }

        static bool IsSpacedWord(Tok t) => t.Kind == TokKind.Word && Keywords.Contains(t.Text) &&
                                           !t.IsAny("count", "sum", "avg", "min", "max", "cast", "convert");

        public static string QuoteIdent(string name) => "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
    }
}
