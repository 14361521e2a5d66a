# Settings shared by database/start, load and stop (sourced). Override through the environment.
DB_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
EA_DB_PORT="${EA_DB_PORT:-3307}"
EA_DB_DATA="${EA_DB_DATA:-$DB_DIR/data}"
EA_COMPANY_DB="${EA_COMPANY_DB:-EATest}"
EA_DB_SOCKET="$EA_DB_DATA/mysqld.sock"
# A unix socket path may not exceed 107 bytes.
[ ${#EA_DB_SOCKET} -lt 100 ] || EA_DB_SOCKET="/tmp/ea-mariadb-$EA_DB_PORT.sock"
EA_DB_PIDFILE="$EA_DB_DATA/mariadbd.pid"
db_client() { mariadb --socket="$EA_DB_SOCKET" -uroot "$@"; }
db_alive() { mariadb-admin --socket="$EA_DB_SOCKET" -uroot --connect-timeout=2 ping >/dev/null 2>&1; }
