/* Stand-in for coredll, the Windows CE system library the programs call by DllImport.
   Built as libcoredll.so beside each exe (see coredll.targets); only the functions the code imports,
   each answering plainly for a desktop machine with no device behind it. */
#include <stdint.h>
#include <string.h>

/* 002 Auswertung: a beep when a run is timed. The desktop has no device speaker: nothing to do. */
void MessageBeep(int type) { (void)type; }

/* 002 NMEAData, 009 PasswordForm: keeps the device from going to sleep; a desktop does not sleep here. */
void SystemIdleTimerReset(void) { }

/* 009 PasswordForm: shows or minimises a window by handle; answers "was not visible before". */
int32_t ShowWindow(void *hWnd, int32_t nCmdShow) { (void)hWnd; (void)nCmdShow; return 0; }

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
