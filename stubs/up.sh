# Sourced by ./start and .ci/run: starts PostgreSQL with a fresh asset database loaded from assetdb.sql;
# `down` stops what this started.
cd "$(dirname "${BASH_SOURCE[0]}")/.."
pg_started=
pg_ctlcluster 15 main status >/dev/null || { pg_ctlcluster 15 main start; pg_started=1; }
as_postgres() { (cd / && runuser -u postgres -- "$@"); }
as_postgres psql -qtc "SELECT 1 FROM pg_roles WHERE rolname = 'assetman'" | grep -q 1 ||
  as_postgres psql -qc "CREATE ROLE assetman LOGIN PASSWORD 'assetman'"
as_postgres dropdb --if-exists assetdb
as_postgres createdb -O assetman assetdb
PGPASSWORD=assetman psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U assetman -d assetdb -f 002_AssetManData/sql/assetdb.sql
down() { [ -z "$pg_started" ] || pg_ctlcluster 15 main stop; }
