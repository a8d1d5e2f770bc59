#!/usr/bin/env bash
# Starts PostgreSQL on 127.0.0.1 in .run/pgdata (created on first use) and makes the catalog database.
set -e
. "$(dirname "$0")/common.sh"
if [ ! -f "$PGDATA/PG_VERSION" ]; then
  mkdir -p "$PGDATA"; chown postgres:postgres "$PGDATA" "$RUN"
  runuser -u postgres -- "$PGBIN/initdb" -D "$PGDATA" -A trust -U postgres >/dev/null
fi
chown -R postgres:postgres "$PGDATA"
if ! runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
  runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDATA" -l "$PGDATA/server.log" -w \
    -o "-c listen_addresses=127.0.0.1 -p $PGPORT -k /tmp" start >/dev/null
fi
psql_() { "$PGBIN/psql" -h 127.0.0.1 -p $PGPORT -U postgres -v ON_ERROR_STOP=1 -q "$@"; }
psql_ -tc "select 1 from pg_roles where rolname='cydetia'" | grep -q 1 || psql_ -c "create role cydetia login superuser password 'cydetia'"
psql_ -tc "select 1 from pg_database where datname='cydetia'" | grep -q 1 || psql_ -c "create database cydetia owner cydetia"
psql_ -d cydetia -c "create extension if not exists postgis"
if [ -f "$ROOT/web/App_Data/schema.sql" ]; then
  psql_ -d cydetia -f "$ROOT/web/App_Data/schema.sql" >/dev/null
fi
