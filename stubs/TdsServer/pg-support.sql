-- Stand-in for Microsoft SQL Server (a small TDS server that runs every statement on PostgreSQL), written for QuadaVan.
-- This file: what the stand-in's T-SQL rewrites rely on in the database (functions, operators, aggregates, casts).
-- It is idempotent: scripts/db.sh loads it into every new database and again on every start.

-- String columns are citext: '=', '<>', LIKE/ILIKE, ORDER BY, GROUP BY, DISTINCT and UNIQUE compare case-insensitively,
-- as under SQL Server's default collation SQL_Latin1_General_CP1_CI_AS. (The stand-in binds nvarchar parameters
-- as "unknown", so a parameter compared with a citext column takes the column's type and compares case-insensitively.)
CREATE EXTENSION IF NOT EXISTS citext;

-- ---------------------------------------------------------------- bit columns are boolean: boolean = 1 / 0

CREATE OR REPLACE FUNCTION public.tsql_bool_eq_int(boolean, integer) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 = ($2 <> 0)';
CREATE OR REPLACE FUNCTION public.tsql_int_eq_bool(integer, boolean) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT ($1 <> 0) = $2';
CREATE OR REPLACE FUNCTION public.tsql_bool_ne_int(boolean, integer) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 <> ($2 <> 0)';
CREATE OR REPLACE FUNCTION public.tsql_int_ne_bool(integer, boolean) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT ($1 <> 0) <> $2';

DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'boolean'::regtype AND oprright = 'integer'::regtype
                   AND oprcode <> 0::regproc) THEN
        CREATE OPERATOR public.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.tsql_bool_eq_int,
                                  COMMUTATOR = =, NEGATOR = <>);
    END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'integer'::regtype AND oprright = 'boolean'::regtype
                   AND oprcode <> 0::regproc) THEN
        CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.tsql_int_eq_bool,
                                  COMMUTATOR = =, NEGATOR = <>);
    END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '<>' AND oprleft = 'boolean'::regtype AND oprright = 'integer'::regtype
                   AND oprcode <> 0::regproc) THEN
        CREATE OPERATOR public.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.tsql_bool_ne_int,
                                   COMMUTATOR = <>, NEGATOR = =);
    END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '<>' AND oprleft = 'integer'::regtype AND oprright = 'boolean'::regtype
                   AND oprcode <> 0::regproc) THEN
        CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.tsql_int_ne_bool,
                                   COMMUTATOR = <>, NEGATOR = =);
    END IF;
END
$$;

-- SET active = 1 / INSERT … VALUES (1) into a boolean column: let int → boolean apply on assignment,
-- as SQL Server converts 1/0 to bit. (Explicit CAST(x AS boolean) works anyway.)
UPDATE pg_cast SET castcontext = 'a'
 WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype AND castcontext = 'e';

-- ---------------------------------------------------------------- string + string, datetime + number of days

DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
        CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = pg_catalog.textcat);
    END IF;
END
$$;

CREATE OR REPLACE FUNCTION public.tsql_ts_plus_days(timestamp, integer) RETURNS timestamp
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 + make_interval(days => $2)';
CREATE OR REPLACE FUNCTION public.tsql_ts_minus_days(timestamp, integer) RETURNS timestamp
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1 - make_interval(days => $2)';
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'timestamp'::regtype AND oprright = 'integer'::regtype) THEN
        CREATE OPERATOR public.+ (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = public.tsql_ts_plus_days);
    END IF;
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '-' AND oprleft = 'timestamp'::regtype AND oprright = 'integer'::regtype) THEN
        CREATE OPERATOR public.- (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = public.tsql_ts_minus_days);
    END IF;
END
$$;

