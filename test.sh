#!/usr/bin/env bash
# Builds every part and runs the tests, with the servers they need started on loopback and stopped after:
# MariaDB (a private instance in a temporary folder), the SQL Server stand-in (stubs/sqlserver) and an SMTP
# server (Debian's aiosmtpd, which keeps what it receives in a maildir). Settings come from the environment.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
: "${MYSQL_PORT:=3307}" "${SMTP_PORT:=2525}" "${SQLSERVER_PORT:=14330}" "${MYSQL_DATABASE:=jstest}" "${MYSQL_USER:=jstest}" "${MYSQL_PASSWORD:=jstest}"
run=$(mktemp -d)
pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done; wait 2>/dev/null || true; rm -rf "$run"; }
trap cleanup EXIT
wait_port() { for i in $(seq 100); do (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done; echo "nothing listens on $1" >&2; exit 1; }

mariadb-install-db --no-defaults --datadir="$run/mysql" --user="$(id -un)" >"$run/mysql-install.log" 2>&1
mariadbd --no-defaults --datadir="$run/mysql" --socket="$run/mysql.sock" --port="$MYSQL_PORT" \
  --bind-address=127.0.0.1 --user="$(id -un)" --skip-log-bin >"$run/mysql.log" 2>&1 &
pids+=($!)
for i in $(seq 60); do [ -S "$run/mysql.sock" ] && break; sleep 0.5; done
mariadb --no-defaults -uroot --socket="$run/mysql.sock" -e "
  CREATE DATABASE \`$MYSQL_DATABASE\`;
  CREATE USER '$MYSQL_USER'@'127.0.0.1' IDENTIFIED BY '$MYSQL_PASSWORD';
  GRANT ALL ON *.* TO '$MYSQL_USER'@'127.0.0.1';"
export MYSQL_CONNECTION_STRING="Server=127.0.0.1;Port=$MYSQL_PORT;Database=$MYSQL_DATABASE;Uid=$MYSQL_USER;Pwd=$MYSQL_PASSWORD;SslMode=Disabled"

export SMTP_PORT SMTP_MAILDIR="$run/mail"
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$SMTP_MAILDIR" >"$run/smtp.log" 2>&1 &
pids+=($!)

dotnet build stubs/sqlserver/sqlserver.csproj -nologo -v q
mono stubs/sqlserver/bin/Debug/net48/sqlserver.exe "$SQLSERVER_PORT" "$run/sqlserver" >"$run/sqlserver.log" 2>&1 &
pids+=($!)
wait_port "$SQLSERVER_PORT"; wait_port "$SMTP_PORT"
export SQLSERVER_CONNECTION_STRING="Data Source=127.0.0.1,$SQLSERVER_PORT;Initial Catalog=jstest;User ID=jstest;Password=jstest"

dotnet build example/example.csproj -nologo -v q
dotnet build tests/BackEnd.Tests.csproj -nologo -v q
xvfb-run -a dotnet test tests/BackEnd.Tests.csproj --no-build -nologo "$@"
