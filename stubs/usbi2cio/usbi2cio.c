/*
 * Stand-in for usbi2cio.dll, the driver library of the DeVaSys USB-I2C/IO adapter that 044 IsoThermLibrary
 * (DevasysI2cProvider) calls. The adapter has one instance ("UsbI2cIo", 0); behind it, every 7-bit I2C
 * address answers as a device with a 64 KiB register space held in memory, so what is written reads back.
 * A transfer with an 8- or 16-bit address starts at the given sub-address; one without starts where the
 * device's last transfer ended. No debug message is kept.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct {
    uint8_t TransType;
    uint8_t SecondLevelDevAddr;
    uint16_t MemoryAddr;
    uint16_t Count;
    uint8_t Data[256];
} I2C_TRANS;
#pragma pack(pop)

enum { I2C_TRANS_NOADR, I2C_TRANS_8ADR, I2C_TRANS_16ADR, I2C_TRANS_NOADR_NS };

static uint8_t *devices[128];
static uint16_t pointers[128];
static const intptr_t HANDLE = 1;

intptr_t DAPI_OpenDeviceInstance(const char *device, int instance)
{
    return (device != NULL && strcmp(device, "UsbI2cIo") == 0 && instance == 0) ? HANDLE : -1;
}

void DAPI_CloseDeviceInstance(intptr_t device)
{
}

/* The register space of the device a transfer names, and where the transfer starts in it. */
static uint8_t *Start(intptr_t handle, I2C_TRANS *trans, uint16_t *offset)
{
    if (handle != HANDLE || trans->Count > sizeof(trans->Data))
        return NULL;
    uint8_t address = trans->SecondLevelDevAddr & 0x7F;
    if (devices[address] == NULL)
        devices[address] = calloc(65536, 1);
    switch (trans->TransType) {
    case I2C_TRANS_8ADR: *offset = trans->MemoryAddr & 0xFF; break;
    case I2C_TRANS_16ADR: *offset = trans->MemoryAddr; break;
    default: *offset = pointers[address]; break;
    }
    pointers[address] = (uint16_t)(*offset + trans->Count);
    return devices[address];
}

int DAPI_ReadI2c(intptr_t handle, I2C_TRANS *trans)
{
    uint16_t offset;
    uint8_t *memory = Start(handle, trans, &offset);
    if (memory == NULL)
        return -1;
    for (int i = 0; i < trans->Count; i++)
        trans->Data[i] = memory[(uint16_t)(offset + i)];
    return trans->Count;
}

int DAPI_WriteI2c(intptr_t handle, I2C_TRANS *trans)
{
    uint16_t offset;
    uint8_t *memory = Start(handle, trans, &offset);
    if (memory == NULL)
        return -1;
    for (int i = 0; i < trans->Count; i++)
        memory[(uint16_t)(offset + i)] = trans->Data[i];
    return trans->Count;
}

int DAPI_ReadDebugBuffer(void *debugString, intptr_t handle, int maxBytes)
{
    return -1;
}

int DAPI_WriteIoPorts(intptr_t handle, uint32_t data, uint32_t mask)
{
    return handle == HANDLE;
}
