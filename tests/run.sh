#!/usr/bin/env bash
# Installs what is missing (Debian's mono-complete, xvfb, xauth), builds everything and runs the
# tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! dpkg -s mono-complete xvfb xauth >/dev/null 2>&1; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth >/dev/null
fi
dotnet build GenesisChat.slnx -c Release -nologo -v q
cd tests/GenesisChat.Tests/bin/Release/net48
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe GenesisChat.Tests.dll -noappdomain -parallel none
