#!/usr/bin/env python3
"""Rewrites README's section "First-commit files out of the build" from CompileRemove.props (both lists, with reasons)."""
import html, os, re
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
props = open(os.path.join(root, 'CompileRemove.props'), encoding='utf-8').read()
def items(label):
    block = re.search(r'<ItemGroup Label="%s">(.*?)</ItemGroup>' % label, props, re.S).group(1)
    return [(p, html.unescape(r)) for p, r in re.findall(r'Remove="([^"]+)" Reason="([^"]*)"', block)]
lines = ['## First-commit files out of the build',
         '`CompileRemove.props` holds these lists; `python3 scripts/compile-remove.py` regenerates the second one.', '',
         '### Kept out by choice (another copy of the class is built, or nothing calls the file)']
lines += ['- `%s`: %s' % (p, r) for p, r in items('chosen')]
lines += ['', '### Not compiling yet (other versions that no job reaches; the reason is the first compile error)']
lines += ['- `%s`: %s' % (p, r) for p, r in items('failing')]
readme = os.path.join(root, 'README.md')
text = open(readme, encoding='utf-8').read()
start = text.index('## First-commit files out of the build')
end = text.find('\n## ', start + 5)
text = text[:start] + '\n'.join(lines) + '\n' + (text[end:] if end >= 0 else '')
open(readme, 'w', encoding='utf-8').write(text)
