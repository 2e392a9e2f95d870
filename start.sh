#!/usr/bin/env bash
# Starts MariaDB, loads the schema, builds, then serves src/ on http://127.0.0.1:8080 until stopped.
set -e
cd "$(dirname "$0")"
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql < db/schema.sql
mysql -e "CREATE USER IF NOT EXISTS chat@127.0.0.1 IDENTIFIED BY 'chat'; GRANT ALL ON Chat.* TO chat@127.0.0.1"
dotnet build -nologo ChatMessages.csproj
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf -g 'daemon off;' &
trap 'kill $(jobs -p)' EXIT
trap exit INT TERM
wait
