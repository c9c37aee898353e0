#!/usr/bin/env bash
# Starts and stops the database of QuadaVan on this machine: a PostgreSQL 15 cluster in <repo>/.data/pg
# (run as user postgres, 127.0.0.1:54320 only) and the SQL Server stand-in stubs/TdsServer (127.0.0.1:14330),
# which speaks TDS to the application's SqlClient and runs every statement on that cluster's database `quadavan`.
#
#   scripts/db.sh start     create the cluster and the database when they are new, start both (idempotent)
#   scripts/db.sh stop      stop both
#   scripts/db.sh restart   stop, then start
#   scripts/db.sh status    say what runs
#   scripts/db.sh psql ...  psql on the database (extra arguments are passed on)
#
# A new database gets stubs/TdsServer/pg-support.sql, then every Zero.DatabaseProvider/sql/*.sql in name order.
# pg-support.sql is idempotent and is loaded again on every start.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
DATA="$ROOT/.data"
PGDATA="$DATA/pg"
PGRUN="$DATA/pgrun"            # unix socket directory and nothing else
if [ "${#PGRUN}" -gt 80 ]; then  # a unix socket path must stay short
    PGRUN="/tmp/quadavan-pgrun-$(echo "$ROOT" | md5sum | cut -c1-8)"
fi
PGLOG="$DATA/pg.log"
PGBIN=/usr/lib/postgresql/15/bin
PGPORT="${QUADAVAN_PG_PORT:-54320}"     # the ports can be moved for a second copy of the repository
DBNAME=quadavan
TDSPORT="${QUADAVAN_TDS_PORT:-14330}"
TDSDIR="$ROOT/stubs/TdsServer"
TDSBIN="$TDSDIR/bin/Release/net10.0"
TDSDLL="$TDSBIN/TdsServer.dll"
TDSPID="$DATA/tds.pid"
TDSLOG="$DATA/tds.log"
SUPPORT_SQL="$TDSDIR/pg-support.sql"
SCHEMA_DIR="$ROOT/Zero.DatabaseProvider/sql"

say() { echo "db.sh: $*"; }
die() { echo "db.sh: $*" >&2; exit 1; }

# Run a command as user postgres (the cluster refuses to run as root).
as_pg() {
    if [ "$(id -u)" = "0" ]; then
        runuser -u postgres -- "$@"
    elif [ "$(id -un)" = "postgres" ]; then
        "$@"
    else
        die "run this as root (or as postgres)"
    fi
}

psql_db() {
    # psql as root works too: trust authentication on 127.0.0.1 only
    PGOPTIONS="-c client_min_messages=warning" "$PGBIN/psql" -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p "$PGPORT" -U postgres "$@"
}

is_root() { [ "$(id -u)" = "0" ]; }

port_open() {
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null
}

pg_running() {
    [ -f "$PGDATA/PG_VERSION" ] && as_pg "$PGBIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1
}

tds_pid() {
    local pid
    [ -f "$TDSPID" ] || return 1
    pid="$(cat "$TDSPID" 2>/dev/null || true)"
    [ -n "$pid" ] && [ -r "/proc/$pid/cmdline" ] || return 1
    tr '\0' ' ' < "/proc/$pid/cmdline" | grep -q 'TdsServer' || return 1
    echo "$pid"
}

# postgres must be able to reach $DATA: make every parent directory traversable (x only) where it is not.
open_path_for_postgres() {
    local d="" part
    local IFS=/
    for part in ${DATA#/}; do
        d="$d/$part"
        if ! as_pg test -x "$d" 2>/dev/null; then
            say "making $d traversable for user postgres (chmod o+x)"
            chmod o+x "$d"
        fi
    done
}

start_pg() {
    mkdir -p "$DATA"
    [ -x "$PGBIN/initdb" ] || die "$PGBIN/initdb not found: apt-get install postgresql (15)"
    if is_root; then
        chown postgres:postgres "$DATA" 2>/dev/null || true
        open_path_for_postgres
    fi
    if [ ! -f "$PGDATA/PG_VERSION" ]; then
        say "creating the PostgreSQL cluster in $PGDATA"
        rm -rf "$PGDATA"
        mkdir -p "$PGDATA"
        if is_root; then chown postgres:postgres "$PGDATA"; fi
        chmod 700 "$PGDATA"
        as_pg "$PGBIN/initdb" -D "$PGDATA" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >"$DATA/initdb.log" 2>&1 \
            || { cat "$DATA/initdb.log" >&2; die "initdb failed"; }
        cat >>"$PGDATA/postgresql.conf" <<EOF

# QuadaVan (scripts/db.sh): local only
listen_addresses = '127.0.0.1'
port = $PGPORT
max_connections = 200
fsync = on
EOF
    fi
    mkdir -p "$PGRUN"
    touch "$PGLOG"
    if is_root; then chown postgres:postgres "$PGRUN" "$PGLOG"; fi
    if pg_running; then
        say "PostgreSQL already runs (127.0.0.1:$PGPORT)"
    else
        # a stale pid file from a killed server is handled by pg_ctl/postgres itself
        as_pg "$PGBIN/pg_ctl" -D "$PGDATA" -l "$PGLOG" -w -t 60 \
            -o "-c listen_addresses=127.0.0.1 -p $PGPORT -k $PGRUN" start >/dev/null \
            || { tail -n 30 "$PGLOG" >&2; die "PostgreSQL did not start"; }
        say "PostgreSQL started (127.0.0.1:$PGPORT, data $PGDATA)"
    fi
    for _ in $(seq 1 60); do
        "$PGBIN/pg_isready" -q -h 127.0.0.1 -p "$PGPORT" && break
        sleep 0.5
    done
}

create_db() {
    local exists
    exists="$(psql_db -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$DBNAME'")"
    if [ "$exists" != "1" ]; then
        say "creating database $DBNAME"
        psql_db -d postgres -c "CREATE DATABASE $DBNAME TEMPLATE template0 ENCODING 'UTF8'"
        if ! load_new_db; then
            psql_db -d postgres -c "DROP DATABASE IF EXISTS $DBNAME" || true
            die "loading the schema failed; database $DBNAME dropped again"
        fi
    else
        psql_db -d "$DBNAME" -f "$SUPPORT_SQL" >/dev/null
    fi
}

