/*
 * Stand-in for the FTDI D2XX USB driver (FTD2XX.dll, here libFTD2XX.so) with the devices attached to it.
 *
 * Exports the FT_* functions that FTD2XX_Net calls (declared in FTD2XX_NET.DLLImport.cs), with the C types of
 * those DllImports. The attached devices come from the environment variable FTD2XX_STUB_DEVICES, a comma list of
 * model[:serial] (default: "react"), re-read whenever the device list is built, so a device can be plugged
 * in or pulled out while the host runs. Each device hands the bytes written to it to its model (the table
 * below; one C file a model), which queues its replies for FT_Read.
 * One lock guards everything; a closed or stale handle gets FT_INVALID_HANDLE.
 */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>
#include <time.h>
#include "model.h"

#define FT_OK                   0
#define FT_INVALID_HANDLE       1
#define FT_DEVICE_NOT_FOUND     2
#define FT_DEVICE_NOT_OPENED    3
#define FT_INVALID_PARAMETER    6

#define FT_OPEN_BY_SERIAL_NUMBER 1
#define FT_OPEN_BY_DESCRIPTION   2
#define FT_OPEN_BY_LOCATION      4
#define FT_LIST_NUMBER_ONLY 0x80000000u
#define FT_LIST_BY_INDEX    0x40000000u
#define FT_LIST_ALL         0x20000000u

#define MAX_DEVICES 128
#define MAX_HANDLES 32

/* the models the stand-in knows, by the names that FTD2XX_STUB_DEVICES uses */
static const stub_model *models[] =
{
    &react_model, &react_silent_model, &react_badkey_model,
    &pclink_model, &appv2_model, &appv2_silent_model, &appv2_badkey_model,
    &lpc2129_model, &lpc2366_model, &lpc2368_model, &lpc54608_model,
    &testunit2129_model, &testunit2368_model, &testunitme20_model,
    &interceptor_model, &interceptor_app_model, &inline_model, &inline_v2_model, &pp4_model,
    &a1_model, &spectrum_model, &testerbox_model, &nitrous_model,
};

typedef struct
{
    stub_dev *dev;
    uint32_t gen;
    uint32_t rx_timeout, tx_timeout;
} handle_slot;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_cond;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static stub_dev *g_pool[MAX_DEVICES];          /* every device ever attached, keeps its memory */
static int g_pool_count;
static stub_dev *g_list[MAX_DEVICES];          /* attached now, in list order */
static int g_list_count;
static char *g_last_env;
static handle_slot g_handles[MAX_HANDLES];

static void init_once(void)
{
    pthread_condattr_t a;
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(&g_cond, &a);
}

uint64_t stub_now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000 + (uint64_t)ts.tv_nsec / 1000000;
}

void stub_reply(stub_dev *d, const uint8_t *buf, size_t n)
{
    if (d->rx_len + n > d->rx_cap)
    {
        d->rx_cap = (d->rx_len + n) * 2 + 256;
        d->rx = realloc(d->rx, d->rx_cap);
    }
    memcpy(d->rx + d->rx_len, buf, n);
    d->rx_len += n;
    pthread_cond_broadcast(&g_cond);
}

static void lock(void)
{
    pthread_once(&g_once, init_once);
    pthread_mutex_lock(&g_lock);
}

static void unlock(void)
{
    pthread_mutex_unlock(&g_lock);
}

static void close_slot(int i)
{
    if (g_handles[i].dev) g_handles[i].dev->open_slot = 0;
    g_handles[i].dev = NULL;
    g_handles[i].gen++;
    pthread_cond_broadcast(&g_cond);
}

