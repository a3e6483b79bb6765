namespace CommandLineInterface
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return (int)new CommandLine(args).Run();
        }
    }
}
