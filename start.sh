#!/usr/bin/env bash
# Serves the site SITE (default src) on 127.0.0.1:PORT (default 8080): fastcgi-mono-server4 runs the
# ASP.NET site, nginx in front of it. Stays in the foreground; ending it stops both.
set -euo pipefail
cd "$(dirname "$0")"
SITE=$(cd "${SITE:-src}" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1000))}
RUN=$(mktemp -d)
chmod 755 "$RUN"  # nginx workers write request bodies here

cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT &
FCGI_PID=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" &
NGINX_PID=$!
trap 'kill $FCGI_PID $NGINX_PID 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
wait -n
