#!/usr/bin/env python3
"""List lost-string numbers looked up by built files (all .cs but the `chosen` group of CompileRemove.props)
that have no line in src/Localization/strings.tsv.  Usage: strings-missing.py [--all] [path-prefix ...]
Prints number, max length (string-lengths.tsv), file:line and the source line."""
import os, re, sys
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
args = [a for a in sys.argv[1:] if not a.startswith('--')]
show_all = '--all' in sys.argv
props = open(os.path.join(root, 'CompileRemove.props'), encoding='utf-8').read()
chosen_block = re.search(r'<ItemGroup Label="chosen">(.*?)</ItemGroup>', props, re.S).group(1)
chosen = set(re.findall(r'Remove="([^"]+)"', chosen_block))
table = {}
for line in open(os.path.join(root, 'src/Localization/strings.tsv'), encoding='utf-8'):
    if line.startswith('#') or '\t' not in line: continue
    n, lit = line.rstrip('\n').split('\t', 1)
    table.setdefault(int(n), []).append(lit)
lengths = {}
lp = '/work/wt/string-lengths.tsv'
if os.path.exists(lp):
    for line in open(lp):
        p = line.split('\t'); lengths[int(p[0])] = p[1]
call = re.compile(r'(?:GetString2|StringTable\.GetString|StringTable\.Get|fCwWsYg3uJ|GetTermTranslation)\(\s*(0x[0-9A-Fa-f]+|\d+)\s*\)')
uses = {}
for top in ('001_CydeTiaCore', '002_CydeTia', 'src'):
    for d, _, files in os.walk(os.path.join(root, top)):
        for f in files:
            if not f.endswith('.cs'): continue
            rel = os.path.relpath(os.path.join(d, f), root)
            if rel in chosen: continue
            if args and not any(rel.startswith(a) for a in args): continue
            for i, text in enumerate(open(os.path.join(d, f), encoding='utf-8', errors='replace'), 1):
                for m in call.finditer(text):
                    uses.setdefault(int(m.group(1), 0), []).append((rel, i, text.strip()))
missing = 0
for n in sorted(uses):
    if n in table and not show_all: continue
    if n not in table: missing += 1
    rel, i, text = uses[n][0]
    print('%d\t%s\t%s\t%s:%d\t%s\t%s' % (n, lengths.get(n, '?'), len(uses[n]), rel, i, '|'.join(table.get(n, ['-'])), text[:160]))
dups = [n for n, v in table.items() if len(v) > 1]
print('# used numbers: %d, missing: %d, duplicate lines in table: %s' % (len(uses), missing, dups), file=sys.stderr)
