/*
 * Stand-in for the one kernel32 call that IniFile makes (Linux has no kernel32):
 * GetPrivateProfileString. The build compiles it with gcc into the program's folder as
 * libkernel32.so, where Mono finds DllImport("kernel32").
 * Section and key match without case; the default is copied when either is missing; the value is
 * cut to fit the buffer; a '\' in the path is read as a separator.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

static int copy_out(const char *value, char *buffer, int size)
{
    int length;
    if (size <= 0) return 0;
    length = (int)strlen(value);
    if (length > size - 1) length = size - 1;
    memcpy(buffer, value, (size_t)length);
    buffer[length] = '\0';
    return length;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *path)
{
    char file_name[4096], line[4096];
    int in_section = 0;
    FILE *file;
    size_t i;

    snprintf(file_name, sizeof file_name, "%s", path);
    for (i = 0; file_name[i]; i++)
        if (file_name[i] == '\\') file_name[i] = '/';

    file = fopen(file_name, "r");
    if (file != NULL) {
        while (fgets(line, sizeof line, file) != NULL) {
            char *text = trim(line), *equals;
            if (*text == '[') {
                char *close = strchr(text, ']');
                if (close != NULL) *close = '\0';
                in_section = strcasecmp(trim(text + 1), section) == 0;
            } else if (in_section && (equals = strchr(text, '=')) != NULL) {
                *equals = '\0';
                if (strcasecmp(trim(text), key) == 0) {
                    fclose(file);
                    return copy_out(trim(equals + 1), buffer, size);
                }
            }
        }
        fclose(file);
    }
    return copy_out(def != NULL ? def : "", buffer, size);
}
