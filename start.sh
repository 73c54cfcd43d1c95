#!/bin/sh
# Builds the application and serves it at http://localhost:8089/ (nginx, fastcgi-mono-server4).
set -e
cd "$(dirname "$0")"
dotnet build src -v q
mkdir -p tmp
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9089 &
exec nginx -p "$PWD" -c nginx.conf
