#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:${PORT:-8080}/ in the foreground: fastcgi-mono-server4 behind nginx.
# Argument: the web root (default src/, built by dotnet build). Creates App_Data/site.db from schema.sql and
# seed.sql when it is missing.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "${1:-$here/src}" && pwd)
port=${PORT:-8080}
db=$root/App_Data/site.db
if [ ! -f "$db" ]; then
  sqlite3 "$db" < "$root/App_Data/schema.sql"
  sqlite3 "$db" < "$root/App_Data/seed.sql"
fi
run=$(mktemp -d /tmp/norvovex.XXXXXX)
sed -e "s#@ROOT@#$root#g; s#@PORT@#$port#g; s#@RUN@#$run#g" "$here/tools/nginx.conf" > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$root" /socket=unix:"$run/fcgi.sock" > "$run/fastcgi.log" 2>&1 &
fcgi=$!
trap 'kill $fcgi 2>/dev/null; rm -rf "$run"' EXIT
echo "Norvovex CMS on http://127.0.0.1:$port/ (log: $run/fastcgi.log)"
nginx -c "$run/nginx.conf"
