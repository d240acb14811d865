#!/usr/bin/env bash
# Starts the example as the check-up program would open the questionnaire; the arguments go to it
# (see README). Installs what a new machine lacks, loads the schema and the sample questionnaire
# when the database does not hold it yet, builds the example, and runs it on the desktop, or under
# Xvfb where there is none.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! fc-list | grep -qi wqy; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb fonts-wqy-microhei >/dev/null
fi
service postgresql start >/dev/null
for i in $(seq 30); do runuser -u postgres -- pg_isready -q && break; sleep 1; done
PGPASSWORD=checkup psql -h 127.0.0.1 -U checkup -d checkup -tAc "select 1 from q_page where id = 'SAMPLE'" 2>/dev/null | grep -q 1 \
  || bash scripts/db.sh examples/QuestionnaireDemo/sample.sql
dotnet build examples/QuestionnaireDemo -c Release -nologo -v q >/dev/null
export MONO_IOMAP=all
exe=examples/QuestionnaireDemo/bin/Release/net48/QuestionnaireDemo.exe
if [ -n "${DISPLAY:-}" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
