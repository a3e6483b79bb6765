using System;
using System.Runtime.InteropServices;

namespace lanmeNia
{
    /// <summary>
    /// Reads the SPI flash through the PCH SPI controller registers at SPIBAR (physical memory):
    /// hardware sequencing (HSFS/HSFC/FADDR/FDATA) and software sequencing (SSFS/SSFC with the
    /// opcodes programmed in PREOP/OPTYPE/OPMENU).
    /// </summary>
    public static class PchSpiFlash
    {
        public enum OPCODE_TYPE : ushort
        {
            READ_WITHOUT_ADDRESS = 0,
            WRITE_WITHOUT_ADDRESS = 1,
            READ_WITH_ADDRESS = 2,
            WRITE_WITH_ADDRESS = 3
        }

        public const uint HSFS = 0x04;
        public const uint HSFC = 0x06;
        public const uint FADDR = 0x08;
        public const uint FDATA0 = 0x10;
        public const uint SSFS = 0x90;
        public const uint PREOP = 0x94;
        public const uint OPTYPE = 0x96;
        public const uint OPMENU = 0x98;
        public const byte JEDEC_ID_OPCODE = 0x9F;
        private const uint MAX_CYCLE_BYTES = 64;
        private const int CYCLE_POLL_COUNT = 1000;

        /// <summary>
        /// The platform the steps run on (a configured platform version number); set by the
        /// caller from the SUT settings.
        /// </summary>
        public static uint PlatformVersion { get; set; }

        /// <summary>
        /// SPIBAR, the physical base of the SPI controller registers: BAR0 of the SPI function
        /// B0:D31:F5 (dword 4, offset 10h). Steps read it in their constructors, before they start
        /// the driver, so it starts the driver for the read.
        /// </summary>
        public static uint GetSpiBar()
        {
            NalwinWrapper.Initialize();
            try
            {
                return PciConfigSpace.Read(0, 31, 5, 0x4) & 0xFFFFFFF0;
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }

        public static uint GetHSFSRegisterValue(uint spiBar)
        {
            return ReadRegister(spiBar + HSFS, 2);
        }

        /// <summary>Reads length bytes of flash at the linear address into buffer by hardware sequencing.</summary>
        public static void Read(IntPtr buffer, uint address, uint length)
        {
            Read(buffer, address, length, GetSpiBar());
        }

        public static void Read(IntPtr buffer, uint address, uint length, uint spiBar)
        {
            try
            {
                for (uint done = 0; done < length; )
                {
                    uint count = Math.Min(MAX_CYCLE_BYTES, length - done);
                    WaitNoCycle(spiBar + HSFS, 0x20);
                    WriteRegister(spiBar + HSFS, 0x3, 2);                 // clear FDONE and FCERR
                    WriteRegister(spiBar + FADDR, address + done, 4);
                    WriteRegister(spiBar + HSFC, ((count - 1) << 8) | 0x1, 2);  // read cycle, FGO
                    uint hsfs = WaitCycleDone(spiBar + HSFS, 0x1, 0x2);
                    if ((hsfs & 0x2) != 0)
                    {
                        throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_CYCLE_ERROR, String.Format("Flash cycle error reading 0x{0:X} bytes at 0x{1:X}.", count, address + done));
                    }
                    KernelMemorySpace.ReadProtectedPhysicalMemory(IntPtr.Add(buffer, (int)done), spiBar + FDATA0, count);
                    done += count;
                }
            }
            catch (lanmeNiaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_READ_FAILED, e.ToString());
            }
        }