/* attach the devices FTD2XX_STUB_DEVICES names; devices seen before keep their memory */
static void refresh_devices(void)
{
    const char *env = getenv("FTD2XX_STUB_DEVICES");
    char buf[1024], *save = NULL, *tok;
    int i;

    if (!env) env = "react";
    if (g_last_env && strcmp(g_last_env, env) == 0) return;
    free(g_last_env);
    g_last_env = strdup(env);

    for (i = 0; i < g_pool_count; i++) g_pool[i]->attached = 0;
    g_list_count = 0;
    snprintf(buf, sizeof buf, "%s", env);
    for (tok = strtok_r(buf, ", ", &save); tok && g_list_count < MAX_DEVICES; tok = strtok_r(NULL, ", ", &save))
    {
        char *serial = strchr(tok, ':');
        char defserial[16];
        const stub_model *m = NULL;
        stub_dev *d = NULL;
        size_t k;

        if (serial) *serial++ = 0;
        for (k = 0; k < sizeof models / sizeof models[0]; k++)
        {
            if (strcmp(models[k]->name, tok) == 0) m = models[k];
        }
        if (!m) continue;
        if (!serial || !*serial)
        {
            snprintf(defserial, sizeof defserial, "STUB%04d", g_list_count + 1);
            serial = defserial;
        }
        for (i = 0; i < g_pool_count; i++)
        {
            if (g_pool[i]->model == m && strncmp(g_pool[i]->serial, serial, 15) == 0 && !g_pool[i]->attached) d = g_pool[i];
        }
        if (!d)
        {
            if (g_pool_count == MAX_DEVICES) break;
            d = calloc(1, sizeof *d);
            d->model = m;
            snprintf(d->serial, sizeof d->serial, "%s", serial);
            d->ordinal = g_pool_count + 1;
            d->loc_id = 0x1000 + 0x10 * (uint32_t)d->ordinal + 1;
            d->baud = 9600;
            g_pool[g_pool_count++] = d;
            m->init(d);
        }
        d->attached = 1;
        g_list[g_list_count++] = d;
    }
    /* handles of devices pulled out go stale */
    for (i = 0; i < MAX_HANDLES; i++)
    {
        if (g_handles[i].dev && !g_handles[i].dev->attached) close_slot(i);
    }
}

static void *handle_value(int i)
{
    return (void *)(uintptr_t)(((g_handles[i].gen & 0xFFFF) << 8) | (uint32_t)(i + 1));
}

/* the open slot of a handle, or -1 */
static int find_handle(void *h)
{
    uintptr_t v = (uintptr_t)h;
    int i = (int)(v & 0xFF) - 1;

    if (i < 0 || i >= MAX_HANDLES || (v >> 24) != 0) return -1;
    if (!g_handles[i].dev || (g_handles[i].gen & 0xFFFF) != ((v >> 8) & 0xFFFF)) return -1;
    return i;
}

static uint32_t open_device(stub_dev *d, void **pHandle)
{
    int i;

    if (!pHandle) return FT_INVALID_PARAMETER;
    if (!d) return FT_DEVICE_NOT_FOUND;
    if (d->open_slot) return FT_DEVICE_NOT_OPENED;
    for (i = 0; i < MAX_HANDLES && g_handles[i].dev; i++) { }
    if (i == MAX_HANDLES) return FT_DEVICE_NOT_OPENED;
    g_handles[i].dev = d;
    g_handles[i].rx_timeout = 0;
    g_handles[i].tx_timeout = 0;
    d->open_slot = i + 1;
    d->rx_len = 0;
    *pHandle = handle_value(i);
    return FT_OK;
}

/* runs body with d = the handle's device, under the lock */
#define WITH_DEVICE(h, body) \
    do { int slot_; stub_dev *d; lock(); slot_ = find_handle(h); \
         if (slot_ < 0) { unlock(); return FT_INVALID_HANDLE; } \
         d = g_handles[slot_].dev; (void)d; body; unlock(); return FT_OK; } while (0)

static void set_lines(stub_dev *d, int rts, int dtr)
{
    if (d->rts == rts && d->dtr == dtr) return;
    d->rts = rts;
    d->dtr = dtr;
    if (d->model->lines) d->model->lines(d, rts, dtr);
}

/* ---- exported API ---- */

uint32_t FT_CreateDeviceInfoList(uint32_t *lpdwNumDevs)
{
    lock();
    refresh_devices();
    if (lpdwNumDevs) *lpdwNumDevs = (uint32_t)g_list_count;
    unlock();
    return FT_OK;
}

uint32_t FT_GetDeviceInfoDetail(uint32_t dwIndex, uint32_t *lpdwFlags, uint32_t *lpdwType, uint32_t *lpdwID,
    uint32_t *lpdwLocId, void *pcSerialNumber, void *pcDescription, void **ftHandle)
{
    stub_dev *d;

    lock();
    if (dwIndex >= (uint32_t)g_list_count)
    {
        unlock();
        return FT_DEVICE_NOT_FOUND;
    }
    d = g_list[dwIndex];
    if (lpdwFlags) *lpdwFlags = (d->open_slot ? 1u : 0u) | 2u;      /* opened, high speed */
    if (lpdwType) *lpdwType = d->model->chip_type;
    if (lpdwID) *lpdwID = 0x04036010;
    if (lpdwLocId) *lpdwLocId = d->loc_id;
    if (pcSerialNumber) strcpy((char *)pcSerialNumber, d->serial);                  /* 16 bytes */
    if (pcDescription) snprintf((char *)pcDescription, 64, "%s", d->model->description);
    if (ftHandle) *ftHandle = d->open_slot ? handle_value(d->open_slot - 1) : NULL;
    unlock();
    return FT_OK;
}

