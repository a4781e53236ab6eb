#!/usr/bin/env bash
# Starts Zallania WebOS: builds it, copies the site (web/) into a run folder so that what the run
# writes (App_Data, UserData, profiles) stays out of the checkout, and serves it with Mono's
# fastcgi-mono-server4 behind nginx, both on 127.0.0.1. Ctrl-C (or SIGTERM) stops both.
# Usage: ./start.sh [PORT] [RUN_FOLDER]     (ZALLANIA_NO_BUILD=1 skips the build)
set -e
root=$(cd "$(dirname "$0")" && pwd)
port=${1:-8080}
run=${2:-$(mktemp -d /tmp/zallania.XXXXXX)}
free_port() { python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }

[ -n "$ZALLANIA_NO_BUILD" ] || dotnet build "$root/build/Zallania.WebOS.csproj" -nologo -v quiet
mkdir -p "$run/nginx"
cp -r "$root/web" "$run/site"
fcgi_port=$(free_port)

cat > "$run/nginx/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
    access_log off;
    client_max_body_size 20m;
    client_body_temp_path $run/nginx/body;
    fastcgi_temp_path $run/nginx/fastcgi;
    proxy_temp_path $run/nginx/proxy;
    uwsgi_temp_path $run/nginx/uwsgi;
    scgi_temp_path $run/nginx/scgi;
    server {
        listen 127.0.0.1:$port;
        root $run/site;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fcgi_port;
        }
    }
}
CONF

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$run/site" /socket=tcp:127.0.0.1:$fcgi_port > "$run/fastcgi.log" 2>&1 &
fcgi_pid=$!
nginx -c "$run/nginx/nginx.conf" &
nginx_pid=$!
trap 'kill $nginx_pid $fcgi_pid 2>/dev/null; wait 2>/dev/null; exit 0' INT TERM EXIT
echo "Zallania WebOS: http://127.0.0.1:$port/  (run folder $run; Ctrl-C stops)"
wait
