#!/usr/bin/env python3
"""Computes build/not-yet-built.txt: the library's files that do not compile yet.

Starts from every file of the library's parts less build/left-out.txt, builds the library, puts each
file that has a compile error on the list, and repeats until the build is green. Run it from anywhere
in the repository whenever classes are added, and commit the list it writes.
"""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
LIST = os.path.join(ROOT, "build", "not-yet-built.txt")
PROJECT = os.path.join(ROOT, "library", "Zaldaren.Library.csproj")
ERROR = re.compile(r"^(?P<file>[^(\n]+\.cs)\(\d+,\d+\): error (?P<code>CS\d+)", re.M)
ANY_ERROR = re.compile(r": error [A-Z]+\d+", re.M)
# Errors that another file's presence causes: the file itself may be whole.
CLASH = {"CS0101", "CS0102", "CS0104", "CS0111", "CS0121", "CS0229", "CS0263", "CS0433", "CS0436", "CS0579"}
HEADER = ("# Files of the library's parts that do not compile yet; written by build/update-not-yet-built.py,\n"
          "# not by hand. A part's issue is done when none of its files is here.\n")


def write(files):
    with open(LIST, "w") as f:
        f.write(HEADER + "".join(p + "\n" for p in sorted(files)))


def build(restore):
    args = ["dotnet", "build", PROJECT, "-nologo", "-v", "q", "-clp:NoSummary", "-p:WarningLevel=0"]
    if not restore:
        args.append("--no-restore")
    return subprocess.run(args, cwd=ROOT, capture_output=True, text=True).stdout


def converge(failing, codes):
    """Builds, listing each file with errors, until the build is green; returns the rounds it took."""
    rounds = 0
    while True:
        rounds += 1
        write(failing)
        out = build(rounds == 1)
        found = set()
        for m in ERROR.finditer(out):
            path = os.path.relpath(os.path.abspath(os.path.join(ROOT, "library", m.group("file"))), ROOT)
            if not re.match(r"^\d{3}_[^/]+/src/", path):
                sys.stderr.write(out)
                sys.exit("error outside the parts' sources: " + path)
            found.add(path)
            codes.setdefault(path, set()).add(m.group("code"))
        if not found:
            if ANY_ERROR.search(out):
                sys.stderr.write(out)
                sys.exit("the build fails with errors that name no source file")
            return rounds
        failing |= found
        print(f"round {rounds}: {len(found)} more files with errors, {len(failing)} in all", flush=True)


def main():
    codes = {}
    failing = set()
    rounds = converge(failing, codes)
    while True:
        retry = {f for f in failing if codes.get(f) and codes[f] <= CLASH}
        if not retry:
            break
        again = failing - retry
        codes = {}
        rounds += converge(again, codes)
        if len(again) >= len(failing):
            break
        failing = again
    write(failing)
    build(False)
    print(f"green after {rounds} rounds; {len(failing)} files not yet built")


if __name__ == "__main__":
    main()
