namespace SimpleIO
{
    internal static class Program
    {
        // The program's entry point: the form cannot hold a static Main, since it is named Main.
        [System.STAThread]
        private static void Main() => SimpleIO.Main.Start();
    }
}
