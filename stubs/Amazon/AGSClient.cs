// Stand-in for Amazon GameCircle's AGSClient (the service connection); see README. Init always
// succeeds: on a later frame it prints "[amazon] signed in" and raises ServiceReadyEvent.
using System;
using StandIns;

public static class AGSClient
{
    public static event Action ServiceReadyEvent;

    public static void Init()
    {
        Later.Call(() =>
        {
            Console.WriteLine("[amazon] signed in");
            if (ServiceReadyEvent != null)
            {
                ServiceReadyEvent();
            }
        });
    }
}
