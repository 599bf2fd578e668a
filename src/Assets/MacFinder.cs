using System.Linq;
using System.Net.NetworkInformation;

public class MacFinder {

	// This machine's network addresses in upper-case hex, as the licence server answers them.
	static public string[] GetMacAddress(){
		return NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()).Where(a => a != string.Empty).ToArray();
	}
}
