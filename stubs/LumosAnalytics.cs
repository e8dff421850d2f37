// Stand-in for the analytics service: it sends nothing, it only prints the event it was given.
public static class LumosAnalytics
{
    public static void RecordEvent(string eventName) => Console.WriteLine("analytics: " + eventName);
}
