#!/usr/bin/env bash
# Starts Debian's vsftpd on 127.0.0.1 for tries and tests: a local user whose root is a temporary folder,
# plain FTP and explicit TLS (AUTH TLS) on one port, implicit TLS on a second, with a self-signed pair; and, when
# a third port is given, a server like the first that takes data at 150 kB a second and at most 4 connections from
# one address (a slow, small link).
# Usage: scripts/ftp-server.sh [port] [implicit-port] [slow-port]   (defaults 2121 and 2990); prints where it listens.
# Environment: FTP_USER (ftptest), FTP_PASS (ftptest), FTP_ROOT (a new temporary folder).
set -e
port=${1:-2121}
iport=${2:-2990}
sport=$3
user=${FTP_USER:-ftptest}
pass=${FTP_PASS:-ftptest}
root=${FTP_ROOT:-$(mktemp -d /tmp/ftproot.XXXXXX)}
conf=$(mktemp -d /tmp/ftpconf.XXXXXX)
sudo=; [ "$(id -u)" = 0 ] || sudo=sudo

id "$user" >/dev/null 2>&1 || $sudo useradd -M -d "$root" -s /bin/bash "$user"
echo "$user:$pass" | $sudo chpasswd
mkdir -p "$root"
$sudo chown "$user" "$root"
chmod 755 "$root"
$sudo mkdir -p /var/run/vsftpd/empty
openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=127.0.0.1" \
    -keyout "$conf/key.pem" -out "$conf/cert.pem" >/dev/null 2>&1

write_conf() { # $1 file, $2 port, $3 implicit, $4 bytes a second (0: no limit), $5 connections from one address (0: no limit)
    cat > "$1" <<CONF
listen=YES
listen_address=127.0.0.1
listen_port=$2
background=NO
anonymous_enable=NO
local_enable=YES
write_enable=YES
local_umask=022
local_max_rate=${4:-0}
max_per_ip=${5:-0}
chroot_local_user=YES
local_root=$root
allow_writeable_chroot=YES
mdtm_write=YES
chmod_enable=YES
seccomp_sandbox=NO
isolate=NO
isolate_network=NO
pasv_enable=YES
pasv_min_port=$(($2 + 10000))
pasv_max_port=$(($2 + 10050))
port_enable=YES
connect_from_port_20=NO
pam_service_name=vsftpd
userlist_enable=NO
xferlog_enable=NO
ssl_enable=YES
implicit_ssl=$3
allow_anon_ssl=NO
force_local_logins_ssl=NO
force_local_data_ssl=NO
ssl_tlsv1=YES
require_ssl_reuse=NO
strict_ssl_read_eof=NO
ssl_ciphers=HIGH
rsa_cert_file=$conf/cert.pem
rsa_private_key_file=$conf/key.pem
CONF
}
write_conf "$conf/plain.conf" "$port" NO
write_conf "$conf/implicit.conf" "$iport" YES
$sudo vsftpd "$conf/plain.conf" >"$conf/plain.log" 2>&1 &
$sudo vsftpd "$conf/implicit.conf" >"$conf/implicit.log" 2>&1 &
if [ -n "$sport" ]; then
    write_conf "$conf/slow.conf" "$sport" NO 150000 4
    $sudo vsftpd "$conf/slow.conf" >"$conf/slow.log" 2>&1 &
fi
for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && (exec 3<>/dev/tcp/127.0.0.1/$iport) 2>/dev/null &&
        { [ -z "$sport" ] || (exec 3<>/dev/tcp/127.0.0.1/$sport) 2>/dev/null; } && break
    sleep 0.1
done
echo "ftp://$user:$pass@127.0.0.1:$port (plain and AUTH TLS), implicit TLS on port $iport${sport:+, slow on port $sport}, root $root"
