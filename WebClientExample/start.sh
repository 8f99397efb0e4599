#!/bin/bash
# Serves this site on 127.0.0.1:PORT (default 8080): Mono's FastCGI server behind nginx.
# Build the solution first, so that bin/ holds the site's assemblies.
cd "$(dirname "$0")"
PORT=${1:-8080}
RUN=$(mktemp -d)
export MONO_IOMAP=all
cat > $RUN/nginx.conf <<CONF
daemon off;
user root;
pid $RUN/nginx.pid;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    client_body_temp_path $RUN;
    fastcgi_temp_path $RUN;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$RUN/fastcgi.sock;
        }
    }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf $RUN' EXIT
fastcgi-mono-server4 /applications=/:$PWD /socket=unix:$RUN/fastcgi.sock &
nginx -c $RUN/nginx.conf -p $RUN -e $RUN/error.log &
wait
