/*
 * Stand-in for the two INI functions of Windows' kernel32.dll that CommonLib's IniManager calls,
 * for Mono on Linux: WritePrivateProfileString and GetPrivateProfileString, with the signatures
 * that IniManager declares (ANSI strings, which Mono passes as UTF-8). They do the real INI work on
 * the named file; section and key names match whatever their case, as on Windows.
 * Build: gcc -shared -fPIC -o libkernel32.so kernel32.c, and put it beside CommonLib.dll with
 * CommonLib.dll.config, whose dllmap sends kernel32.dll here.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Where a section and a key stand in an INI text (offsets into it). */
struct place {
    int has_section, has_key;
    long section_end;              /* just after the section's last non-blank line */
    long value_start, line_end;    /* the key's value, up to the end of its line */
};

/* The whole file as a NUL-terminated text; "" where the file is missing. */
static char *read_all(const char *path) {
    FILE *f = fopen(path, "rb");
    long n = 0;
    char *data;

    if (f) {
        fseek(f, 0, SEEK_END);
        n = ftell(f);
        rewind(f);
    }
    data = malloc(n + 1);
    if (f) {
        n = (long) fread(data, 1, n, f);
        fclose(f);
    }
    data[n] = '\0';
    return data;
}

/* Moves s and e inward past the blanks around the text between them. */
static void trim(const char **s, const char **e) {
    while (*s < *e && (**s == ' ' || **s == '\t')) (*s)++;
    while (*e > *s && ((*e)[-1] == ' ' || (*e)[-1] == '\t' || (*e)[-1] == '\r')) (*e)--;
}

/* Whether the text from s to e, less surrounding blanks, is name whatever its case. */
static int same_name(const char *s, const char *e, const char *name) {
    trim(&s, &e);
    return (size_t) (e - s) == strlen(name) && strncasecmp(s, name, e - s) == 0;
}

static void find(const char *data, const char *section, const char *key, struct place *p) {
    const char *line = data;
    int inside = 0;

    memset(p, 0, sizeof *p);
    while (*line) {
        const char *end = strchr(line, '\n');
        const char *next, *t = line, *te, *eq;

        if (!end) end = line + strlen(line);
        next = *end ? end + 1 : end;
        te = end;
        trim(&t, &te);

        if (t < te && *t == '[') {
            const char *close = memchr(t, ']', te - t);
            inside = close && same_name(t + 1, close, section);
            if (inside) p->has_section = 1;
        } else if (inside && !p->has_key && (eq = memchr(t, '=', te - t)) && same_name(t, eq, key)) {
            p->has_key = 1;
            p->value_start = eq + 1 - data;
            p->line_end = end - data;
        }
        if (inside && t < te) p->section_end = next - data;
        line = next;
    }
}

int WritePrivateProfileString(const char *section, const char *key, const char *text, const char *path) {
    char *data = read_all(path);
    struct place p;
    FILE *f;

    find(data, section, key, &p);
    f = fopen(path, "wb");
    if (!f) {
        free(data);
        return 0;
    }
    if (p.has_key) {
        fwrite(data, 1, p.value_start, f);
        fputs(text, f);
        fputs(data + p.line_end, f);
    } else {
        long at = p.has_section ? p.section_end : (long) strlen(data);

        fwrite(data, 1, at, f);
        if (at > 0 && data[at - 1] != '\n') fputc('\n', f);
        if (!p.has_section) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, text);
        fputs(data + at, f);
    }
    fclose(f);
    free(data);
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size,
                            const char *path) {
    char *data = read_all(path);
    struct place p;
    const char *value = def;
    long n = (long) strlen(value);

    find(data, section, key, &p);
    if (p.has_key) {
        const char *e = data + p.line_end;

        value = data + p.value_start;
        trim(&value, &e);
        n = e - value;
    }
    if (n > size - 1) n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    free(data);
    return (int) n;
}
