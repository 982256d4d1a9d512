#!/bin/sh
# Starts the GameBoxServer stand-in (stubs/GameBoxServer) and then RaldaBex pointed at it:
# http_proxy sends the client's requests to the stand-in, RALDABEX_PUBLICKEY gives it the
# stand-in's test key. Build first: dotnet build RaldaBex.sln
cd "$(dirname "$0")"
PORT=${GAMEBOX_PORT:-18080}
SERVER=stubs/GameBoxServer/bin/Debug/net48/GameBoxServer.exe
APP=src/RaldaBex/bin/Debug/net48/RaldaBex.exe

rm -f /tmp/gameboxserver.log
mono "$SERVER" "$PORT" > /tmp/gameboxserver.log 2>&1 &
SERVER_PID=$!
trap 'kill $SERVER_PID 2>/dev/null' EXIT INT TERM
for i in $(seq 1 50); do
  grep -q "listening" /tmp/gameboxserver.log 2>/dev/null && break
  sleep 0.2
done

export MONO_IOMAP=all
export FONTCONFIG_FILE="$PWD/fonts.conf"
# Windows always has the Run key that 开机启动 writes to; Mono's registry starts empty.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
export http_proxy=http://127.0.0.1:$PORT
export RALDABEX_PUBLICKEY=$(sed -n 's/^public=//p' stubs/GameBoxServer/TestKey.txt)
if [ -n "$DISPLAY" ]; then
  mono "$APP"
else
  xvfb-run -a -s "-screen 0 1440x900x24" sh -c "jwm & mono $APP"
fi
