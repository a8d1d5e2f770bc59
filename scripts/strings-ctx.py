#!/usr/bin/env python3
"""For each missing number used by the given files (or the numbers given), show the per-tree bound, the neighbours
in the same tree (with their literals) and the source line(s).  Usage: strings-ctx.py [-m] path-or-number ..."""
import os, re, sys
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
props = open(os.path.join(root, 'CompileRemove.props'), encoding='utf-8').read()
chosen = set(re.findall(r'Remove="([^"]+)"', re.search(r'<ItemGroup Label="chosen">(.*?)</ItemGroup>', props, re.S).group(1)))
call = re.compile(r'(?:GetString2|StringTable\.GetString|StringTable\.Get|fCwWsYg3uJ|GetTermTranslation)\(\s*(0x[0-9A-Fa-f]+|\d+)\s*\)')
table = {}
for line in open(os.path.join(root, 'src/Localization/strings.tsv'), encoding='utf-8'):
    if line.startswith('#') or '\t' not in line: continue
    n, lit = line.rstrip('\n').split('\t', 1); table.setdefault(int(n), []).append(lit)
uses = {'001': {}, '002': {}}
src = {}
for top in ('001_CydeTiaCore', '002_CydeTia'):
    for d, _, files in os.walk(os.path.join(root, top)):
        for f in files:
            if not f.endswith('.cs'): continue
            rel = os.path.relpath(os.path.join(d, f), root)
            lines = open(os.path.join(d, f), encoding='utf-8', errors='replace').read().split('\n')
            src[rel] = lines
            for i, text in enumerate(lines, 1):
                for m in call.finditer(text):
                    uses[top[:3]].setdefault(int(m.group(1), 0), []).append((rel, i))
only_missing = '-m' in sys.argv
targets = [a for a in sys.argv[1:] if a != '-m']
for tree in ('001', '002'):
    nums = sorted(uses[tree])
    for k, n in enumerate(nums):
        ulist = uses[tree][n]
        if targets and not any(str(n) == t or any(u[0].startswith(t) for u in ulist) for t in targets): continue
        if only_missing and n in table: continue
        nxt = nums[k + 1] if k + 1 < len(nums) else None
        prv = nums[k - 1] if k else None
        bound = (nxt - n - 4) / 2 if nxt else None
        def nb(x):
            if x is None: return '-'
            u = uses[tree][x][0]
            return '%d %s:%d [%s]' % (x, u[0].split('/')[-1], u[1], '|'.join(table.get(x, ['?']))[:60])
        print('=== %d (%s) bound %s  lit: %s' % (n, tree, bound, '|'.join(table.get(n, ['-']))))
        print('    prev: %s\n    next: %s' % (nb(prv), nb(nxt)))
        for rel, i in ulist[:4]:
            tag = ' (chosen)' if rel in chosen else ''
            print('  %s:%d%s' % (rel, i, tag))
            for j in range(max(0, i - 3), min(len(src[rel]), i + 1)):
                print('     %s' % src[rel][j].rstrip()[:200])
