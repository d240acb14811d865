#!/usr/bin/env bash
# Makes the checkup role and database afresh on the running PostgreSQL (scripts/setup.sh starts
# it), and loads the Oracle stand-in's SQL, db/schema.sql and any SQL files named.
set -euo pipefail
cd "$(dirname "$0")/.."
psql_admin() { PGOPTIONS=--client-min-messages=warning runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 "$@"; }
psql_admin -c "drop database if exists checkup"
psql_admin -tAc "select 1 from pg_roles where rolname = 'checkup'" | grep -q 1 \
  || psql_admin -c "create role checkup login password 'checkup'"
psql_admin -c "create database checkup owner checkup"
for f in stubs/OracleClient/OracleClient.sql db/schema.sql "$@"; do
  PGPASSWORD=checkup psql -q -h 127.0.0.1 -U checkup -d checkup -v ON_ERROR_STOP=1 -f "$f" >/dev/null
done
