using System;
using nsoftware.IPWorksSSL;

// Gets the URL named on the command line with the Https component and prints the status line,
// the headers and the data; an error (the licence refusal among them) is printed instead.
static class Program
{
    static int Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : "http://localhost:8080/";
        try
        {
            using (Https https = new Https())
            {
                https.Get(url);
                Console.WriteLine(https.StatusLine);
                Console.WriteLine(https.TransferredHeaders);
                Console.WriteLine(https.TransferredData);
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
            return 1;
        }
    }
}
