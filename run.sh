#!/usr/bin/env bash
# bash run.sh test   installs what is missing, starts PostgreSQL with the schema, builds and runs the tests
# bash run.sh start  the same set-up, then serves the service on http://127.0.0.1:8080 (nginx + fastcgi-mono-server4)
# bash run.sh stop   stops what start started
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run

installer() {
    local manque=()
    command -v mono >/dev/null || manque+=(mono-complete)
    ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || manque+=(postgresql)
    if [ "$1" = start ]; then
        command -v nginx >/dev/null || manque+=(nginx-light)
        command -v fastcgi-mono-server4 >/dev/null || manque+=(mono-fastcgi-server4)
        command -v curl >/dev/null || manque+=(curl)
    fi
    if [ ${#manque[@]} -gt 0 ]; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y "${manque[@]}"
    fi
}

postgres() { (cd / && runuser -u postgres -- "$@"); }

base() {
    local version
    version=$(ls /usr/lib/postgresql | sort -n | tail -1)
    pg_ctlcluster "$version" main status >/dev/null || pg_ctlcluster "$version" main start
    postgres psql -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'minicompte'" | grep -q 1 ||
        postgres psql -qc "CREATE ROLE minicompte LOGIN PASSWORD 'minicompte'"
    postgres psql -tAc "SELECT 1 FROM pg_database WHERE datname = 'minicompte'" | grep -q 1 ||
        postgres createdb -O minicompte minicompte
    PGPASSWORD=minicompte PGOPTIONS='-c client_min_messages=warning' \
        psql -h 127.0.0.1 -U minicompte -d minicompte -v ON_ERROR_STOP=1 -qf src/App_Data/minicompte.sql
}

arreter() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
}

case "${1:-}" in
test)
    installer test
    base
    dotnet test tests/Minicompte.WCF.Tests
    ;;
start)
    installer start
    base
    dotnet build src/Minicompte.WCF.csproj -nologo -v q
    arreter
    mkdir -p "$RUN"
    nohup fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:9000 >"$RUN/fastcgi.log" 2>&1 &
    echo $! >"$RUN/fastcgi.pid"
    cat >"$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $ROOT/src;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
    nginx -c "$RUN/nginx.conf" -p "$RUN"
    for _ in $(seq 60); do
        curl -sf -o /dev/null "http://127.0.0.1:8080/MinicompteServices.svc?wsdl" && break
        sleep 2
    done
    echo "Minicompte: http://127.0.0.1:8080/MinicompteServices.svc  (journal: http://127.0.0.1:8080/Log/EcrireDansFichierLog)"
    ;;
stop)
    arreter
    ;;
*)
    echo "usage: bash run.sh test|start|stop" >&2
    exit 2
    ;;
esac