uint32_t FT_ListDevices(void *pArg1, void *pArg2, uint32_t Flags)
{
    uint32_t status = FT_OK, i, what = Flags & 7u;

    lock();
    refresh_devices();
    if (Flags & FT_LIST_NUMBER_ONLY)
    {
        if (pArg1) *(uint32_t *)pArg1 = (uint32_t)g_list_count;
    }
    else if (Flags & FT_LIST_BY_INDEX)
    {
        i = (uint32_t)(uintptr_t)pArg1;
        if (i >= (uint32_t)g_list_count || !pArg2) status = FT_DEVICE_NOT_FOUND;
        else if (what == FT_OPEN_BY_LOCATION) *(uint32_t *)pArg2 = g_list[i]->loc_id;
        else if (what == FT_OPEN_BY_DESCRIPTION) snprintf((char *)pArg2, 64, "%s", g_list[i]->model->description);
        else strcpy((char *)pArg2, g_list[i]->serial);
    }
    else if (Flags & FT_LIST_ALL)
    {
        for (i = 0; pArg1 && i < (uint32_t)g_list_count; i++)
        {
            if (what == FT_OPEN_BY_LOCATION) ((uint32_t *)pArg1)[i] = g_list[i]->loc_id;
            else if (what == FT_OPEN_BY_DESCRIPTION) snprintf(((char **)pArg1)[i], 64, "%s", g_list[i]->model->description);
            else strcpy(((char **)pArg1)[i], g_list[i]->serial);
        }
        if (pArg2) *(uint32_t *)pArg2 = (uint32_t)g_list_count;
    }
    else status = FT_INVALID_PARAMETER;
    unlock();
    return status;
}

uint32_t FT_Open(int32_t deviceNumber, void **pHandle)
{
    uint32_t status;

    lock();
    refresh_devices();
    status = open_device(deviceNumber >= 0 && deviceNumber < g_list_count ? g_list[deviceNumber] : NULL, pHandle);
    unlock();
    return status;
}

uint32_t FT_OpenEx(void *pArg1, uint32_t Flags, void **pHandle)
{
    stub_dev *found = NULL;
    uint32_t status;
    int i;

    lock();
    refresh_devices();
    for (i = 0; i < g_list_count; i++)
    {
        stub_dev *d = g_list[i];
        if (Flags == FT_OPEN_BY_LOCATION)
        {
            if ((uint32_t)(uintptr_t)pArg1 == d->loc_id) found = d;
        }
        else if (pArg1 && (Flags == FT_OPEN_BY_SERIAL_NUMBER || Flags == FT_OPEN_BY_DESCRIPTION))
        {
            /* the wrapper passes the string without a NUL: compare the device's own length, longest wins */
            const char *s = Flags == FT_OPEN_BY_SERIAL_NUMBER ? d->serial : d->model->description;
            if (*s && memcmp(pArg1, s, strlen(s)) == 0 && (!found || strlen(s) > strlen(Flags == 1 ? found->serial : found->model->description))) found = d;
        }
    }
    status = open_device(found, pHandle);
    unlock();
    return status;
}

uint32_t FT_Close(void *ftHandle)
{
    WITH_DEVICE(ftHandle, close_slot(slot_));
}

uint32_t FT_SetBaudRate(void *ftHandle, uint32_t BaudRate)
{
    WITH_DEVICE(ftHandle, d->baud = BaudRate);
}

uint32_t FT_ResetDevice(void *ftHandle)
{
    WITH_DEVICE(ftHandle, d->rx_len = 0);
}

uint32_t FT_ResetPort(void *ftHandle)
{
    WITH_DEVICE(ftHandle, d->rx_len = 0);
}

uint32_t FT_CyclePort(void *ftHandle)
{
    WITH_DEVICE(ftHandle, d->rx_len = 0);
}

uint32_t FT_SetDtr(void *ftHandle)
{
    WITH_DEVICE(ftHandle, set_lines(d, d->rts, 1));
}

