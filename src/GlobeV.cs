/// <summary>
/// Holds one static string, IP, shared across the whole process; it is null until something sets
/// it.
/// </summary>
public static class GlobeV
{
    public static string IP;
}
