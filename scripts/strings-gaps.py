#!/usr/bin/env python3
"""Per-tree length bounds of lost-string numbers: the numbers used by 002_CydeTia files and by 001_CydeTiaCore files
come from different string blobs (they interleave and collide), so the gap to the next number is taken within the
same tree.  Prints number, tree, bound (max length), exact? (next number of that tree within the same file group),
uses, literal in strings.tsv (with its length)."""
import os, re, sys
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
props = open(os.path.join(root, 'CompileRemove.props'), encoding='utf-8').read()
chosen = set(re.findall(r'Remove="([^"]+)"', re.search(r'<ItemGroup Label="chosen">(.*?)</ItemGroup>', props, re.S).group(1)))
call = re.compile(r'(?:GetString2|StringTable\.GetString|StringTable\.Get|fCwWsYg3uJ|GetTermTranslation)\(\s*(0x[0-9A-Fa-f]+|\d+)\s*\)')
table = {}
for line in open(os.path.join(root, 'src/Localization/strings.tsv'), encoding='utf-8'):
    if line.startswith('#') or '\t' not in line: continue
    n, lit = line.rstrip('\n').split('\t', 1)
    lit = lit.replace('\\\\', '\x00').replace('\\t', '\t').replace('\\n', '\n').replace('\\r', '\r').replace('\x00', '\\')
    table.setdefault(int(n), []).append(lit)
uses = {'001': {}, '002': {}}
for top in ('001_CydeTiaCore', '002_CydeTia'):
    for d, _, files in os.walk(os.path.join(root, top)):
        for f in files:
            if not f.endswith('.cs'): continue
            rel = os.path.relpath(os.path.join(d, f), root)
            built = rel not in chosen
            for i, text in enumerate(open(os.path.join(d, f), encoding='utf-8', errors='replace'), 1):
                for m in call.finditer(text):
                    uses[top[:3]].setdefault(int(m.group(1), 0), []).append((rel, i, built))
filt = sys.argv[1:]
for tree in ('001', '002'):
    nums = sorted(uses[tree])
    for k, n in enumerate(nums):
        nxt = nums[k + 1] if k + 1 < len(nums) else None
        bound = (nxt - n - 4) / 2 if nxt else None
        rel, i, built = uses[tree][n][0]
        if filt and not any(rel.startswith(a) for a in filt): continue
        lits = table.get(n, [])
        flag = ''
        for lit in lits:
            if bound is not None and len(lit) > bound: flag += ' TOO-LONG'
            elif bound is not None and len(lit) == bound: flag += ' exact'
            else: flag += ' short'
        print('%d\t%s\t%s\t%d\t%s:%d%s\t%s\t%s' % (n, tree, bound, len(uses[tree][n]), rel, i, '' if built else ' (chosen)',
              '|'.join('%s(%d)' % (l.replace('\t', '\\t').replace('\n', '\\n')[:80], len(l)) for l in lits) or '-', flag.strip()))
