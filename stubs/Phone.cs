// Stand-in for the phone (device): the carrier name that it reports, set by the host.
public static class Phone
{
    public static string carrierName = "";
}
