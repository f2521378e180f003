#!/usr/bin/env python3
"""Makes the app's resource ids (Resource.Designer's nested classes) from Resources/, as Xamarin.Android's build does.

  resource_ids.py RES_DIR MANIFEST WORK_DIR OUT_CS NAMESPACE

aapt compiles RES_DIR against the Android framework's resources and writes R.java; its ids become the nested classes
of NAMESPACE.Resource (Layout, Id, Drawable, Mipmap, ...) in OUT_CS. Resource file names may use capitals, as in a
Xamarin project: aapt is given lower-case copies in WORK_DIR and the C# names keep the original case. When aapt or the
framework's resources are missing, the ids are numbered here from the same files in aapt's scheme (0x7fTTEEEE: type
TT from 2, attr being 1; entries EEEE in name order, ids in the order the layouts declare them).
"""
import glob
import os
import re
import shutil
import subprocess
import sys
import xml.etree.ElementTree as ET

ANDROID = "{http://schemas.android.com/apk/res/android}"
# File-based types in the order aapt numbers them; values types follow.
FILE_TYPES = ["drawable", "mipmap", "layout", "anim", "animator", "interpolator", "transition", "xml", "raw", "color", "menu", "font"]
VALUE_TAGS = {"string": "string", "color": "color", "dimen": "dimen", "style": "style", "bool": "bool", "integer": "integer",
              "array": "array", "string-array": "array", "integer-array": "array", "plurals": "plurals", "attr": "attr"}
CLASS_NAMES = {"attr": "Attribute", "dimen": "Dimension", "id": "Id"}
# Fields that stay non-constant: AccessResourceId finds Mipmap ids by reflection.
STATIC_TYPES = {"mipmap"}


def framework_include():
    candidates = [os.environ.get("ANDROID_JAR", "")]
    candidates += sorted(glob.glob("/usr/lib/android-sdk/platforms/*/android.jar"), reverse=True)
    candidates += ["/usr/share/android-framework-res/framework-res.apk"]
    return next((c for c in candidates if c and os.path.isfile(c)), None)


def copy_lower(res_dir, work_res):
    """Copies the resources with lower-case file names; returns {lower name: original name}."""
    case_map = {}
    if os.path.isdir(work_res):
        shutil.rmtree(work_res)
    for folder in sorted(os.listdir(res_dir)):
        src = os.path.join(res_dir, folder)
        if not os.path.isdir(src):
            continue
        os.makedirs(os.path.join(work_res, folder))
        for name in sorted(os.listdir(src)):
            base = name.split(".")[0]
            case_map[base.lower()] = base
            shutil.copyfile(os.path.join(src, name), os.path.join(work_res, folder, name.lower()))
    return case_map


def ids_from_aapt(manifest, work_dir, work_res):
    include = framework_include()
    if include is None or shutil.which("aapt") is None:
        return None
    gen = os.path.join(work_dir, "gen")
    shutil.rmtree(gen, ignore_errors=True)
    os.makedirs(gen)
    run = subprocess.run(["aapt", "package", "-f", "-m", "-J", gen, "-M", manifest, "-S", work_res, "-I", include],
                         capture_output=True, text=True)
    if run.returncode != 0:
        sys.stderr.write(run.stdout + run.stderr)
        raise SystemExit("aapt failed on " + work_res)
    r_java = glob.glob(os.path.join(gen, "**", "R.java"), recursive=True)[0]
    types, current = {}, None
    for line in open(r_java, encoding="utf-8"):
        m = re.match(r"\s*public static final class (\w+) \{", line)
        if m:
            current = types.setdefault(m.group(1), [])
            continue
        m = re.match(r"\s*public static final int (\w+)=(0x[0-9a-fA-F]+);", line)
        if m and current is not None:
            current.append((m.group(1), int(m.group(2), 16)))
    return types


def ids_from_files(work_res):
    entries = {}
    ids = []
    for folder in sorted(os.listdir(work_res)):
        kind = folder.split("-")[0]
        for name in sorted(os.listdir(os.path.join(work_res, folder))):
            path = os.path.join(work_res, folder, name)
            if kind == "values":
                for e in ET.parse(path).getroot():
                    kind_of = VALUE_TAGS.get(e.tag) or (e.get("type") if e.tag == "item" else None)
                    if kind_of and e.get("name"):
                        entries.setdefault(kind_of, set()).add(e.get("name").replace(".", "_"))
                continue
            entries.setdefault(kind, set()).add(name.split(".")[0])
            if name.endswith(".xml"):
                for e in ET.parse(path).iter():
                    for value in e.attrib.values():
                        if value.startswith("@+id/") and value[5:] not in ids:
                            ids.append(value[5:])
    order = ["attr"] + [t for t in FILE_TYPES if t in entries] + (["id"] if ids else [])
    order += sorted(t for t in entries if t not in order)
    types = {}
    for number, kind in enumerate(order, start=1):
        names = ids if kind == "id" else sorted(entries.get(kind, ()))
        types[kind] = [(n, 0x7F000000 | number << 16 | i) for i, n in enumerate(names)]
    return types


def write_cs(types, case_map, out_cs, namespace):
    lines = ["// <auto-generated>Made at build by build/resource_ids.py from Resources/ (aapt's R.java).</auto-generated>",
             "#pragma warning disable 1591", "", "namespace " + namespace, "{", "    public partial class Resource", "    {"]
    for kind in sorted(types):
        if not types[kind]:
            continue
        name = CLASS_NAMES.get(kind, kind[0].upper() + kind[1:])
        field = "public static int" if kind in STATIC_TYPES else "public const int"
        lines += ["        public partial class " + name, "        {"]
        for entry, value in sorted(types[kind], key=lambda e: e[1]):
            original = case_map.get(entry, entry) if kind != "id" else entry
            lines.append("            %s %s = 0x%08x;" % (field, original, value))
        lines += ["        }", ""]
    if lines[-1] == "":
        lines.pop()
    lines += ["    }", "}", ""]
    text = "\n".join(lines)
    if not os.path.isfile(out_cs) or open(out_cs, encoding="utf-8").read() != text:
        os.makedirs(os.path.dirname(out_cs) or ".", exist_ok=True)
        with open(out_cs, "w", encoding="utf-8") as f:
            f.write(text)


def main(res_dir, manifest, work_dir, out_cs, namespace):
    work_res = os.path.join(work_dir, "res")
    case_map = copy_lower(res_dir, work_res)
    types = ids_from_aapt(manifest, work_dir, work_res)
    if types is None:
        print("resource_ids.py: aapt or the Android framework resources not found; numbering the resources here")
        types = ids_from_files(work_res)
    write_cs(types, case_map, out_cs, namespace)


if __name__ == "__main__":
    if len(sys.argv) != 6:
        raise SystemExit(__doc__)
    main(*sys.argv[1:])
