#!/usr/bin/env bash
# Installs what a new machine lacks (Mono, Xvfb, a font with the Chinese captions) and starts
# PostgreSQL. Shared by the test and start commands.
set -euo pipefail
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! fc-list | grep -qi wqy; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb fonts-wqy-microhei >/dev/null
fi
service postgresql start >/dev/null
for i in $(seq 30); do runuser -u postgres -- pg_isready -q && break; sleep 1; done
