#!/bin/bash
# Sets up this machine's PostgreSQL server (Debian's postgresql) as the host's database server
# of the reporting programs: starts it, lets the programs' role gid_ef in from 127.0.0.1 without
# a password (their connection strings carry placeholder passwords), and creates the first
# practitioner's database gid1 from the schema that ships with 004_ReportingDevis.
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
service postgresql start
hba=$(ls /etc/postgresql/*/main/pg_hba.conf | head -n 1)
grep -q '^host all gid_ef 127.0.0.1/32 trust' "$hba" || sed -i '1i host all gid_ef 127.0.0.1/32 trust' "$hba"
service postgresql reload
cd /
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE gid_ef LOGIN' WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'gid_ef')\gexec
DROP DATABASE IF EXISTS gid1;
CREATE DATABASE gid1 OWNER gid_ef;
SQL
psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U gid_ef -d gid1 -f "$repo/004_ReportingDevis/schema.sql"
