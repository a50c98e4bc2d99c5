#!/usr/bin/env bash
# Builds both parts into SITE_DIR/bin and serves SITE_DIR (default: this example) with
# fastcgi-mono-server4 behind nginx on http://127.0.0.1:PORT/ until stopped.
# Usage: example/start.sh PORT [SITE_DIR]
set -eu
port=${1:?usage: example/start.sh PORT [SITE_DIR]}
here=$(cd "$(dirname "$0")" && pwd)
site=$(cd "${2:-$here}" && pwd)
fcgi_port=$((port + 1))
tmp=$(mktemp -d)

dotnet build "$here/../pelbeDex.UI.Compatibility/pelbeDex.UI.Compatibility.csproj" -c Release -o "$site/bin" -nologo -v q >&2

cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $tmp/body;
    fastcgi_temp_path $tmp/fastcgi;
    proxy_temp_path $tmp/proxy;
    uwsgi_temp_path $tmp/uwsgi;
    scgi_temp_path $tmp/scgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            index Default.aspx;
            fastcgi_pass 127.0.0.1:$fcgi_port;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi_port &
fcgi=$!
nginx -c "$tmp/nginx.conf" -p "$tmp" &
web=$!
trap 'kill $fcgi $web 2>/dev/null; rm -rf "$tmp"' EXIT INT TERM
echo "Serving $site on http://127.0.0.1:$port/" >&2
wait
