#!/usr/bin/env bash
# Serves the web apps of 001_Project/src/Project at /, 001_Project/src/UI at /ui/ and
# 001_Project/src/MvcApplication at /catalogue/ (built first with dotnet build) on 127.0.0.1:PORT (default 8080): nginx in front of Mono's
# fastcgi-mono-server4, until stopped.
# Beside them run the SMTP stand-in (stubs/SmtpServer) on the port that Web.config names, keeping
# each mail in App_Data/Mail/, its certificate trusted by the web server alone (a Mono
# certificate store of its own, in the run folder), and the S3 stand-in (stubs/S3Server) on the
# port of Web.config's S3ServiceUrl, with the sample bucket of stubs/S3Server/buckets.
set -euo pipefail
PORT=${1:-8080}
SITE=$(cd "$(dirname "$0")/../src/Project" && pwd)
UI=$(cd "$(dirname "$0")/../src/UI" && pwd)
CATALOGUE=$(cd "$(dirname "$0")/../src/MvcApplication" && pwd)
RUN=$(mktemp -d)
mkdir -p "$RUN/logs" "$RUN/tmp"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/logs/error.log;
events { worker_connections 64; }
http {
    access_log $RUN/logs/access.log;
    client_body_temp_path $RUN/tmp/body;
    fastcgi_temp_path $RUN/tmp/fastcgi;
    proxy_temp_path $RUN/tmp/proxy;
    uwsgi_temp_path $RUN/tmp/uwsgi;
    scgi_temp_path $RUN/tmp/scgi;
    client_max_body_size 10m;
    server {
        listen 127.0.0.1:$PORT;
        server_name localhost;
        root $SITE;
        location / {
            fastcgi_pass unix:$RUN/fcgi.sock;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
[ "$(id -u)" = 0 ] && sed -i '1i user root;' "$RUN/nginx.conf"
SMTP_PORT=$(sed -n 's/.*key="SmtpPort" value="\([0-9]*\)".*/\1/p' "$SITE/Web.config")
# Mono's mail client offers TLS 1.0 alone, which OpenSSL takes only at security level 0.
printf 'openssl_conf = c\n[c]\nssl_conf = s\n[s]\nsystem_default = d\n[d]\nCipherString = DEFAULT@SECLEVEL=0\n' > "$RUN/openssl.cnf"
OPENSSL_CONF="$RUN/openssl.cnf" dotnet "$SITE/../../../stubs/SmtpServer/bin/Debug/net10.0/LocalSmtp.dll" "$SMTP_PORT" "$SITE/App_Data/Mail" "$RUN/smtp.pem" > "$RUN/logs/smtp.log" 2>&1 &
SMTP=$!
S3_PORT=$(sed -n 's/.*key="S3ServiceUrl" value="http:\/\/127.0.0.1:\([0-9]*\)".*/\1/p' "$SITE/Web.config")
[ -d "$SITE/../../../stubs/S3Server/node_modules" ] || npm ci --silent --prefix "$SITE/../../../stubs/S3Server"
node "$SITE/../../../stubs/S3Server/s3server.js" "$S3_PORT" "$SITE/../../../stubs/S3Server/buckets" > "$RUN/logs/s3.log" 2>&1 &
S3=$!
while [ ! -s "$RUN/smtp.pem" ] && kill -0 $SMTP 2>/dev/null; do sleep 0.1; done
export XDG_CONFIG_HOME="$RUN/config"
[ -s "$RUN/smtp.pem" ] && cert-sync --quiet --user "$RUN/smtp.pem" > /dev/null
LD_LIBRARY_PATH="$SITE/bin" fastcgi-mono-server4 /applications=/:"$SITE",/ui:"$UI",/catalogue:"$CATALOGUE" /socket=unix:"$RUN/fcgi.sock" > "$RUN/logs/fastcgi.log" 2>&1 &
FCGI=$!
nginx -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $NGINX $FCGI $SMTP $S3 2>/dev/null; wait; rm -rf "$RUN"' EXIT INT TERM
echo "Serving $SITE on http://127.0.0.1:$PORT/"
wait
