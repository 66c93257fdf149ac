#!/usr/bin/env bash
# Starts the recommend stand-in, builds and runs the tests, stops the stand-in.
set -u
cd "$(dirname "$0")"
bash stubs/recommend-server >/dev/null 2>&1 &
server=$!
for _ in $(seq 50); do
	curl -s -o /dev/null http://recommend.game-host.example:8080/TuiJian/mzdx.txt && break
	sleep 0.2
done
dotnet test tests
status=$?
kill $server
exit $status
