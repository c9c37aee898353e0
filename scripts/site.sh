#!/usr/bin/env bash
# Starts and stops QuadaVan on this machine, everything on 127.0.0.1:
# the database (scripts/db.sh: PostgreSQL and the SQL Server stand-in), the mail stand-in (stubs/SmtpSink, port 2525,
# mails written to .data/mail), the PayPal and official-site stand-ins (stubs/OuterSites, ports 8082 and 8081), the web
# application under fastcgi-mono-server4 (port 9001) and nginx (port 8080).
#
#   scripts/site.sh start [KEY=VALUE...]   build, start everything, print the site's address (idempotent); the
#                                          settings given go into the untracked QuadaVan/src/Local.config
#   scripts/site.sh start desktop [KEY=VALUE...]   the same as the installed desktop product: IsWebSite=false, OfficalSite
#                                          at the official-site stand-in, UploadDir (backups) the site's Upload folder
#   scripts/site.sh stop      stop everything
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
DATA="$ROOT/.data"
SITE="$ROOT/QuadaVan/src"
WEBPORT=8080
FCGIPORT=9001
SMTPPORT=2525
OFFICIALPORT=8081
PAYPALPORT=8082

say() { echo "site.sh: $*"; }

port_open() {
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null
}

wait_port() {
    for _ in $(seq 1 120); do
        port_open "$1" && return 0
        sleep 0.5
    done
    say "nothing answers on 127.0.0.1:$1 (see $DATA/*.log)" >&2
    return 1
}

stop_pid() {
    if [ -f "$1" ]; then
        kill "$(cat "$1")" 2>/dev/null || true
        rm -f "$1"
    fi
    for _ in $(seq 1 40); do
        port_open "$2" || return 0
        sleep 0.25
    done
}

# Web.config's <appSettings file="Local.config"> adds this untracked file: a fresh CPAPassword known to nobody, and the
# KEY=VALUE settings given to start (e.g. IsWebSite=false) but CPAPassword: the random one stands. The site reads it when it starts.
settings() {
    { echo "<appSettings>"
      echo "  <add key=\"CPAPassword\" value=\"$(head -c 24 /dev/urandom | base64 | tr -d '/+=')\" />"
      for setting in "$@"; do
          [ "${setting%%=*}" != CPAPassword ] || continue
          echo "  <add key=\"${setting%%=*}\" value=\"${setting#*=}\" />"
      done
      echo "</appSettings>"; } > "$SITE/Local.config"
}

start() {
    if [ "${1:-}" = desktop ]; then
        shift
        set -- IsWebSite=false OfficalSite=http://127.0.0.1:$OFFICIALPORT UploadDir="$SITE/Upload/" "$@"
    fi
    mkdir -p "$DATA/mail" "$DATA/nginx" "$DATA/lib" "$SITE/Upload"
    settings "$@"
    "$ROOT/scripts/db.sh" start
    dotnet build "$ROOT/QuadaVan.sln" -nologo -v q
    if ! port_open $SMTPPORT; then
        dotnet build "$ROOT/stubs/SmtpSink" -c Release -nologo -v q
        nohup dotnet "$ROOT/stubs/SmtpSink/bin/Release/net10.0/SmtpSink.dll" $SMTPPORT "$DATA/mail" > "$DATA/smtp.log" 2>&1 < /dev/null &
        echo $! > "$DATA/smtp.pid"
        wait_port $SMTPPORT
    fi
    if ! port_open $PAYPALPORT; then
        dotnet build "$ROOT/stubs/OuterSites" -c Release -nologo -v q
        nohup dotnet "$ROOT/stubs/OuterSites/bin/Release/net10.0/OuterSites.dll" $PAYPALPORT $OFFICIALPORT "http://127.0.0.1:$WEBPORT" \
            > "$DATA/outersites.log" 2>&1 < /dev/null &
        echo $! > "$DATA/outersites.pid"
        wait_port $PAYPALPORT
    fi
    if ! port_open $FCGIPORT; then
        gcc -shared -fPIC -o "$DATA/lib/libwininet.so" "$ROOT/stubs/Wininet/wininet.c"
        (cd "$SITE" || exit 1
         LD_LIBRARY_PATH="$DATA/lib" MONO_THREADS_PER_CPU=16 nohup fastcgi-mono-server4 /applications=/:"$SITE"/ /socket=tcp:127.0.0.1:$FCGIPORT \
            /logfile="$DATA/fastcgi.log" /loglevels=Standard > "$DATA/fastcgi.out" 2>&1 < /dev/null &
         echo $! > "$DATA/fastcgi.pid")
        wait_port $FCGIPORT
    fi
    if ! port_open $WEBPORT; then
        sed -e "s|@DATA@|$DATA|g" -e "s|@SITE@|$SITE|g" -e "s|@WEBPORT@|$WEBPORT|g" -e "s|@FCGIPORT@|$FCGIPORT|g" \
            "$ROOT/scripts/nginx.conf" > "$DATA/nginx/nginx.conf"
        nginx -c "$DATA/nginx/nginx.conf" -p "$DATA/nginx" > "$DATA/nginx/start.log" 2>&1 < /dev/null
        wait_port $WEBPORT
    fi
    say "QuadaVan runs at http://127.0.0.1:$WEBPORT/ (mail lands in $DATA/mail)"
}

stop() {
    if [ -f "$DATA/nginx/nginx.pid" ]; then
        nginx -c "$DATA/nginx/nginx.conf" -p "$DATA/nginx" -s stop 2>/dev/null || true
    fi
    stop_pid "$DATA/fastcgi.pid" $FCGIPORT
    stop_pid "$DATA/smtp.pid" $SMTPPORT
    stop_pid "$DATA/outersites.pid" $PAYPALPORT
    "$ROOT/scripts/db.sh" stop
}

case "${1:-}" in
    start) shift; start "$@" ;;
    stop) stop ;;
    *) echo "usage: scripts/site.sh start [desktop] [KEY=VALUE...]|stop" >&2; exit 2 ;;
esac
