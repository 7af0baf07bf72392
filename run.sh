#!/usr/bin/env bash
# Builds the program, creates its database when missing and serves it on 127.0.0.1:$PORT
# (fastcgi-mono-server4 behind nginx) until stopped.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
ROOT="$PWD/web"
dotnet build src/Ixlelin.csproj -nologo -v q
mkdir -p web/App_Data
[ -f web/App_Data/ixlelin.db ] || sqlite3 web/App_Data/ixlelin.db < db/ixlelin.sql
RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
daemon off;
user root;
pid $RUN/nginx.pid;
error_log stderr;
events {}
http {
	access_log off;
	client_body_temp_path $RUN;
	fastcgi_temp_path $RUN;
	server {
		listen 127.0.0.1:$PORT;
		root $ROOT;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass unix:$RUN/fcgi.sock;
		}
	}
}
CONF
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=unix:"$RUN/fcgi.sock" &
FCGI=$!
nginx -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $NGINX $FCGI 2>/dev/null; wait; rm -rf "$RUN"' EXIT INT TERM
echo "Serving http://127.0.0.1:$PORT/u_reference.aspx?ZZLiveBlock=DEMO"
wait
