/* Stand-in for the digital I/O card and its driver library wecrd.dll: not the real driver.
 * It exports only the calls that SimpleIO makes and answers with the codes of src/WeCrd.cs.
 * The card has ports 1 to 3 of 8 lines each and answers at the base address in
 * WECRD_BASEADDR (decimal, or hex with 0x), 0x180 when it is not set. The levels of the
 * lines live in a text file, the three ports' values separated by spaces: WECRD_LINES
 * names it, wecrd.lines in the working folder when it is not set.
 * Build: gcc -shared -fPIC -o libwecrd.so wecrd.c */
#include <stdio.h>
#include <stdlib.h>

#define WECRD_155B 10
#define WECRD_INPUT 1
#define WECRD_OUTPUT 2
#define WECRD_SUCCESS 0
#define WECRD_IO_ERROR -10
#define WECRD_INVALID_HANDLE -101
#define WECRD_INVALID_MODEL -102
#define WECRD_INVALID_PORT -104
#define WECRD_INVALID_PORTMODE -105
#define WECRD_INVALID_PORTVALUE -106
#define WECRD_CARD_NOTFOUND -115
#define WECRD_WRONG_PORTMODE -150

static int opened;
static int modes[3];

static const char *lines_path(void)
{
    const char *path = getenv("WECRD_LINES");
    return path ? path : "wecrd.lines";
}

static void read_lines(int values[3])
{
    FILE *f = fopen(lines_path(), "r");
    values[0] = values[1] = values[2] = 0;
    if (f) {
        fscanf(f, "%d %d %d", &values[0], &values[1], &values[2]); /* a short file leaves the rest low */
        fclose(f);
    }
}

/* 0 when the handle and the port are good, else the error code. */
static int check(int handle, int port)
{
    if (!opened || handle != 0)
        return WECRD_INVALID_HANDLE;
    if (port < 1 || port > 3)
        return WECRD_INVALID_PORT;
    return WECRD_SUCCESS;
}

int we_OpenCard(int model, int base_addr)
{
    const char *env = getenv("WECRD_BASEADDR");
    long card_addr = 0x180;
    if (env)
        card_addr = strtol(env, NULL, env[0] == '0' && (env[1] == 'x' || env[1] == 'X') ? 16 : 10);
    if (model != WECRD_155B)
        return WECRD_INVALID_MODEL;
    if (base_addr != card_addr)
        return WECRD_CARD_NOTFOUND;
    opened = 1;
    return 0;
}

int we_ConfigureCard(int handle, int port, int mode)
{
    int rc = check(handle, port);
    if (rc)
        return rc;
    if (mode != WECRD_INPUT && mode != WECRD_OUTPUT)
        return WECRD_INVALID_PORTMODE;
    modes[port - 1] = mode;
    return WECRD_SUCCESS;
}

int we_OutputValue(int handle, int port, int value)
{
    int values[3];
    FILE *f;
    int rc = check(handle, port);
    if (rc)
        return rc;
    if (modes[port - 1] != WECRD_OUTPUT)
        return WECRD_WRONG_PORTMODE;
    if (value < 0 || value > 255)
        return WECRD_INVALID_PORTVALUE;
    read_lines(values);
    values[port - 1] = value;
    f = fopen(lines_path(), "w");
    if (!f)
        return WECRD_IO_ERROR;
    fprintf(f, "%d %d %d\n", values[0], values[1], values[2]);
    fclose(f);
    return WECRD_SUCCESS;
}

int we_InputValue(int handle, int port, int *value)
{
    int values[3];
    int rc = check(handle, port);
    if (rc)
        return rc;
    if (modes[port - 1] != WECRD_INPUT)
        return WECRD_WRONG_PORTMODE;
    read_lines(values);
    *value = values[port - 1];
    return WECRD_SUCCESS;
}

int we_CloseCard(int handle)
{
    if (!opened || handle != 0)
        return WECRD_INVALID_HANDLE;
    opened = 0;
    return WECRD_SUCCESS;
}
