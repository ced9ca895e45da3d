#!/bin/bash
# Stands in for the game's real mail host in a run: points smtp.gmail.com at this machine and
# trusts the SMTP stand-in's certificate. Usage: bash mail-host.sh PEM   (root; run after the
# stand-in is started, it waits for PEM to appear). Leaves the hosts line and the certificate behind.
set -e
pem="$1"
for i in $(seq 120); do [ -s "$pem" ] && break; sleep 0.5; done
grep -q '^127\.0\.0\.1[[:space:]]\+smtp\.gmail\.com$' /etc/hosts || echo "127.0.0.1 smtp.gmail.com" >> /etc/hosts
if ! command -v update-ca-certificates > /dev/null; then
    apt-get update && apt-get install -y ca-certificates
fi
cp "$pem" /usr/local/share/ca-certificates/smtp-stand-in.crt
update-ca-certificates