-- ---------------------------------------------------------------- SUM / AVG with SQL Server's result types
-- SUM(int) is int and AVG(int) is int (truncated) on SQL Server; PostgreSQL gives bigint and numeric.
-- The stand-in rewrites SUM( → tsql_sum( and AVG( → tsql_avg(; the overloads follow the argument type.

CREATE OR REPLACE FUNCTION public.tsql_sum_int2_sf(integer, smallint) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE coalesce($1, 0) + $2 END';
CREATE OR REPLACE FUNCTION public.tsql_sum_float4_sf(double precision, real) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE coalesce($1, 0) + $2 END';

CREATE OR REPLACE AGGREGATE public.tsql_sum(smallint) (SFUNC = public.tsql_sum_int2_sf, STYPE = integer);
CREATE OR REPLACE AGGREGATE public.tsql_sum(integer) (SFUNC = pg_catalog.int4pl, STYPE = integer);
CREATE OR REPLACE AGGREGATE public.tsql_sum(bigint) (SFUNC = pg_catalog.int8pl, STYPE = bigint);
CREATE OR REPLACE AGGREGATE public.tsql_sum(numeric) (SFUNC = pg_catalog.numeric_add, STYPE = numeric);
CREATE OR REPLACE AGGREGATE public.tsql_sum(real) (SFUNC = public.tsql_sum_float4_sf, STYPE = double precision);
CREATE OR REPLACE AGGREGATE public.tsql_sum(double precision) (SFUNC = pg_catalog.float8pl, STYPE = double precision);
CREATE OR REPLACE AGGREGATE public.tsql_sum(interval) (SFUNC = pg_catalog.interval_pl, STYPE = interval);

-- int avg: state {count, sum} from int4_avg_accum / int2_avg_accum, result truncated toward zero like SQL Server
CREATE OR REPLACE FUNCTION public.tsql_avg_int_final(bigint[]) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1[1] = 0 THEN NULL ELSE ($1[2] / $1[1])::integer END';
CREATE OR REPLACE AGGREGATE public.tsql_avg(smallint)
    (SFUNC = pg_catalog.int2_avg_accum, STYPE = bigint[], INITCOND = '{0,0}', FINALFUNC = public.tsql_avg_int_final);
CREATE OR REPLACE AGGREGATE public.tsql_avg(integer)
    (SFUNC = pg_catalog.int4_avg_accum, STYPE = bigint[], INITCOND = '{0,0}', FINALFUNC = public.tsql_avg_int_final);

-- bigint / numeric avg: state {count, sum} as numeric
CREATE OR REPLACE FUNCTION public.tsql_avg_num_sf(numeric[], numeric) RETURNS numeric[]
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE ARRAY[$1[1] + 1, $1[2] + $2] END';
CREATE OR REPLACE FUNCTION public.tsql_avg_int8_sf(numeric[], bigint) RETURNS numeric[]
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 IS NULL THEN $1 ELSE ARRAY[$1[1] + 1, $1[2] + $2] END';
CREATE OR REPLACE FUNCTION public.tsql_avg_bigint_final(numeric[]) RETURNS bigint
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1[1] = 0 THEN NULL ELSE trunc($1[2] / $1[1])::bigint END';
-- AVG(decimal(p,s)) is decimal(38, max(s,6)) on SQL Server
CREATE OR REPLACE FUNCTION public.tsql_avg_numeric_final(numeric[]) RETURNS numeric
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $1[1] = 0 THEN NULL ELSE round($1[2] / $1[1], greatest(scale($1[2]), 6)) END';
CREATE OR REPLACE AGGREGATE public.tsql_avg(bigint)
    (SFUNC = public.tsql_avg_int8_sf, STYPE = numeric[], INITCOND = '{0,0}', FINALFUNC = public.tsql_avg_bigint_final);
CREATE OR REPLACE AGGREGATE public.tsql_avg(numeric)
    (SFUNC = public.tsql_avg_num_sf, STYPE = numeric[], INITCOND = '{0,0}', FINALFUNC = public.tsql_avg_numeric_final);
CREATE OR REPLACE AGGREGATE public.tsql_avg(real)
    (SFUNC = pg_catalog.float4_accum, STYPE = double precision[], INITCOND = '{0,0,0}', FINALFUNC = pg_catalog.float8_avg);
CREATE OR REPLACE AGGREGATE public.tsql_avg(double precision)
    (SFUNC = pg_catalog.float8_accum, STYPE = double precision[], INITCOND = '{0,0,0}', FINALFUNC = pg_catalog.float8_avg);
CREATE OR REPLACE AGGREGATE public.tsql_avg(interval) (SFUNC = pg_catalog.interval_accum, STYPE = interval[],
    INITCOND = '{0 second,0 second}', FINALFUNC = pg_catalog.interval_avg);

-- ---------------------------------------------------------------- identity

-- SCOPE_IDENTITY() / @@IDENTITY → CAST(tsql_scope_identity() AS numeric(38,0)): the last identity value of this
-- session, NULL (not an error) before the first insert.
CREATE OR REPLACE FUNCTION public.tsql_scope_identity() RETURNS numeric
    LANGUAGE plpgsql VOLATILE AS $$
BEGIN
    RETURN lastval();
EXCEPTION WHEN object_not_in_prerequisite_state THEN
    RETURN NULL;
END
$$;

-- After rows were inserted with explicit identity values (start data, SET IDENTITY_INSERT … OFF): move the
-- identity sequences of table t past the highest value, so that the next generated value is free.
CREATE OR REPLACE FUNCTION public.tsql_reseed_identity(t text) RETURNS void
    LANGUAGE plpgsql VOLATILE AS $$
DECLARE
    col record;
    seq text;
    mx bigint;
BEGIN
    FOR col IN SELECT a.attname FROM pg_attribute a
               WHERE a.attrelid = t::regclass AND a.attnum > 0 AND NOT a.attisdropped
                 AND (a.attidentity <> '' OR pg_get_serial_sequence(t, a.attname) IS NOT NULL)
    LOOP
        seq := pg_get_serial_sequence(t, col.attname);
        CONTINUE WHEN seq IS NULL;
        EXECUTE format('SELECT max(%I) FROM %s', col.attname, t) INTO mx;
        IF mx IS NULL THEN
            PERFORM setval(seq, 1, false);
        ELSE
            PERFORM setval(seq, mx, true);
        END IF;
    END LOOP;
END
$$;

-- Every table of the public schema at once (for the start data scripts).
CREATE OR REPLACE FUNCTION public.tsql_reseed_all_identities() RETURNS void
    LANGUAGE plpgsql VOLATILE AS $$
DECLARE
    r record;
BEGIN
    FOR r IN SELECT c.oid::regclass::text AS t FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
             WHERE n.nspname = 'public' AND c.relkind = 'r'
    LOOP
        PERFORM public.tsql_reseed_identity(r.t);
    END LOOP;
END
$$;

-- ---------------------------------------------------------------- dates

-- DATEDIFF(unit, a, b): the number of unit boundaries crossed from a to b, as on SQL Server.
CREATE OR REPLACE FUNCTION public.tsql_datediff(u text, a timestamp, b timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
SELECT CAST(CASE u
    WHEN 'year' THEN date_part('year', b) - date_part('year', a)
    WHEN 'quarter' THEN (date_part('year', b) * 4 + date_part('quarter', b)) - (date_part('year', a) * 4 + date_part('quarter', a))
    WHEN 'month' THEN (date_part('year', b) * 12 + date_part('month', b)) - (date_part('year', a) * 12 + date_part('month', a))
    WHEN 'day' THEN b::date - a::date
    WHEN 'dayofyear' THEN b::date - a::date
    WHEN 'weekday' THEN b::date - a::date
    WHEN 'week' THEN ((b::date - date_part('dow', b)::int) - (a::date - date_part('dow', a)::int)) / 7
    WHEN 'isoweek' THEN ((b::date - date_part('dow', b)::int) - (a::date - date_part('dow', a)::int)) / 7
    WHEN 'hour' THEN floor(date_part('epoch', date_trunc('hour', b) - date_trunc('hour', a)) / 3600)
    WHEN 'minute' THEN floor(date_part('epoch', date_trunc('minute', b) - date_trunc('minute', a)) / 60)
    WHEN 'second' THEN floor(date_part('epoch', date_trunc('second', b) - date_trunc('second', a)))
    WHEN 'millisecond' THEN floor(date_part('epoch', date_trunc('milliseconds', b) - date_trunc('milliseconds', a)) * 1000)
    WHEN 'microsecond' THEN floor(date_part('epoch', b - a) * 1000000)
END AS integer)
$$;

-- DATEADD(unit, n, x): n is truncated to a whole number as on SQL Server; month ends clamp as on SQL Server.
CREATE OR REPLACE FUNCTION public.tsql_dateadd(u text, n double precision, x timestamp) RETURNS timestamp
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE u
    WHEN 'year' THEN x + make_interval(years => trunc(n)::int)
    WHEN 'quarter' THEN x + make_interval(months => 3 * trunc(n)::int)
    WHEN 'month' THEN x + make_interval(months => trunc(n)::int)
    WHEN 'week' THEN x + make_interval(weeks => trunc(n)::int)
    WHEN 'isoweek' THEN x + make_interval(weeks => trunc(n)::int)
    WHEN 'day' THEN x + make_interval(days => trunc(n)::int)
    WHEN 'dayofyear' THEN x + make_interval(days => trunc(n)::int)
    WHEN 'weekday' THEN x + make_interval(days => trunc(n)::int)
    WHEN 'hour' THEN x + make_interval(hours => trunc(n)::int)
    WHEN 'minute' THEN x + make_interval(mins => trunc(n)::int)
    WHEN 'second' THEN x + make_interval(secs => trunc(n))
    WHEN 'millisecond' THEN x + make_interval(secs => trunc(n) / 1000.0)
    WHEN 'microsecond' THEN x + make_interval(secs => trunc(n) / 1000000.0)
END
$$;

-- DATEPART(week, x): weeks start on Sunday and week 1 holds January 1st (SQL Server's default DATEFIRST 7).
CREATE OR REPLACE FUNCTION public.tsql_datepart(u text, x timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE u
    WHEN 'week' THEN ((date_part('doy', x)::int - 1 + date_part('dow', date_trunc('year', x))::int) / 7) + 1
    ELSE floor(date_part(u, x))::int
END
$$;

-- ---------------------------------------------------------------- strings and numbers

-- CHARINDEX(find, s [, start]): 1-based, 0 when absent, case-insensitive like the default collation.
CREATE OR REPLACE FUNCTION public.tsql_charindex(f text, s text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS 'SELECT strpos(lower(s), lower(f))';
CREATE OR REPLACE FUNCTION public.tsql_charindex(f text, s text, st bigint) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE WHEN strpos(lower(substr(s, greatest(st, 1)::int)), lower(f)) = 0 THEN 0
            ELSE strpos(lower(substr(s, greatest(st, 1)::int)), lower(f)) + greatest(st, 1)::int - 1 END
$$;

-- PATINDEX('%pattern%', s) for plain LIKE patterns without [ ] classes.
CREATE OR REPLACE FUNCTION public.tsql_patindex(p text, s text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
SELECT coalesce((SELECT min(i) FROM generate_series(1, greatest(length(s), 1)) AS i
                 WHERE substr(s, i) ILIKE ltrim(p, '%')), 0)
$$;

-- ROUND(x, n, f): f <> 0 truncates.
CREATE OR REPLACE FUNCTION public.tsql_round(x numeric, n integer, f integer) RETURNS numeric
    LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN f <> 0 THEN trunc(x, n) ELSE round(x, n) END';
CREATE OR REPLACE FUNCTION public.tsql_round(x double precision, n integer, f integer) RETURNS double precision
    LANGUAGE sql IMMUTABLE AS 'SELECT (CASE WHEN f <> 0 THEN trunc(x::numeric, n) ELSE round(x::numeric, n) END)::double precision';
-- ROUND(float, n), which PostgreSQL has only for numeric
CREATE OR REPLACE FUNCTION public.round(x double precision, n integer) RETURNS double precision
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT round(x::numeric, n)::double precision';

-- STR(x [, length [, decimals]]): right-aligned text, '*' when it does not fit.
CREATE OR REPLACE FUNCTION public.str(x double precision, width integer DEFAULT 10, decimals integer DEFAULT 0) RETURNS text
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE WHEN x IS NULL THEN NULL
            WHEN length(v) > width THEN repeat('*', width)
            ELSE lpad(v, width) END
  FROM (SELECT to_char(round(x::numeric, least(greatest(decimals, 0), 16)),
                       'FM999999999999999999990' || CASE WHEN decimals > 0 THEN '.' || repeat('0', least(decimals, 16)) ELSE '' END) AS v) s
$$;

-- ISNUMERIC(x): 1 when x reads as a number.
CREATE OR REPLACE FUNCTION public.isnumeric(x text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$
SELECT CASE WHEN x ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END
$$;

CREATE OR REPLACE FUNCTION public.square(x double precision) RETURNS double precision
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT x * x';
