#!/usr/bin/env bash
# Starts the game server stand-in on a free port of 127.0.0.1, then the game (from Splash) pointed at it, with this
# script's standard input as the game's console; stops the server when the game ends. Arguments go to the game
# (--data DIR, --scene NAME). The server keeps its state in the game's data folder (server-state.json), so the same
# folder is the same device and server on the next start.
set -e
cd "$(dirname "$0")/.."
data=${GAME_DATA_DIR:-$HOME/.game-data}
args=("$@")
for ((i = 0; i + 1 < ${#args[@]}; i++)); do
	[ "${args[i]}" = --data ] && data=${args[i + 1]}
done
mkdir -p "$data"
for project in start/Start.csproj stubs/GameServer/GameServer.csproj; do
	out=$(dotnet build "$project" -v q -nologo 2>&1) || { echo "$out" >&2; exit 1; }
done
log=$(mktemp)
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 0 "$data/server-state.json" >"$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
url=
for _ in $(seq 150); do
	url=$(grep -o 'http://127\.0\.0\.1:[0-9]*' "$log" | head -n 1)
	[ -n "$url" ] && break
	sleep 0.2
done
[ -n "$url" ] || { cat "$log" >&2; echo "run.sh: the server stand-in did not start" >&2; exit 1; }
GAME_SERVER_URL="$url" dotnet start/bin/Debug/net10.0/Start.dll "$@"