uint32_t FT_ClrDtr(void *ftHandle)
{
    WITH_DEVICE(ftHandle, set_lines(d, d->rts, 0));
}

uint32_t FT_SetRts(void *ftHandle)
{
    WITH_DEVICE(ftHandle, set_lines(d, 1, d->dtr));
}

uint32_t FT_ClrRts(void *ftHandle)
{
    WITH_DEVICE(ftHandle, set_lines(d, 0, d->dtr));
}

uint32_t FT_SetDataCharacteristics(void *ftHandle, uint16_t WordLength, uint16_t StopBits, uint16_t Parity)
{
    (void)WordLength; (void)StopBits; (void)Parity;
    WITH_DEVICE(ftHandle, (void)0);
}

uint32_t FT_SetFlowControl(void *ftHandle, uint16_t FlowControl, uint16_t XonChar, uint16_t XoffChar)
{
    (void)FlowControl; (void)XonChar; (void)XoffChar;
    WITH_DEVICE(ftHandle, (void)0);
}

/* bit 0: RX queue; bit 1: TX queue (writes reach the device at once, so it is always empty) */
uint32_t FT_Purge(void *ftHandle, uint32_t PurgeType)
{
    WITH_DEVICE(ftHandle, if (PurgeType & 1) d->rx_len = 0);
}

uint32_t FT_SetTimeouts(void *ftHandle, uint32_t RxTimeout, uint32_t TxTimeout)
{
    WITH_DEVICE(ftHandle, g_handles[slot_].rx_timeout = RxTimeout; g_handles[slot_].tx_timeout = TxTimeout);
}

uint32_t FT_Write(void *ftHandle, uint8_t *lpBuffer, uint32_t nBufferSize, uint32_t *lpBytesWritten)
{
    WITH_DEVICE(ftHandle,
        if (lpBuffer && nBufferSize) d->model->write(d, lpBuffer, nBufferSize);
        if (lpBytesWritten) *lpBytesWritten = nBufferSize);
}

/* waits up to the RX timeout (0: not at all) for nBufferSize bytes, then returns what is there */
uint32_t FT_Read(void *ftHandle, uint8_t *lpBuffer, uint32_t nBufferSize, uint32_t *lpBytesReturned)
{
    uint64_t deadline;
    size_t n;
    int slot;
    stub_dev *d;

    if (lpBytesReturned) *lpBytesReturned = 0;
    lock();
    slot = find_handle(ftHandle);
    if (slot < 0)
    {
        unlock();
        return FT_INVALID_HANDLE;
    }
    d = g_handles[slot].dev;
    deadline = stub_now_ms() + g_handles[slot].rx_timeout;
    for (;;)
    {
        uint64_t now = stub_now_ms(), until;
        struct timespec ts;

        if (d->model->poll) d->model->poll(d, now);
        if (d->rx_len >= nBufferSize || now >= deadline) break;
        until = deadline < now + 10 ? deadline : now + 10;   /* wake often: the model may send by itself */
        ts.tv_sec = (time_t)(until / 1000);
        ts.tv_nsec = (long)(until % 1000) * 1000000;
        pthread_cond_timedwait(&g_cond, &g_lock, &ts);
        if (find_handle(ftHandle) != slot)
        {
            unlock();
            return FT_INVALID_HANDLE;
        }
    }
    n = d->rx_len < nBufferSize ? d->rx_len : nBufferSize;
    if (n && lpBuffer)
    {
        memcpy(lpBuffer, d->rx, n);
        memmove(d->rx, d->rx + n, d->rx_len - n);
        d->rx_len -= n;
    }
    if (lpBytesReturned) *lpBytesReturned = (uint32_t)n;
    unlock();
    return FT_OK;
}

uint32_t FT_GetQueueStatus(void *ftHandle, uint32_t *lpdwAmountInRxQueue)
{
    WITH_DEVICE(ftHandle,
        if (d->model->poll) d->model->poll(d, stub_now_ms());
        if (lpdwAmountInRxQueue) *lpdwAmountInRxQueue = (uint32_t)d->rx_len);
}

uint32_t FT_GetComPortNumber(void *ftHandle, int32_t *lplComPortNumber)
{
    WITH_DEVICE(ftHandle, if (lplComPortNumber) *lplComPortNumber = d->ordinal);
}

uint32_t FT_Rescan(void)
{
    lock();
    refresh_devices();
    unlock();
    return FT_OK;
}
