# Build, test and run the Huxley UI controls under Mono (see README.md).
CONFIG ?= Debug
PACKAGES = $(shell dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
XUNIT = $(PACKAGES)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
TESTS = tests/bin/$(CONFIG)/net48/VALNEVIK.Huxley.UI.Controls.Tests.dll
EXAMPLE = example/bin/$(CONFIG)/net48/Huxley.UI.Controls.Example.exe
APT_PACKAGES = mono-devel xvfb xauth libgdiplus hunspell-en-au

.PHONY: deps build test run

deps:
	@if ! command -v mono >/dev/null || ! dpkg -s $(APT_PACKAGES) >/dev/null 2>&1; then \
		apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $(APT_PACKAGES); \
	fi

build:
	dotnet build Huxley.UI.Controls.sln -c $(CONFIG) -nologo

test: build
	xvfb-run -a -s "-screen 0 1280x1024x24" mono $(XUNIT) $(TESTS) -parallel none

run: build
	@if [ -n "$$DISPLAY" ]; then mono $(EXAMPLE); else xvfb-run -a -s "-screen 0 1280x1024x24" mono $(EXAMPLE); fi
