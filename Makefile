# Builds the native stand-ins in stubs/ for this machine, then tests or starts NorleNix under
# Mono and Xvfb (see README.md).
STUBS = stubs/libCliSiTef32I.so stubs/libctfclient.so stubs/libuser32.so
TIPO ?= 4
RUN := $(CURDIR)/run
PARAMETROS = $(RUN)/C:/CalsarexPDV/Parameters

stubs/lib%.so: stubs/%.c
	gcc -shared -fPIC -O2 -o $@ $<

test: $(STUBS)
	MONO_IOMAP=all xvfb-run -a dotnet test

run: $(STUBS)
	dotnet build src -o $(RUN)
	cp $(STUBS) stubs/NorleNix.exe.config $(RUN)/
	mkdir -p "$(PARAMETROS)" $(RUN)/req $(RUN)/resp $(RUN)/logs
	cp src/Parameters/*.xml "$(PARAMETROS)/"
	sed -i -e 's|tipo="[0-9]*"|tipo="$(TIPO)"|' -e 's|req="[^"]*"|req="$(RUN)/req"|' \
		-e 's|resp="[^"]*"|resp="$(RUN)/resp"|' -e 's|logs="[^"]*"|logs="$(RUN)/logs"|' "$(PARAMETROS)/tef.xml"
	cd $(RUN) && MONO_IOMAP=all xvfb-run -a -s "-screen 0 1024x768x24 -ac" mono NorleNix.exe

.PHONY: test run