load_new_db() {
    psql_db -d "$DBNAME" -f "$SUPPORT_SQL" >/dev/null || return 1
    if [ -d "$SCHEMA_DIR" ]; then
        local f
        while IFS= read -r f; do
            say "loading ${f#"$ROOT"/}"
            psql_db -d "$DBNAME" -f "$f" >/dev/null || return 1
        done < <(find "$SCHEMA_DIR" -maxdepth 1 -type f -name '*.sql' | LC_ALL=C sort)
    else
        say "no ${SCHEMA_DIR#"$ROOT"/} yet: database $DBNAME has no tables"
    fi
}

build_tds() {
    # build when the program is missing or any of its sources is newer than it
    if [ -f "$TDSDLL" ] && [ -z "$(find "$TDSDIR" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$TDSDLL")" ]; then
        return 0
    fi
    say "building the SQL Server stand-in (stubs/TdsServer)"
    (cd "$TDSDIR" && dotnet build -c Release -nologo -v q TdsServer.csproj >"$DATA/tds-build.log" 2>&1) \
        || { tail -n 40 "$DATA/tds-build.log" >&2; die "building stubs/TdsServer failed (log: $DATA/tds-build.log)"; }
    touch "$TDSDLL"
}

start_tds() {
    local pid
    if pid="$(tds_pid)"; then
        if port_open "$TDSPORT"; then
            say "SQL Server stand-in already runs (pid $pid, 127.0.0.1:$TDSPORT)"
            return 0
        fi
    fi
    port_open "$TDSPORT" && die "port $TDSPORT is taken by another program"
    build_tds
    # setsid: the stand-in outlives the shell that started it
    setsid nohup dotnet "$TDSDLL" --port "$TDSPORT" --pg-host 127.0.0.1 --pg-port "$PGPORT" \
        --pg-user postgres --database "$DBNAME" >>"$TDSLOG" 2>&1 </dev/null &
    echo $! >"$TDSPID"
    for _ in $(seq 1 100); do
        if port_open "$TDSPORT"; then
            say "SQL Server stand-in started (pid $(cat "$TDSPID"), 127.0.0.1:$TDSPORT, log $TDSLOG)"
            return 0
        fi
        # the process itself, not its command line: right after the fork it still reads as bash
        kill -0 "$(cat "$TDSPID")" 2>/dev/null || { tail -n 30 "$TDSLOG" >&2; die "the SQL Server stand-in exited"; }
        sleep 0.2
    done
    die "the SQL Server stand-in does not answer on port $TDSPORT (log $TDSLOG)"
}

stop_tds() {
    local pid
    if pid="$(tds_pid)"; then
        kill "$pid" 2>/dev/null || true
        for _ in $(seq 1 50); do
            [ -d "/proc/$pid" ] || break
            sleep 0.1
        done
        [ -d "/proc/$pid" ] && kill -9 "$pid" 2>/dev/null || true
        say "SQL Server stand-in stopped"
    fi
    rm -f "$TDSPID"
}

stop_pg() {
    if pg_running; then
        as_pg "$PGBIN/pg_ctl" -D "$PGDATA" -m fast -w stop >/dev/null
        say "PostgreSQL stopped"
    fi
}

case "${1:-}" in
    start)
        start_pg
        create_db
        start_tds
        ;;
    stop)
        stop_tds
        stop_pg
        ;;
    restart)
        stop_tds
        stop_pg
        start_pg
        create_db
        start_tds
        ;;
    status)
        if pg_running; then say "PostgreSQL runs on 127.0.0.1:$PGPORT"; else say "PostgreSQL is stopped"; fi
        if pid="$(tds_pid)"; then say "SQL Server stand-in runs (pid $pid) on 127.0.0.1:$TDSPORT"; else say "SQL Server stand-in is stopped"; fi
        ;;
    psql)
        shift
        exec "$PGBIN/psql" -X -h 127.0.0.1 -p "$PGPORT" -U postgres -d "$DBNAME" "$@"
        ;;
    *)
        echo "usage: $0 start|stop|restart|status|psql [args]" >&2
        exit 2
        ;;
esac
