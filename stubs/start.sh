#!/usr/bin/env bash
# Starts the stand-ins that the API and its tests need on this machine, and waits until each
# answers: PostgreSQL 15 (its own data directory, run as user postgres) with the database
# recreated from Rx.Data/Database/*.sql, the SQL Server stand-in (stubs/SqlServer) in front of it,
# and Debian's aiosmtpd with STARTTLS on a self-signed certificate for localhost that this machine
# trusts, keeping every mail it receives in $RX_STANDINS/mail/new. Run again, it restarts nothing
# that answers and reloads the database. Must run as root.
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$stubs")
run=${RX_STANDINS:-/tmp/rx-standins}
pg_port=54330 sql_port=14330 smtp_port=8025
pg_bin=/usr/lib/postgresql/15/bin
mkdir -p "$run"

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_for() {
  for _ in $(seq 60); do answers "$2" && return 0; sleep 1; done
  echo "$1 does not answer on port $2; see $3" >&2; return 1
}

# PostgreSQL
if [ ! -f "$run/pgdata/PG_VERSION" ]; then
  install -d -o postgres -m 700 "$run/pgdata"
  runuser -u postgres -- "$pg_bin/initdb" -D "$run/pgdata" -A trust -U postgres >/dev/null
fi
if ! answers $pg_port; then
  runuser -u postgres -- "$pg_bin/pg_ctl" -D "$run/pgdata" -l "$run/pgdata/server.log" -w \
    -o "-p $pg_port -k /tmp -c listen_addresses=127.0.0.1" start >/dev/null
fi
wait_for PostgreSQL $pg_port "$run/pgdata/server.log"
export PGOPTIONS="-c client_min_messages=warning"
psql=(psql -h 127.0.0.1 -p $pg_port -U postgres -v ON_ERROR_STOP=1 -q)
"${psql[@]}" -d postgres -c "drop database if exists rx with (force)" -c "create database rx"
for sql in "$root"/Rx.Data/Database/*.sql; do
  [ -e "$sql" ] && "${psql[@]}" -d rx -f "$sql" >/dev/null
done

# SQL Server stand-in; unpooled, so that a database recreated under it is no trouble
if ! answers $sql_port; then
  dotnet build "$stubs/SqlServer/SqlServer.csproj" -o "$run/sqlserver" -v quiet -nologo >/dev/null
  nohup dotnet "$run/sqlserver/SqlServer.dll" $sql_port \
    "Host=127.0.0.1;Port=$pg_port;Username=postgres;Database=rx;Pooling=false" >"$run/sqlserver.log" 2>&1 &
fi
wait_for "The SQL Server stand-in" $sql_port "$run/sqlserver.log"

# SMTP with STARTTLS
if [ ! -f "$run/smtp.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
    -addext subjectAltName=DNS:localhost,IP:127.0.0.1 -keyout "$run/smtp.key" -out "$run/smtp.crt" 2>/dev/null
fi
if ! cmp -s "$run/smtp.crt" /usr/local/share/ca-certificates/rx-standin-smtp.crt; then
  cp "$run/smtp.crt" /usr/local/share/ca-certificates/rx-standin-smtp.crt
  update-ca-certificates >/dev/null 2>&1
fi
if ! answers $smtp_port; then
  mkdir -p "$run"/mail/{cur,new,tmp}
  nohup /usr/bin/python3 -m aiosmtpd -n -l localhost:$smtp_port --tlscert "$run/smtp.crt" --tlskey "$run/smtp.key" \
    -c aiosmtpd.handlers.Mailbox "$run/mail" >"$run/smtp.log" 2>&1 &
fi
wait_for "The SMTP server" $smtp_port "$run/smtp.log"
echo "Stand-ins running: PostgreSQL on $pg_port, SQL Server stand-in on $sql_port, SMTP on $smtp_port (mail in $run/mail/new)"
