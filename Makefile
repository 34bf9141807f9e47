# Builds the subassembly and the host stand-in in the host's layout: the template beside
# Host.exe, the subassembly's DLL (and the proxy DLL it generates) in a folder of its own.
SUBASSEMBLY = bin/Subassembly/CH_DE_Randstein_ueberfahrbar_V2020.dll

all: $(SUBASSEMBLY) bin/Host.exe bin/ProxyDllTemplate.tpl

$(SUBASSEMBLY): src/*.cs
	mkdir -p bin/Subassembly
	mcs -target:library -r:System.Windows.Forms.dll -out:$@ src/*.cs

bin/Host.exe: stubs/Host.cs
	mkdir -p bin
	mcs -out:$@ stubs/Host.cs

bin/ProxyDllTemplate.tpl: stubs/ProxyDllTemplate.tpl
	mkdir -p bin
	cp stubs/ProxyDllTemplate.tpl $@

run: all
	mono bin/Host.exe $(SUBASSEMBLY) Subassembly.CH_DE_Randstein_ueberfahrbar_V2020 GetInputParameters GetOutputParameters GetLogicalNames Draw

test: all
	bash tests/run

.PHONY: all run test
