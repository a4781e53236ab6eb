#!/bin/bash
# start-dovecot.sh - start a local Dovecot POP3 server for Zallania WebOS tests.
#
#   Start: mail/start-dovecot.sh PORT RUNDIR    (e.g. 11110 /tmp/dovtest)
#   Stop:  dovecot -c RUNDIR/dovecot.conf stop
#
# Listens on 127.0.0.1:PORT; user webos, password webos; 3 messages.
# Everything written at run time (config, Maildir copy, state, log, pid) goes
# into RUNDIR; the checkout is only read. Run as root (Dovecot's master must
# be root); the mail files are owned by nobody:nogroup, so RUNDIR and its
# parent folders must be traversable by nobody. Log: RUNDIR/dovecot.log.
set -e

if [ $# -ne 2 ]; then
  echo "usage: $0 PORT RUNDIR" >&2
  exit 2
fi
PORT=$1
HERE=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$2"
RUNDIR=$(cd "$2" && pwd)
CONF=$RUNDIR/dovecot.conf

if [ -f "$RUNDIR/run/master.pid" ] && kill -0 "$(cat "$RUNDIR/run/master.pid")" 2>/dev/null; then
  echo "dovecot already running for $RUNDIR" >&2
  exit 1
fi

# Fresh copy of the mailbox (git keeps no empty new/ and tmp/).
rm -rf "$RUNDIR/Maildir" "$RUNDIR/home"
cp -r "$HERE/Maildir" "$RUNDIR/Maildir"
mkdir -p "$RUNDIR/Maildir/new" "$RUNDIR/Maildir/tmp" "$RUNDIR/home"
chown -R nobody:nogroup "$RUNDIR/Maildir" "$RUNDIR/home"
chmod 755 "$RUNDIR"
cp "$HERE/users" "$RUNDIR/users"
chmod 644 "$RUNDIR/users"
: > "$RUNDIR/dovecot.log"
sed -e "s|@PORT@|$PORT|g" -e "s|@RUNDIR@|$RUNDIR|g" "$HERE/dovecot.conf" > "$CONF"

if ! dovecot -c "$CONF"; then
  cat "$RUNDIR/dovecot.log" >&2
  exit 1
fi

# Wait up to 10 s for the POP3 greeting.
for i in $(seq 50); do
  if exec 3<>"/dev/tcp/127.0.0.1/$PORT" 2>/dev/null; then
    line=
    read -r -t 2 line <&3 || true
    printf 'QUIT\r\n' >&3 || true
    exec 3>&-
    case $line in
      +OK*) echo "dovecot POP3 on 127.0.0.1:$PORT, stop with: dovecot -c $CONF stop"
            exit 0 ;;
    esac
  fi
  sleep 0.2
done
echo "dovecot did not answer +OK on port $PORT within 10 s; log:" >&2
cat "$RUNDIR/dovecot.log" >&2
exit 1
