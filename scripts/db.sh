#!/usr/bin/env bash
# Starts PostgreSQL, makes the checkup role and database afresh, and loads the Oracle stand-in's
# SQL and db/schema.sql. Shared by the test and start commands.
set -euo pipefail
cd "$(dirname "$0")/.."
service postgresql start >/dev/null
for i in $(seq 30); do runuser -u postgres -- pg_isready -q && break; sleep 1; done
psql_admin() { PGOPTIONS=--client-min-messages=warning runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 "$@"; }
psql_admin -c "drop database if exists checkup"
psql_admin -tAc "select 1 from pg_roles where rolname = 'checkup'" | grep -q 1 \
  || psql_admin -c "create role checkup login password 'checkup'"
psql_admin -c "create database checkup owner checkup"
for f in stubs/OracleClient/OracleClient.sql db/schema.sql "$@"; do
  PGPASSWORD=checkup psql -q -h 127.0.0.1 -U checkup -d checkup -v ON_ERROR_STOP=1 -f "$f" >/dev/null
done
