/*
 * Runs the processor's CPUID instruction through a native library export, passing the opcode in
 * and returning the four resulting register values through out parameters.
 */
using System.Runtime.InteropServices;

namespace lanmeNia
{
    public static class ProcessorInterface
    {
        [DllImport("ProcessorInterface.dll", CharSet = CharSet.Ansi, EntryPoint = "CpuidInstruction")]
        static extern void CpuidInstruction(int opCode, out int eax, out int ebx, out int ecx, out int edx);

        public static void GetCPUIdInstruction(int opCode, out int eax, out int ebx, out int ecx, out int edx)
        {
            // A thin wrapper that forwards the native call unchanged.
            CpuidInstruction(opCode, out eax, out ebx, out ecx, out edx);
        }
    }
}
