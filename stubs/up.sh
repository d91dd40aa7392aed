# Sourced by ./start: starts PostgreSQL with the asset database (made from assetdb.sql where missing, and made anew for
# `./start test`) and slapd, the directory stand-in, with the sample computers; `down` stops what was started.
cd "$(dirname "${BASH_SOURCE[0]}")/.."
pg_started=
pg_lsclusters -h | grep -q "^15 main" || pg_createcluster 15 main >/dev/null
pg_ctlcluster 15 main status >/dev/null || { pg_ctlcluster 15 main start; pg_started=1; }
as_postgres() { (cd / && runuser -u postgres -- "$@"); }
as_postgres psql -qtc "SELECT 1 FROM pg_roles WHERE rolname = 'assetman'" | grep -q 1 ||
  as_postgres psql -qc "CREATE ROLE assetman LOGIN PASSWORD 'assetman'"
[ "${1:-}" != test ] || as_postgres dropdb --if-exists assetdb
if as_postgres createdb -O assetman assetdb 2>/dev/null; then
  PGPASSWORD=assetman psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U assetman -d assetdb -f AssetMan.Data/sql/assetdb.sql
fi
rm -rf /tmp/assetman-ldap && mkdir /tmp/assetman-ldap
slapadd -q -f stubs/ldap/slapd.conf -l stubs/ldap/computers.ldif
slapd -d 0 -f stubs/ldap/slapd.conf -h ldap://127.0.0.1:3389/ &
listening() { for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done; return 1; }
listening 3389
down() { kill $(jobs -p) 2>/dev/null; [ -z "$pg_started" ] || pg_ctlcluster 15 main stop; }
