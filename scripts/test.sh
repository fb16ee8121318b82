#!/usr/bin/env bash
# Builds everything and runs all the tests: starts the project's vsftpd (scripts/ftp-server.sh) on its
# default ports with a fresh root, then runs the xunit tests under Mono and a virtual display.
set -e
cd "$(dirname "$0")/.."
pkill -f 'vsftpd /tmp/ftpconf' 2>/dev/null || sudo pkill -f 'vsftpd /tmp/ftpconf' 2>/dev/null || true
sleep 0.5
export FTP_ROOT=$(mktemp -d /tmp/ftproot.XXXXXX)
scripts/ftp-server.sh
export MONO_IOMAP=all
xvfb-run -a dotnet test FtpMirror.slnx "$@"
