/*
 * Gathers the physical (MAC) addresses of this machine's network interfaces as strings.
 * LicenseManager joins them to identify the device to the native activation call.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace EELLicense
{

    public class DeviceInfo
    {
        //This method returns a physical address list of the current device.
        internal static  List<string> GetPhysicalAdressListOnCurrentComputer()
        {
            List<string> adrList = new List<string>();
            NetworkInterface[] nicArray = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface nic in nicArray)
            {
                // Loopback and unknown-type interfaces are skipped, so they add no entry to the
                // device's address list.
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Unknown || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                adrList.Add(nic.GetPhysicalAddress().ToString());
            }
            return adrList;
        }
    }
}
