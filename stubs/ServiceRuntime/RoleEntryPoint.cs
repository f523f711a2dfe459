// Stands in for Microsoft.WindowsAzure.ServiceRuntime.RoleEntryPoint (Windows Azure SDK): the base
// class of a worker role. The role host (stubs/RoleHost) calls OnStart, then Run.
namespace Microsoft.WindowsAzure.ServiceRuntime
{
    public abstract class RoleEntryPoint
    {
        public virtual bool OnStart()
        {
            return true;
        }

        public virtual void Run()
        {
        }
    }
}
