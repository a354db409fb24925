/*
 * Reads the network adapter configurations through WMI and keeps the MAC address of each adapter
 * that has IP enabled. A single-value helper returns the first of those addresses, or a fallback.
 */
using System.Collections.Generic;
using System.Management;

public class ClasseMac
{
    public static List<string> DonneListeMac()
    {

        List<string> ListMac = new List<string>();
        ManagementClass mgmtClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
        ManagementObjectCollection objCol = mgmtClass.GetInstances();
        foreach (ManagementObject obj in objCol)
        {
            // Adapters without IP enabled are skipped, so the list can be empty.
            if ((bool)obj["IPEnabled"])
                ListMac.Add(obj["MacAddress"].ToString());

            obj.Dispose();
        }
        return ListMac;
    }

    public static string DonneInfoMac()
    {
        try
        {
            // An empty list, or any failure in the WMI query, throws here. The catch then falls
            // through to return "-1".
            return DonneListeMac()[0];
        }
        catch
        {

        }
        return "-1";
    }

    
}
