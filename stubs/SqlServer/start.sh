#!/usr/bin/env bash
# SQL Server's stand-in: starts PostgreSQL (installing it where missing) and (re)creates the role
# velroto and the database velrotodb with compat.sql and db/schema.sql. Run as root; safe to repeat.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
version=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$version main" || pg_createcluster "$version" main >/dev/null
if ! pg_lsclusters -h | grep -q "^$version main .* online"; then
    rm -f /var/run/postgresql/.s.PGSQL.5432.lock # left by a server that was killed, it blocks the start
    pg_ctlcluster "$version" main start
fi
su postgres -c "PGOPTIONS=--client-min-messages=warning psql -q -v ON_ERROR_STOP=1" <<'SQL'
DROP DATABASE IF EXISTS velrotodb WITH (FORCE);
DROP ROLE IF EXISTS velroto;
CREATE ROLE velroto LOGIN PASSWORD 'velroto';
CREATE DATABASE velrotodb OWNER velroto;
ALTER DATABASE velrotodb SET search_path = dbo, public;
SQL
PGPASSWORD=velroto psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U velroto -d velrotodb \
    -f "$here/compat.sql" -f "$here/../../db/schema.sql"
echo "velrotodb ready on 127.0.0.1:5432"