        /// <summary>
        /// Reads by software sequencing: the opcode must be in OPMENU with the given type; a preop
        /// (by index into PREOP) is sent first when atomic is set.
        /// </summary>
        public static void Read(IntPtr buffer, uint address, uint length, byte preopIndex, byte opcode, OPCODE_TYPE type, bool dataCycle, bool atomic, uint spiBar)
        {
            try
            {
                ulong opmenu = ((ulong)ReadRegister(spiBar + OPMENU + 4, 4) << 32) | ReadRegister(spiBar + OPMENU, 4);
                uint index = 0;
                if (!FindOpcodeEntry(opmenu, opcode, ref index))
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.OPCODE_NOT_FOUND, String.Format("Opcode 0x{0:X2} is not in OPMENU.", opcode));
                }
                if (GetOptype((ushort)ReadRegister(spiBar + OPTYPE, 2), index) != (ushort)type)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.INCORRECT_OPTYPE, String.Format("Opcode 0x{0:X2} is not of type {1}.", opcode, type));
                }
                for (uint done = 0; done < length || (done == 0 && length == 0); )
                {
                    uint count = Math.Min(MAX_CYCLE_BYTES, length - done);
                    WaitNoCycle(spiBar + SSFS, 0x1);
                    WriteRegister(spiBar + FADDR, address + done, 4);
                    uint ssfc = (1u << 9) | (index << 12) | ((uint)preopIndex << 11);
                    if (atomic) ssfc |= 1u << 10;
                    if (dataCycle && count > 0) ssfc |= ((count - 1) << 16) | (1u << 22);
                    WriteRegister(spiBar + SSFS, ssfc | 0xC, 4);          // clear CDS and FCERR, SCGO
                    uint ssfs = WaitCycleDone(spiBar + SSFS, 0x4, 0x8);
                    if ((ssfs & 0x8) != 0)
                    {
                        throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_CYCLE_ERROR, String.Format("Flash cycle error for opcode 0x{0:X2} at 0x{1:X}.", opcode, address + done));
                    }
                    if (count == 0) break;
                    KernelMemorySpace.ReadProtectedPhysicalMemory(IntPtr.Add(buffer, (int)done), spiBar + FDATA0, count);
                    done += count;
                }
            }
            catch (lanmeNiaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_SSF_READ_OP_FAILED, e.ToString());
            }
        }

        /// <summary>The JEDEC ID (manufacturer, type, capacity in the low 3 bytes) of the flash part holding the address.</summary>
        public static uint ReadJedecId(uint address)
        {
            IntPtr buffer = Marshal.AllocHGlobal(4);
            try
            {
                Marshal.WriteInt32(buffer, 0);
                Read(buffer, address, 3, 0, JEDEC_ID_OPCODE, OPCODE_TYPE.READ_WITHOUT_ADDRESS, true, false, GetSpiBar());
                return (uint)Marshal.ReadInt32(buffer) & 0xFFFFFF;
            }
            catch (Exception e)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_JEDEC_ID_READ_FAILED, e.ToString());
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>Swaps the first and third byte, turning a JEDEC ID as stored in a descriptor table into the order the part reports.</summary>
        public static void ReverseByteJedecId(ref uint jedecId)
        {
            jedecId = (jedecId & 0xFF00FF00) | ((jedecId & 0xFF) << 16) | ((jedecId >> 16) & 0xFF);
        }

        public static bool FindOpcodeEntry(ulong opmenu, byte opcode, ref uint index)
        {
            for (uint i = 0; i < 8; i++)
            {
                if ((byte)(opmenu >> (int)(i * 8)) == opcode)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        public static bool FindPreopEntry(ushort preop, byte opcode, ref uint index)
        {
            for (uint i = 0; i < 2; i++)
            {
                if ((byte)(preop >> (int)(i * 8)) == opcode)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>The 2-bit type of OPMENU entry index in OPTYPE.</summary>
        public static ushort GetOptype(ushort optype, uint index)
        {
            if (index > 7)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.OPCODE_TYPE_ENTRY_OUT_OF_BOUNDS, "OPTYPE entry " + index + " does not exist.");
            }
            return (ushort)((optype >> (int)(index * 2)) & 0x3);
        }

        private static uint WaitNoCycle(ulong register, uint busyBit)
        {
            for (int i = 0; i < CYCLE_POLL_COUNT; i++)
            {
                uint value = ReadRegister(register, 2);
                if ((value & busyBit) == 0) return value;
            }
            throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_CYCLE_IN_PROGRESS);
        }

        private static uint WaitCycleDone(ulong register, uint doneBit, uint errorBit)
        {
            for (int i = 0; i < CYCLE_POLL_COUNT; i++)
            {
                uint value = ReadRegister(register, 2);
                if ((value & (doneBit | errorBit)) != 0) return value;
            }
            throw new lanmeNiaException(lanmeNiaStatusCodes.SPI_CYCLE_IN_PROGRESS, "The flash cycle did not finish.");
        }

        private static uint ReadRegister(ulong address, uint size)
        {
            return (uint)Utility.ConvertBytesToUInt(Utility.ConvertPhysicalMemoryToByteArray(address, size), 0, size);
        }

        private static void WriteRegister(ulong address, uint value, uint size)
        {
            IntPtr buffer = Marshal.AllocHGlobal(4);
            try
            {
                Marshal.WriteInt32(buffer, (int)value);
                KernelMemorySpace.WriteProtectedPhysicalMemory(buffer, address, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
