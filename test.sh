#!/usr/bin/env bash
# Builds everything and runs the tests under Mono. Installs nothing: see README.md for the
# Debian packages. Starts Xvfb itself when no display is set.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 800x600x24 -nolisten tcp >/dev/null 2>&1 &
  xvfb_pid=$!
  trap 'kill $xvfb_pid' EXIT
  export DISPLAY=:97
  sleep 1
fi
dotnet build PriteTra.slnx
# A test left waiting on a dialog fails the run instead of hanging it.
timeout 1200 dotnet test tests/PriteTra.Tests/PriteTra.Tests.csproj --no-build "$@"
