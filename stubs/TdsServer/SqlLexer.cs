// Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
// This file: the T-SQL tokenizer that the rewrites work on.
using System;
using System.Collections.Generic;
using System.Text;

namespace TdsServer
{
    public enum TokKind
    {
        Word,       // bare word: keyword, function name or identifier (also #temp)
        QuotedId,   // [bracketed] or "quoted" identifier; Text holds the name without quotes
        Str,        // string literal; Text holds the value (quotes removed, '' undone)
        Num,        // number literal
        Binary,     // 0x... literal; Text holds the hex digits
        Param,      // @name
        Var,        // @@name
        Op,         // operator: = <> < > <= >= + - * / % & | ^ ~ !< !> ::
        LParen,
        RParen,
        Comma,
        Dot,
        Semi,
        Raw,        // text produced by a rewrite, emitted as it is and never matched again
    }

    public sealed class Tok
    {
        public TokKind Kind;
        public string Text;

        public Tok(TokKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public static Tok Raw(string text) => new Tok(TokKind.Raw, text);

        /// <summary>A bare word equal to one of the given keywords, case-insensitively.</summary>
        public bool Is(string word) => Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);

        public bool IsAny(params string[] words)
        {
            if (Kind != TokKind.Word) return false;
            foreach (var w in words)
                if (string.Equals(Text, w, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        public bool IsIdent => Kind == TokKind.Word || Kind == TokKind.QuotedId;
        public string Lower => Text.ToLowerInvariant();

        public override string ToString() => Kind + ":" + Text;
    }

    public static class SqlLexer
    {
        public static List<Tok> Tokenize(string sql)
        {
            var list = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }

                // comments
                if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int depth = 0;
                    while (i < n)
                    {
                        if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                        else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                        else i++;
                    }
                    continue;
                }

                // N'unicode string'
                if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'')
                {
                    i++;
                    list.Add(new Tok(TokKind.Str, ReadQuoted(sql, ref i, '\'', '\'')));
                    continue;
                }
                if (c == '\'')
                {
                    list.Add(new Tok(TokKind.Str, ReadQuoted(sql, ref i, '\'', '\'')));
                    continue;
                }
                if (c == '[')
                {
                    list.Add(new Tok(TokKind.QuotedId, ReadQuoted(sql, ref i, '[', ']')));
                    continue;
                }
                if (c == '"')
                {
                    list.Add(new Tok(TokKind.QuotedId, ReadQuoted(sql, ref i, '"', '"')));
                    continue;
                }

                // @@variable, @param
                if (c == '@')
                {
                    int s = i;
                    bool isVar = i + 1 < n && sql[i + 1] == '@';
                    i += isVar ? 2 : 1;
                    while (i < n && IsWordChar(sql[i])) i++;
                    list.Add(new Tok(isVar ? TokKind.Var : TokKind.Param, sql.Substring(s, i - s)));
                    continue;
                }

                // 0x binary literal
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    int s = i + 2;
                    i = s;
                    while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    list.Add(new Tok(TokKind.Binary, sql.Substring(s, i - s)));
                    continue;
                }

                // numbers (a leading '.' only where it cannot be a qualifier dot)
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1]) && !PrevIsOperand(list)))
                {
                    int s = i;
                    while (i < n && char.IsDigit(sql[i])) i++;
                    if (i < n && sql[i] == '.') { i++; while (i < n && char.IsDigit(sql[i])) i++; }
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E'))
                    {
                        int save = i;
                        i++;
                        if (i < n && (sql[i] == '+' || sql[i] == '-')) i++;
                        if (i < n && char.IsDigit(sql[i])) { while (i < n && char.IsDigit(sql[i])) i++; }
                        else i = save;
                    }
                    list.Add(new Tok(TokKind.Num, sql.Substring(s, i - s)));
                    continue;
                }

                // words (also #temp and ##temp)
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int s = i;
                    i++;
                    while (i < n && IsWordChar(sql[i])) i++;
                    list.Add(new Tok(TokKind.Word, sql.Substring(s, i - s)));
                    continue;
                }

                switch (c)
                {
                    case '(': list.Add(new Tok(TokKind.LParen, "(")); i++; continue;
                    case ')': list.Add(new Tok(TokKind.RParen, ")")); i++; continue;
                    case ',': list.Add(new Tok(TokKind.Comma, ",")); i++; continue;
                    case '.': list.Add(new Tok(TokKind.Dot, ".")); i++; continue;
                    case ';': list.Add(new Tok(TokKind.Semi, ";")); i++; continue;
                }

                // operators, longest first
                string two = i + 1 < n ? sql.Substring(i, 2) : null;
                if (two != null && (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "!<" || two == "!>" ||
                                    two == "::" || two == "||" || two == "+=" || two == "-=" || two == "*=" || two == "/="))
                {
                    list.Add(new Tok(TokKind.Op, two));
                    i += 2;
                    continue;
                }
                list.Add(new Tok(TokKind.Op, c.ToString()));
                i++;
            }
            return list;
        }

        static bool PrevIsOperand(List<Tok> list)
        {
            if (list.Count == 0) return false;
            var k = list[list.Count - 1].Kind;
            return k == TokKind.Word || k == TokKind.QuotedId || k == TokKind.RParen || k == TokKind.Param;
        }

        public static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '@';

        static string ReadQuoted(string sql, ref int i, char open, char close)
        {
            // sql[i] == open
            var sb = new StringBuilder();
            i++;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(c);
                i++;
            }
            throw new SqlRewriteException("Unclosed quotation mark after the character string '" + sb + "'.", 105);
        }
    }

    public sealed class SqlRewriteException : Exception
    {
        public int Number;
        public SqlRewriteException(string message, int number = 102) : base(message) { Number = number; }
    }
}
