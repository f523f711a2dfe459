// Stands in for the Windows Azure role host: creates the worker role named by the argument
// (DataWorkerRole or ProcessSBMessageWR), calls OnStart, then Run. Settings come from the
// environment, else App.config (see CloudConfigurationManager in stubs/ServiceRuntime).
using System;
using Microsoft.WindowsAzure.ServiceRuntime;

internal static class Program
{
    private static int Main(string[] args)
    {
        RoleEntryPoint role;
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "DataWorkerRole": role = new DataWorkerRole.WorkerRole(); break;
            case "ProcessSBMessageWR": role = new ProcessSBMessageWR.WorkerRole(); break;
            default:
                Console.Error.WriteLine("usage: RoleHost DataWorkerRole|ProcessSBMessageWR");
                return 2;
        }
        if (!role.OnStart())
            return 1;
        role.Run();
        return 0;
    }
}
