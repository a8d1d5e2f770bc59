# Shared paths and helpers for the scripts (sourced).
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/.run"
SITE="$RUN/site"
PGDATA="$RUN/pgdata"
PGBIN="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)"
PGPORT=5432
HTTP_PORT=8080
FCGI_PORT=9000
mkdir -p "$RUN/logs"
