#!/usr/bin/env bash
# Starts the program: installs what is missing, builds, starts PostgreSQL (127.0.0.1, .run/pgdata),
# fastcgi-mono-server4 and nginx on http://127.0.0.1:8080/. scripts/stop.sh ends them.
set -e
. "$(dirname "$0")/common.sh"
bash "$ROOT/scripts/install.sh"
[ "$SKIP_BUILD" = 1 ] || bash "$ROOT/scripts/build.sh"
bash "$ROOT/scripts/db.sh"

# fastcgi-mono-server4
if [ -f "$RUN/fcgi.pid" ] && kill -0 "$(cat "$RUN/fcgi.pid")" 2>/dev/null; then kill "$(cat "$RUN/fcgi.pid")"; sleep 1; fi
export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT /printlog=True /loglevels=Standard \
  > "$RUN/logs/fastcgi.log" 2>&1 &
echo $! > "$RUN/fcgi.pid"

# nginx
mkdir -p "$RUN/nginx/logs"
cat > "$RUN/nginx/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/logs/error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx/logs/access.log;
  client_max_body_size 100m;
  client_body_temp_path $RUN/nginx/body;
  fastcgi_temp_path $RUN/nginx/fcgi;
  proxy_temp_path $RUN/nginx/proxy;
  uwsgi_temp_path $RUN/nginx/uwsgi;
  scgi_temp_path $RUN/nginx/scgi;
  server {
    listen 127.0.0.1:$HTTP_PORT;
    location / {
      root $SITE;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_read_timeout 600;
    }
  }
}
CONF
if [ -f "$RUN/nginx/nginx.pid" ] && kill -0 "$(cat "$RUN/nginx/nginx.pid")" 2>/dev/null; then
  nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx/" -s reload
else
  nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx/"
fi

# wait for the first answer (Mono compiles Global.asax and the first view)
for i in $(seq 1 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' --max-time 60 http://127.0.0.1:$HTTP_PORT/Error || true)
  [ "$code" = 200 ] && { echo "CydeTia is up on http://127.0.0.1:$HTTP_PORT/"; exit 0; }
  sleep 1
done
echo "CydeTia did not answer; see $RUN/logs/fastcgi.log" >&2
exit 1
