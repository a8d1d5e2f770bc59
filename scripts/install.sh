#!/usr/bin/env bash
# Installs with apt-get what the build, the site and the tests need, if it is missing.
set -e
need=()
for p in mono-complete mono-fastcgi-server4 nginx-light postgresql postgresql-15-postgis-3 libgdal32; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  echo "installing: ${need[*]}"
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
