#!/usr/bin/env bash
# Builds the whole solution and runs the tests, with the servers they need started here:
# Azurite (table service, 127.0.0.1:10002) and the quote-service stand-in (HTTP proxy, 127.0.0.1:10080).
set -euo pipefail
cd "$(dirname "$0")"
[ -x node_modules/.bin/azurite-table ] || npm ci --no-audit --no-fund
work=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null || true; rm -rf "$work"' EXIT
node_modules/.bin/azurite-table --tableHost 127.0.0.1 --tablePort 10002 --location "$work/azurite" --silent --disableTelemetry &
python3 stubs/yql/server.py 10080 &
dotnet build StockRight.slnx
export SERVICEBUS_ROOT="$work/servicebus" http_proxy=http://127.0.0.1:10080 no_proxy=127.0.0.1,localhost
dotnet test StockRight.slnx --no-build
