#!/usr/bin/env bash
# Stops what scripts/start.sh started: nginx, fastcgi-mono-server4 and PostgreSQL.
. "$(dirname "$0")/common.sh"
[ -f "$RUN/nginx/nginx.pid" ] && nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx/" -s stop 2>/dev/null
if [ -f "$RUN/fcgi.pid" ]; then
  pid=$(cat "$RUN/fcgi.pid"); pkill -P "$pid" 2>/dev/null; kill "$pid" 2>/dev/null; rm -f "$RUN/fcgi.pid"
fi
pkill -f "fastcgi-mono-server4.exe /applications=/:$SITE" 2>/dev/null
[ -f "$PGDATA/PG_VERSION" ] && runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA" stop -m fast >/dev/null 2>&1
echo stopped
true
