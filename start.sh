#!/usr/bin/env bash
# Builds the site and starts it: PostgreSQL (role, database and db/schema.sql where missing),
# Mono's FastCGI server on 127.0.0.1:9000 and nginx on 127.0.0.1:8080 in front of it.
set -e
cd "$(dirname "$0")"
mkdir -p run

dotnet build src -nologo -v q

service postgresql start >/dev/null
until runuser -u postgres -- pg_isready -q; do sleep 1; done
sql() { runuser -u postgres -- psql -qtAc "$1"; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'docreg'")" = 1 ] || sql "CREATE ROLE docreg LOGIN PASSWORD 'docreg'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'docreg'")" = 1 ] || sql "CREATE DATABASE docreg OWNER docreg"
PGPASSWORD=docreg PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U docreg -d docreg -v ON_ERROR_STOP=1 -f db/schema.sql

# A second start replaces the servers of the first.
[ -f run/fastcgi.pid ] && kill "$(cat run/fastcgi.pid)" 2>/dev/null || true
[ -f run/nginx.pid ] && kill "$(cat run/nginx.pid)" 2>/dev/null || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 &
echo $! > run/fastcgi.pid
nginx -p "$PWD/" -c "$PWD/conf/nginx.conf"

# The first request compiles the pages.
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break
    sleep 2
done
curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx
echo "The site is at http://127.0.0.1:8080/Login.aspx"
