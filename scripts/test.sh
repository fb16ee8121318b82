#!/usr/bin/env bash
# Builds everything and runs all the tests: starts the project's vsftpd (scripts/ftp-server.sh) on its
# default ports with a fresh root, then runs the xunit tests under Mono and a virtual display.
set -e
cd "$(dirname "$0")/.."
export FTP_PORT=${FTP_PORT:-2121} FTP_TLS_PORT=${FTP_TLS_PORT:-2990} FTP_SLOW_PORT=${FTP_SLOW_PORT:-2221}
# a server left on these ports by an earlier run is stopped
for conf in $(grep -l "^listen_port=$FTP_PORT\$" /tmp/ftpconf.*/plain.conf 2>/dev/null); do
    pkill -f "vsftpd $(dirname "$conf")/" 2>/dev/null || sudo pkill -f "vsftpd $(dirname "$conf")/" || true
done
sleep 0.5
export FTP_ROOT=$(mktemp -d /tmp/ftproot.XXXXXX)
scripts/ftp-server.sh "$FTP_PORT" "$FTP_TLS_PORT" "$FTP_SLOW_PORT"
export MONO_IOMAP=all
xvfb-run -a dotnet test FtpMirror.slnx "$@"
