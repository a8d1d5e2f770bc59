#!/usr/bin/env python3
"""Sorts src/Localization/strings.tsv by number, one line per number (the first one kept); prints numbers given twice."""
import os
p = os.path.join(os.path.dirname(os.path.dirname(os.path.abspath(__file__))), 'src/Localization/strings.tsv')
lines = open(p, encoding='utf-8').read().splitlines()
head = [l for l in lines if l.startswith('#')]
rows = {}
for l in lines:
    if l.startswith('#') or not l.strip():
        continue
    n, t = l.split('\t', 1)
    n = int(n)
    if n in rows and rows[n] != t:
        print('twice:', n, repr(rows[n]), repr(t))
    rows.setdefault(n, t)
open(p, 'w', encoding='utf-8').write('\n'.join(head + ['%d\t%s' % (n, rows[n]) for n in sorted(rows)]) + '\n')
print(len(rows), 'numbers')
