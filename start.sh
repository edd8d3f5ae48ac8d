#!/usr/bin/env bash
# Builds, starts the sync service stand-in on 127.0.0.1:8731 serving run/sync (the sample load
# file is copied there), then runs PriteTra under Mono. The stand-in stops when PriteTra ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PriteTra.slnx
mkdir -p run/sync
cp stubs/SyncServer/sample/PriteTraLoad.xml run/sync/
mono stubs/SyncServer/bin/Debug/net48/SyncServer.exe run/sync 8731 &
sync_pid=$!
trap 'kill $sync_pid' EXIT
cd src/bin/Debug/net48
MONO_IOMAP=all mono PriteTra.exe
