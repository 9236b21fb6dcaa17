#!/bin/sh
# Builds the module, assembles site/ and starts (or stops) the web site on 127.0.0.1:8080.
# Usage: ./site.sh start | stop | build
set -e
cd "$(dirname "$0")"
top=$(pwd)
site=$top/site
run=$site/.run

assemble() {
    dotnet build src/Welririx.GIS.csproj -nologo -v q
    mkdir -p "$site" && find "$site" -mindepth 1 -maxdepth 1 ! -name .run -exec rm -rf {} +
    mkdir -p "$site/bin" "$site/Core/MapDrawerApplet" "$run"
    cp src/bin/Debug/net48/*.dll "$site/bin/" && cp -r src/bin/Debug/net48/Data "$site/bin/"
    cp src/web.config "$site/"
    (cd src && find . \( -name '*.aspx' -o -name '*.ascx' \) -exec cp --parents {} "$site/Core/MapDrawerApplet" \;)
    cp -r stubs/Web/. "$site/"
}

stop() {
    for p in "$run"/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true; done
    rm -f "$run"/*.pid
}

case "$1" in
build) assemble ;;
stop) stop ;;
start)
    [ -d "$run" ] && stop
    assemble
    sed "s#@SITE@#$site#g; s#@RUN@#$run#g" nginx.conf > "$run/nginx.conf"
    MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 \
        > "$run/fastcgi.log" 2>&1 & echo $! > "$run/fastcgi.pid"
    nohup nginx -c "$run/nginx.conf" > "$run/nginx.log" 2>&1 & echo $! > "$run/nginx.pid"
    for i in $(seq 1 60); do
        [ "$(curl -s -o /dev/null -w "%{http_code}" http://127.0.0.1:8080/Main.aspx)" != 502 ] && break; sleep 1
    done
    echo "Welririx.GIS is running: http://127.0.0.1:8080/Start.aspx?applet=Welririx.GIS.MainApplet"
    ;;
*) echo "usage: $0 start|stop|build"; exit 2 ;;
esac
