// Stand-in for the SPI programmer's command-line tool (dpcmd): the flash chip on the programmer is a
// file ($DPCMD_CHIP, else dpcmd.chip beside this program) whose length is the chip size. It answers
// -d (detect), -e (erase), -p <image> (program and verify) and -r <file> (read), with the tool's
// exit codes (0 pass, 1 erase, 2 program, 3 verify, 4 read, 8 identify, 99 others).
using System;
using System.IO;
using System.Linq;

namespace Dpcmd
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string chip = Environment.GetEnvironmentVariable("DPCMD_CHIP");
            if (string.IsNullOrEmpty(chip))
                chip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dpcmd.chip");
            if (!File.Exists(chip))
            {
                Console.WriteLine("Error: no serial flash chip detected.");
                return 8;
            }
            long size = new FileInfo(chip).Length;
            string option = args.Length > 0 ? args[0] : "";
            string file = args.Length > 1 ? args[1] : null;
            try
            {
                switch (option)
                {
                    case "-d":
                        Console.WriteLine("Chip detected, size {0} bytes.", size);
                        return 0;
                    case "-e":
                        File.WriteAllBytes(chip, Enumerable.Repeat((byte)0xFF, (int)size).ToArray());
                        Console.WriteLine("Erase OK.");
                        return 0;
                    case "-p":
                        if (file == null || !File.Exists(file)) return 2;
                        byte[] image = File.ReadAllBytes(file);
                        byte[] flash = File.ReadAllBytes(chip);
                        if (image.Length > flash.Length) return 2;
                        // Programming only clears bits, as on a real NOR flash: an unerased chip fails the verify.
                        for (int i = 0; i < image.Length; i++) flash[i] &= image[i];
                        File.WriteAllBytes(chip, flash);
                        if (!flash.Take(image.Length).SequenceEqual(image)) return 3;
                        Console.WriteLine("Program and verify OK.");
                        return 0;
                    case "-r":
                        if (file == null) return 4;
                        File.WriteAllBytes(file, File.ReadAllBytes(chip));
                        Console.WriteLine("Read OK.");
                        return 0;
                    default:
                        Console.WriteLine("Usage: dpcmd -d | -e | -p <image> | -r <file>");
                        return 99;
                }
            }
            catch (IOException e)
            {
                Console.WriteLine(e.Message);
                return option == "-r" ? 4 : 99;
            }
        }
    }
}
