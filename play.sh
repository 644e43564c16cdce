#!/bin/bash
# Starts the server stand-in on 127.0.0.1, points the game at it (GAME_PROXY) and runs the player:
#   ./play.sh [scene]    then type the player's commands (see README.md)
set -e
cd "$(dirname "$0")"
PORT=${GAME_SERVER_PORT:-5080}
dotnet build -v q -nologo stubs/GameServer >/dev/null
dotnet build -v q -nologo player >/dev/null
# the level editor edits its own copy of the level list, in the streaming path
STREAMING=${GAME_STREAMING_PATH:-streaming}
mkdir -p "$STREAMING/Config"
[ -f "$STREAMING/Config/SceneData.json" ] || cp src/Resources/配置表/SceneData.json "$STREAMING/Config/"
dotnet run --no-build --project stubs/GameServer -- --urls "http://127.0.0.1:$PORT" >/tmp/game-server.log 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do curl -s -o /dev/null "http://127.0.0.1:$PORT" && break; sleep 0.2; done
GAME_PROXY="http://127.0.0.1:$PORT" dotnet run --no-build --project player -- "$@"
