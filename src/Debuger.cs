// Switchable game log (DebugerSystem turns it on or off).
public static class Debuger
{
    public static bool EnableLog;
}
