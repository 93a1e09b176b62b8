/*
 * Stand-in for Windows' kernel32.dll private-profile calls, for running M10 under Mono.
 * Only the three calls that M10.IniFileHandler imports are here. Mono maps kernel32.dll to
 * this library (libkernel32.so) through M10.dll.config. Strings arrive as UTF-8.
 *
 * The INI file holds [section] lines and key=value lines; section and key names are matched
 * without regard to case, and spaces around names and values are dropped. Like Windows, the
 * file's path is taken without regard to the case of its letters.
 */
#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_MAX_LEN 4096

/* Finds the file whose path matches path letter for letter but for case. The result is path
 * itself where the file exists as given; otherwise each folder is matched in turn, and a last
 * part that matches nothing keeps its letters, so that a new file can be made there. */
static void resolve_path(const char *path, char *out, size_t size)
{
    char work[LINE_MAX_LEN];
    char *part, *rest;
    FILE *f = fopen(path, "r");
    snprintf(out, size, "%s", path);
    if (f != NULL || path[0] != '/') {
        if (f != NULL) fclose(f);
        return;
    }
    snprintf(work, sizeof work, "%s", path + 1);
    out[0] = '\0';
    for (part = strtok_r(work, "/", &rest); part != NULL; part = strtok_r(NULL, "/", &rest)) {
        const char *name = part;
        DIR *dir = opendir(out[0] ? out : "/");
        struct dirent *ent;
        if (dir != NULL) {
            while ((ent = readdir(dir)) != NULL) {
                if (strcmp(ent->d_name, part) == 0) { name = part; break; }
                if (strcasecmp(ent->d_name, part) == 0) name = ent->d_name;
            }
            size_t len = strlen(out);
            snprintf(out + len, size - len, "/%s", name);
            closedir(dir);
        } else {
            size_t len = strlen(out);
            snprintf(out + len, size - len, "/%s", part);
        }
    }
}

/* Drops the spaces at both ends of s in place and returns its first kept character. */
static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) end--;
    *end = '\0';
    return s;
}

/* Returns the section name when line is a [section] line, else NULL. line is changed. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL) return NULL;
    *close = '\0';
    return trim(s + 1);
}

/* Splits a key=value line; returns the key and sets *value, or returns NULL. line is changed. */
static char *key_of(char *line, char **value)
{
    char *eq = strchr(line, '=');
    if (eq == NULL) return NULL;
    *eq = '\0';
    *value = trim(eq + 1);
    return trim(line);
}

/* Copies the value of key in section into value; returns 1 when found, else 0. */
static int read_value(const char *section, const char *key, const char *file, char *value, size_t size)
{
    char resolved[LINE_MAX_LEN], line[LINE_MAX_LEN], *name, *val;
    int in_section = 0, found = 0;
    FILE *f;
    resolve_path(file, resolved, sizeof resolved);
    if ((f = fopen(resolved, "r")) == NULL) return 0;
    while (!found && fgets(line, sizeof line, f) != NULL) {
        char copy[LINE_MAX_LEN];
        strcpy(copy, line);
        if ((name = section_of(copy)) != NULL)
            in_section = strcasecmp(name, section) == 0;
        else if (in_section && (name = key_of(line, &val)) != NULL && strcasecmp(name, key) == 0) {
            snprintf(value, size, "%s", val);
            found = 1;
        }
    }
    fclose(f);
    return found;
}

unsigned int GetPrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpDefault,
                                     char *lpReturnedString, unsigned int nSize, const char *lpFileName)
{
    char value[LINE_MAX_LEN];
    size_t len;
    if (nSize == 0) return 0;
    if (!read_value(lpAppName, lpKeyName, lpFileName, value, sizeof value))
        snprintf(value, sizeof value, "%s", lpDefault ? lpDefault : "");
    len = strlen(value);
    if (len > nSize - 1) len = nSize - 1;
    memcpy(lpReturnedString, value, len);
    lpReturnedString[len] = '\0';
    return (unsigned int)len;
}

unsigned int GetPrivateProfileInt(const char *lpAppName, const char *lpKeyName, int nDefault, const char *lpFileName)
{
    char value[LINE_MAX_LEN];
    if (!read_value(lpAppName, lpKeyName, lpFileName, value, sizeof value))
        return (unsigned int)nDefault;
    return (unsigned int)strtol(value, NULL, 10);
}

unsigned int WritePrivateProfileString(const char *lpAppName, const char *lpKeyName, const char *lpString,
                                       const char *lpFileName)
{
    char resolved[LINE_MAX_LEN], line[LINE_MAX_LEN], copy[LINE_MAX_LEN], *name, *val;
    char *text = NULL;
    size_t text_len = 0, cap = 0, insert_at = (size_t)-1;
    int in_section = 0, done = 0;
    FILE *f;

    resolve_path(lpFileName, resolved, sizeof resolved);
    /* Reads the whole file, replacing the key's line where it stands and noting where the
     * section's last key line ends. */
    if ((f = fopen(resolved, "r")) != NULL) {
        while (fgets(line, sizeof line, f) != NULL) {
            char out[LINE_MAX_LEN];
            size_t n;
            snprintf(out, sizeof out, "%s", line);
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL) {
                in_section = strcasecmp(name, lpAppName) == 0;
                if (in_section) insert_at = text_len + strlen(line);
            } else if (in_section && !done) {
                strcpy(copy, line);
                if ((name = key_of(copy, &val)) != NULL) {
                    if (strcasecmp(name, lpKeyName) == 0) {
                        snprintf(out, sizeof out, "%s=%s\n", lpKeyName, lpString);
                        done = 1;
                    }
                    insert_at = text_len + strlen(out);
                }
            }
            n = strlen(out);
            if (text_len + n + 1 > cap) {
                cap = (text_len + n + 1) * 2;
                text = realloc(text, cap);
            }
            memcpy(text + text_len, out, n + 1);
            text_len += n;
        }
        fclose(f);
    }
    if ((f = fopen(resolved, "w")) == NULL) {
        free(text);
        return 0;
    }
    if (done) {
        fwrite(text, 1, text_len, f);
    } else if (insert_at != (size_t)-1) {
        /* The section is there: the key goes after its last key line. */
        fwrite(text, 1, insert_at, f);
        if (insert_at > 0 && text[insert_at - 1] != '\n') fputc('\n', f);
        fprintf(f, "%s=%s\n", lpKeyName, lpString);
        fwrite(text + insert_at, 1, text_len - insert_at, f);
    } else {
        if (text_len > 0) fwrite(text, 1, text_len, f);
        if (text_len > 0 && text[text_len - 1] != '\n') fputc('\n', f);
        fprintf(f, "[%s]\n%s=%s\n", lpAppName, lpKeyName, lpString);
    }
    fclose(f);
    free(text);
    return 1;
}
