#!/bin/bash
# Starts a private MariaDB for the tests on this machine: data folder under /tmp, 127.0.0.1 only,
# a test database and user. Prints the connection string the tests read from BACKEND_MYSQL.
# `build/mariadb.sh stop` stops it again.
DATA=${BACKEND_MYSQL_DATA:-/tmp/backend-mariadb}
PORT=${BACKEND_MYSQL_PORT:-3306}
SOCK=$DATA/mysqld.sock
CONN="Server=127.0.0.1;Port=$PORT;Database=backendtest;Uid=backend;Pwd=backend;SslMode=None"
if [ "$1" = stop ]; then
  [ -f "$DATA/mysqld.pid" ] && kill "$(cat "$DATA/mysqld.pid")" 2>/dev/null
  exit 0
fi
if ! mysqladmin --socket="$SOCK" ping >/dev/null 2>&1; then
  if [ ! -d "$DATA/mysql" ]; then
    mkdir -p "$DATA" && chown mysql "$DATA" 2>/dev/null
    mysql_install_db --user=mysql --datadir="$DATA" >"$DATA.install.log" 2>&1 || { cat "$DATA.install.log" >&2; exit 1; }
  fi
  mysqld --user=mysql --datadir="$DATA" --socket="$SOCK" --port="$PORT" --bind-address=127.0.0.1 \
    --pid-file="$DATA/mysqld.pid" --log-error="$DATA/error.log" >/dev/null 2>&1 &
  for i in $(seq 1 60); do
    mysqladmin --socket="$SOCK" ping >/dev/null 2>&1 && break
    sleep 1
  done
  mysqladmin --socket="$SOCK" ping >/dev/null 2>&1 || { cat "$DATA/error.log" >&2; exit 1; }
fi
mysql --socket="$SOCK" -u root <<'SQL' || exit 1
CREATE DATABASE IF NOT EXISTS backendtest;
CREATE USER IF NOT EXISTS 'backend'@'127.0.0.1' IDENTIFIED BY 'backend';
CREATE USER IF NOT EXISTS 'backend'@'localhost' IDENTIFIED BY 'backend';
GRANT ALL PRIVILEGES ON *.* TO 'backend'@'127.0.0.1';
GRANT ALL PRIVILEGES ON *.* TO 'backend'@'localhost';
SQL
echo "$CONN"
