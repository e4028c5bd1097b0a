/* Stand-in for coredll, the Windows CE system library the programs call by DllImport.
   Built as libcoredll.so beside each exe (see coredll.targets); only the functions the code imports,
   each answering plainly for a desktop machine with no device behind it. */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>

/* 002 Auswertung: a beep when a run is timed. The desktop has no device speaker: nothing to do. */
void MessageBeep(int type) { (void)type; }

/* 002 NMEAData, 009 PasswordForm: keeps the device from going to sleep; a desktop does not sleep here. */
void SystemIdleTimerReset(void) { }

/* 009 PasswordForm: minimises a window by handle (SW_MINIMIZE, 6). Under Mono a handle is an X window:
   the top-level window that holds it (the one the window manager marks with WM_STATE) is iconified.
   Other commands change nothing. Answers whether the window was visible before. */
int32_t ShowWindow(void *hWnd, int32_t nCmdShow)
{
    Display *display = XOpenDisplay(NULL);
    if (display == NULL) return 0;
    Atom wmState = XInternAtom(display, "WM_STATE", True);
    Window window = (Window)(uintptr_t)hWnd, root, parent, *children;
    unsigned int count;
    XWindowAttributes attributes;
    int wasVisible = XGetWindowAttributes(display, window, &attributes) && attributes.map_state == IsViewable;
    for (;;)
    {
        int props = 0;
        Atom *atoms = XListProperties(display, window, &props);
        int managed = 0;
        for (int i = 0; i < props; i++) managed |= atoms[i] == wmState;
        if (atoms) XFree(atoms);
        if (managed || !XQueryTree(display, window, &root, &parent, &children, &count)) break;
        if (children) XFree(children);
        if (parent == root) break;
        window = parent;
    }
    if (nCmdShow == 6) XIconifyWindow(display, window, DefaultScreen(display));
    XCloseDisplay(display);
    return wasVisible;
}

/* 003 draveDorNavigationForm: power status. Answers: on mains power, battery full (flag 8: charging, 100 %).
   Returns the number of bytes filled, as the device does. */
uint32_t GetSystemPowerStatusEx2(uint8_t *status, uint32_t len, int update)
{
    (void)update;
    if (status == 0 || len < 3) return 0;
    memset(status, 0, len);
    status[0] = 1;    /* ACLineStatus: online */
    status[1] = 8;    /* BatteryFlag: charging */
    status[2] = 100;  /* BatteryLifePercent */
    return len;
}

/* ---- 002 DeviceID ---- */
#include <stdio.h>
#include <sys/utsname.h>

/* Reads the machine's id (systemd/dbus machine-id, 32 hex digits) into 16 bytes; 0 if there is none. */
static int machine_id(uint8_t id[16])
{
    const char *files[] = { "/etc/machine-id", "/var/lib/dbus/machine-id" };
    for (int f = 0; f < 2; f++) {
        FILE *fp = fopen(files[f], "r");
        if (!fp) continue;
        int ok = 1;
        for (int i = 0; i < 16 && ok; i++) {
            unsigned int b;
            ok = fscanf(fp, "%2x", &b) == 1;
            id[i] = (uint8_t)b;
        }
        fclose(fp);
        if (ok) return 1;
    }
    return 0;
}

/* KernelIoControl, only IOCTL_HAL_GET_DEVICEID (0x01010054): the device's DEVICE_ID record, five DWORDs
   (size, preset id offset/bytes, platform id offset/bytes) followed by the two ids. Here the machine-id's
   first 8 bytes are the preset id and its last 8 the platform id. A buffer that is too small gets the
   needed size in its first DWORD and the call fails with ERROR_INSUFFICIENT_BUFFER, as on the device. */
int32_t KernelIoControl(uint32_t code, void *in, uint32_t inSize, void *out, uint32_t outSize, uint32_t *returned)
{
    (void)in; (void)inSize;
    uint8_t id[16];
    uint32_t head[5] = { 20 + 16, 20, 8, 28, 8 };
    if (code != 0x01010054 || !machine_id(id)) return 0;
    if (out == 0 || outSize < 4) return 0;
    if (outSize < head[0]) {
        memcpy(out, head, 4);
        if (returned) *returned = 4;
        return 0;
    }
    memcpy(out, head, 20);
    memcpy((uint8_t *)out + 20, id, 16);
    if (returned) *returned = head[0];
    return 1;
}

/* SystemParametersInfo, only SPI_GETOEMINFO (258): the maker and model as UTF-16 text into a buffer of
   param bytes, here the operating system and machine type from uname. */
int32_t SystemParametersInfo(uint32_t action, uint32_t param, uint16_t *buffer, uint32_t winIni)
{
    (void)winIni;
    struct utsname u;
    char text[256];
    if (action != 258 || buffer == 0 || uname(&u) != 0) return 0;
    snprintf(text, sizeof text, "%s %s", u.sysname, u.machine);
    uint32_t i = 0;
    for (; text[i] && i + 1 < param / 2; i++) buffer[i] = (uint8_t)text[i];
    buffer[i] = 0;
    return 1;
}
