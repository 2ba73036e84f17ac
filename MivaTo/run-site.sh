#!/usr/bin/env bash
# Serves the MivaTo site (web/, or WEBROOT) on 127.0.0.1:PORT in the foreground: nginx in front of
# fastcgi-mono-server4, both with their config and temp files in a folder of their own.
# Stops both servers when it ends (Ctrl+C, or a signal).
set -euo pipefail
port=${1:?usage: run-site.sh PORT [WEBROOT]}
web=$(cd "${2:-$(dirname "$0")/web}" && pwd)
run=$(mktemp -d /tmp/mivato-site.XXXXXX)

cat > "$run/nginx.conf" <<CONF
daemon off;
user $(id -un);
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$port;
        root $web;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF

fastcgi-mono-server4 --applications=/:"$web" --socket=unix --filename="$run/fastcgi.sock" >"$run/fastcgi.log" 2>&1 &
fastcgi=$!
nginx -c "$run/nginx.conf" &
nginx=$!
trap 'kill $nginx $fastcgi 2>/dev/null; wait $nginx $fastcgi 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "MivaTo on http://127.0.0.1:$port/ (logs in $run)"
wait $nginx
