#!/usr/bin/env bash
# Starts the example as the check-up program would open the questionnaire; the arguments go to it
# (see README). Installs what a new machine lacks, loads the schema and the sample questionnaire
# when the database does not hold it yet, builds the example, and runs it on the desktop, or under
# Xvfb where there is none.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
PGPASSWORD=checkup psql -h 127.0.0.1 -U checkup -d checkup -tAc "select 1 from q_page where id = 'SAMPLE'" 2>/dev/null | grep -q 1 \
  || bash scripts/db.sh examples/QuestionnaireDemo/sample.sql
dotnet build examples/QuestionnaireDemo -c Release -nologo -v q >/dev/null
export MONO_IOMAP=all
exe=examples/QuestionnaireDemo/bin/Release/net48/QuestionnaireDemo.exe
if [ -n "${DISPLAY:-}" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
