#!/usr/bin/env bash
# Builds and runs the tests.
set -u
cd "$(dirname "$0")"
dotnet test tests
