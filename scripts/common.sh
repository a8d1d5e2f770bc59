# Shared paths and helpers for the scripts (sourced).
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/.run"
SITE="$RUN/site"
PGDATA="$RUN/pgdata"
PGBIN="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)"
# Ports can be set from outside (e.g. a second checkout running beside this one).
PGPORT=${PGPORT:-5432}
HTTP_PORT=${HTTP_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
export CYDETIA_URL=${CYDETIA_URL:-http://127.0.0.1:$HTTP_PORT}
mkdir -p "$RUN/logs"
