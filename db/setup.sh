#!/bin/bash
# Starts PostgreSQL 15 and creates the role torrelio and the database named by $1 from db/schema.sql.
DB=${1:-torrelio}
cd "$(dirname "$0")"
pg_ctlcluster 15 main start 2>/dev/null
for i in 1 2 3 4 5 6 7 8 9 10; do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -qtc \"select 1 from pg_roles where rolname='torrelio'\"" | grep -q 1 \
    || su postgres -c "psql -qc \"create role torrelio login password 'torrelio'\""
su postgres -c "dropdb --if-exists $DB" && su postgres -c "createdb -O torrelio $DB" || exit 1
PGPASSWORD=torrelio psql -q -h 127.0.0.1 -U torrelio -v ON_ERROR_STOP=1 -f schema.sql "$DB" || exit 1
