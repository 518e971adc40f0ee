/*
 * Runs LorleRen as a service; ServiceBase.Run blocks until the service stops.
 */
namespace LorleRen
{
    static class Program
    {
        static void Main()
        {
            System.ServiceProcess.ServiceBase.Run(new LorleRen());
        }
    }
}
